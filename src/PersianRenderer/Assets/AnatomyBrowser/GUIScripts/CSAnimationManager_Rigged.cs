/*
 * A component type with no members; it only tags an object with its type.
 */
using UnityEngine;

public class CSAnimationManager_Rigged : MonoBehaviour
{
}
