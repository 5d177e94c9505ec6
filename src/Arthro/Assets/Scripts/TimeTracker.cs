/*
 * Adds each frame's duration to a timer and, once it passes an hour, starts a silent
 * re-authentication through the login window component and restarts the count from zero.
 */
using UnityEngine;

public class TimeTracker : MonoBehaviour 
{
	private DrawLoginWindow login;
	private float loginTime = 0.0f;
	
	
	private void Start()
	{
		login = FindObjectOfType(typeof(DrawLoginWindow)) as DrawLoginWindow;
	}
	
	private void Update()
	{
		loginTime += Time.deltaTime;
		
		if(loginTime > 3600.0f)
		{
			LogManager.AddLogItem("It's been an hour; time to re-authenticate","TimeTracker/Update");
			StartCoroutine(login.AuthenticateSilently());
			loginTime = 0.0f;
		}
	}
}
