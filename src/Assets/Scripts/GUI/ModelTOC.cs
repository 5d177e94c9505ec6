/*
 * A component with no members; it only marks an object with its type.
 */
using UnityEngine;

public class ModelTOC : MonoBehaviour
{
}
