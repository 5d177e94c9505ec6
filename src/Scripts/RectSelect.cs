/*
 * Tracks a screen-space drag rectangle and collects the model objects whose collider bounds fall
 * inside the volume it projects through the camera. StartRectSelect clears objectsInRect and runs
 * DoRectSelect, which loops each frame until another component sets doRectSelect false. Each frame
 * it updates selectRect from the press point to the cursor, OnGUI draws it, and DoRectPick
 * rebuilds objectsInRect from six planes built by MakeFrustumPlanes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RectSelect : MonoBehaviour {
	
	public GUIStyle selectSquareStyle;
	
	public bool doRectSelect = false;
	
	private bool showRectGUI;
	private Rect selectRect;
	private Vector2 previousMouse;
	
	public List<Transform> objectsInRect = new List<Transform>();
	
	private Plane[] frustumPlanes = new Plane[6];
	
	private List<Transform> pickableObjects = new List<Transform>();
	
	public void StartRectSelect() {
		objectsInRect.Clear();
		StartCoroutine(DoRectSelect());
	}
	
	void OnGUI() {
		if(!showRectGUI) {
			return;
		}
		
		// selectRect is in mouse coordinates with y up while GUI y runs down, so y is flipped: on
		// a 600 px screen, yMin 100 and yMax 200 draw from y 400 to 500.
		Rect drawRect = Rect.MinMaxRect(selectRect.xMin, Screen.height - selectRect.yMax, selectRect.xMax, Screen.height - selectRect.yMin);
		GUI.Box(drawRect, string.Empty, selectSquareStyle);
	}
	
	IEnumerator DoRectSelect() {
		
		doRectSelect = true;
		
		Vector2 rootClick = Input.mousePosition;
		previousMouse = rootClick;
		
		// Candidates are captured once at drag start from CSModelManager.children.
		pickableObjects.Clear();
		foreach(GameObject go in CSModelManager.children.Values) {
			pickableObjects.Add(go.transform);
		}
		
		while(doRectSelect) {
			
			Vector2 diff = rootClick - (Vector2)Input.mousePosition;
			// Until both axes differ by at least 5 px the box is hidden and no pick runs, so
			// objectsInRect keeps its last contents; a drag 100 px wide and 3 px tall picks
			// nothing new.
			if(Mathf.Abs(diff.x) < 5 || Mathf.Abs(diff.y) < 5) {
				showRectGUI = false;
			} else {
				
				Vector2 cMouse = Input.mousePosition;
				selectRect.xMin = Mathf.Min(rootClick.x, cMouse.x);
				selectRect.xMax = Mathf.Max(rootClick.x, cMouse.x);
				selectRect.yMin = Mathf.Min(rootClick.y, cMouse.y);
				selectRect.yMax = Mathf.Max(rootClick.y, cMouse.y);	
				
				showRectGUI = true;
				
				DoRectPick();
			}
			
			yield return null;
		}
		
		showRectGUI = false;
	}
	
	void DoRectPick() {
		
		Vector2 diffPos = (Vector2)Input.mousePosition - previousMouse;
		// No new pick when the cursor has not moved since the previous pick.
		if(diffPos.magnitude == 0) {
			return;
		}
		
		if(!MakeFrustumPlanes()) {
			return;
		}

		// Objects without a collider are skipped; bounds inside or crossing the volume both count,
		// so partly covered objects are included.
		objectsInRect.Clear();
		
		foreach(Transform tr in pickableObjects) {
			if(tr.collider == null) {
				continue;
			}
			
			if(GeometryUtility.TestPlanesAABB(frustumPlanes, tr.collider.bounds)) {
				objectsInRect.Add(tr);
			}
		}
		
		previousMouse = Input.mousePosition;
	}
	
	bool MakeFrustumPlanes() {
		Camera cam = MainCamera.current;
		// Rays through the four rectangle corners; GetPoint measures distance along each ray, so
		// the near and far points lie at those distances from the ray origin.
		Ray rayBotLeft = cam.ScreenPointToRay(new Vector3(selectRect.xMin, selectRect.yMax, 0));
		Ray rayBotRight = cam.ScreenPointToRay(new Vector3(selectRect.xMax, selectRect.yMax, 0));
		Ray rayTopLeft = cam.ScreenPointToRay(new Vector3(selectRect.xMin, selectRect.yMin, 0));
		Ray rayTopRight = cam.ScreenPointToRay(new Vector3(selectRect.xMax, selectRect.yMin, 0));
		
		float near = cam.nearClipPlane;
		float far = cam.farClipPlane;
		
		Vector3 ptNearTopLeft = rayTopLeft.GetPoint(near);
		Vector3 ptNearTopRight = rayTopRight.GetPoint(near);
		Vector3 ptNearBotLeft = rayBotLeft.GetPoint(near);
		Vector3 ptNearBotRight = rayBotRight.GetPoint(near);
		
		Vector3 ptFarTopLeft = rayTopLeft.GetPoint(far);
		Vector3 ptFarTopRight = rayTopRight.GetPoint(far);
		Vector3 ptFarBotLeft = rayBotLeft.GetPoint(far);
		Vector3 ptFarBotRight = rayBotRight.GetPoint(far);
		
		// Two side planes, then top, bottom, near and far; the winding of each point triple
		// decides which side counts as inside, so reordering points flips that plane.
		frustumPlanes[0] = new Plane(ptNearTopLeft, ptNearBotLeft, ptFarBotLeft);
		frustumPlanes[1] = new Plane(ptFarBotRight, ptNearBotRight, ptNearTopRight);
		frustumPlanes[2] = new Plane(ptFarTopRight, ptNearTopRight, ptNearTopLeft);
		frustumPlanes[3] = new Plane(ptFarBotRight, ptFarBotLeft, ptNearBotLeft);
		frustumPlanes[4] = new Plane(ptNearBotRight, ptNearBotLeft, ptNearTopLeft);
		frustumPlanes[5] = new Plane(ptFarTopLeft, ptFarBotLeft, ptFarBotRight);
		
		// Collinear points give a zero normal; returning false makes DoRectPick keep the previous
		// picks.
		foreach(Plane p in frustumPlanes) {
			if(p.normal.magnitude == 0) {
				return false;
			}
		}
		
		return true;
	}
}
