/*
 * Shows a splash box with the latest action text while enabled; FadeOut drives its alpha along
 * fadeOutCurve over fadeTime seconds and then disables it.
 */
using UnityEngine;
using System.Collections;

public class Splash : MonoBehaviour
{
	public AnimationCurve fadeOutCurve;
	public float fadeTime = 1.0f;
	string actionString = string.Empty;
	float alpha = 1.0f;

	public void SetActionString(string text)
	{
		actionString = text;
		LogManager.AddLogItem(text, "Splash");
	}

	public IEnumerator FadeOut()
	{
		float t = 0.0f;
		while (t < fadeTime)
		{
			t += Time.deltaTime;
			// Normalised time can pass 1 on the last step: with fadeTime 1 and deltaTime 0.3, the
			// curve is read at 0.3, 0.6, 0.9 and 1.2.
			alpha = fadeOutCurve.Evaluate(t / fadeTime);
			yield return null;
		}
		enabled = false;
	}

	void OnGUI()
	{
		// Lower depth draws on top, and 0 is the lowest among these windows, so the splash covers
		// the login window, link box and dock.
		GUI.depth = 0;
		GUI.color = new Color(1, 1, 1, alpha);
		Rect window = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 75, 400, 150);
		GUI.Box(window, "Cyber Science 3D");
		GUI.Label(new Rect(window.x + 20, window.y + 110, 360, 25), actionString);
		// Restores the colour so later GUI code is not drawn faded.
		GUI.color = Color.white;
	}
}
