/*
 * Stores a position and a rotation as public fields on a GameObject component.
 */
using UnityEngine;

public class OriginalPosition : MonoBehaviour
{
    public Vector3 homePosition;
    public Quaternion homeQuaternion;
}
