using UnityEngine;

public class MoveMeTo_cs : MonoBehaviour {

	public Vector3 finalPos;
	public float approxTime = 0.1f;
	Vector3 velocity = Vector3.zero;
	float threshold=.01f;
	
	void Start(){//when the script starts.
		MoveMeTo_cs[] sameScript = gameObject.GetComponents<MoveMeTo_cs>();//find all scripts that have the same script like the one we are running
		
		// Keep one mover so copies don't fight over the position.
		foreach(MoveMeTo_cs m in sameScript){// destroy every other one
			if(m != this){
				Destroy(m);
			}
		}
	}
	
	void Update () {
		Vector3 newPos = Vector3.SmoothDamp(transform.position , finalPos, ref velocity , approxTime);
		
		// SmoothDamp never quite arrives, so within 0.01 it snaps, notifies the root once and
		// removes itself.
		if(Vector3.Distance(newPos, finalPos)<threshold){//if close enough
			transform.position = finalPos;//move there
			transform.root.SendMessage("ObjectHasMoved",SendMessageOptions.DontRequireReceiver);//send a message
			Destroy(this);//destroy this script
		}else{
			transform.position = newPos;//otherwise continue moving
		}
	
	}
}
