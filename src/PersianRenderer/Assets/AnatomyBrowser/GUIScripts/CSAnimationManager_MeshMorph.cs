/*
 * A component type with no members; it adds nothing but its type to an object.
 */
using UnityEngine;

public class CSAnimationManager_MeshMorph : MonoBehaviour
{
}
