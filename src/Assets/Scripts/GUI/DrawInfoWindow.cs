/*
 * ShrinkIn disables the component and ends at once, without waiting a frame.
 */
using UnityEngine;
using System.Collections;

public class DrawInfoWindow : MonoBehaviour
{
	public IEnumerator ShrinkIn()
	{
		enabled = false;
		yield break;
	}
}
