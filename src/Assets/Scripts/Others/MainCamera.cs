using UnityEngine;

/// <summary>
/// Both fields stay null until some code assigns them.
/// </summary>
public static class MainCamera
{
	public static Camera main;			//Access the principal camera (not depth dependant)
	public static Camera current;		//Access the current in work camera (depth dependant)
}
