using UnityEngine;

/// <summary>
/// World position handed to MarkManager.MakeMark.
/// </summary>
public class CSMark
{
	public Vector3 position;
}
