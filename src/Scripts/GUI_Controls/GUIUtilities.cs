using UnityEngine;

public class GUIUtilities : MonoBehaviour {
	
	public GUISkin stdSkin;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI() {
		GUI.skin = stdSkin;
	}
	
	/// <summary>
	/// Expects percent in 0..1. The inner group clips the bar to percent*183 px, so 0.5 gives "50%"
	/// and a 91.5 px bar.
	/// </summary>
	public void DrawProgressBar(float percent, Vector2 position) {
		
		int percentInt = (int)(percent*100);
		string percentString = percentInt.ToString() + "%";
		
		// the outline
		GUI.Box(new Rect(position.x, position.y, 229, 22), percentString, "progressBarWell");
		
		// the gap
		GUI.BeginGroup(new Rect(position.x+1, position.y+1, percent*183, 20));
		
		// the bar
		GUI.Box(new Rect(0,0,187,22), string.Empty, "progressBar");
		
		GUI.EndGroup();
	}
}
