/*
 * Shows a small popup list of the tags on the object under the cursor and computes which objects
 * carry every checked tag. ShowGUI raycasts, moves this transform to the hit point, fills tagList,
 * sizes the box and starts FadeIn. OnGUI then draws the list beside that point each frame, and any
 * toggle change calls UpdateSelection to refill objectsSelectedByTags. HideGUI fades the list out,
 * and showGUI stays true until that fade ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectByTags : MonoBehaviour {
	
	private class TagListItem {
		public string name;
		public TagType type;
		public bool isActive;
		public bool isEnabled;
		
		/// <summary>
		/// New items start unchecked, enabled and of type Tag.
		/// </summary>
		public TagListItem(string tagName) {
			this.name = tagName;
			this.type = TagType.Tag;
			this.isActive = false;
			this.isEnabled = true;
		}
	}
	
	private enum TagType {
		System,
		Region,
		Group,
		Tag
	}
	
	public GUISkin guiSkin;
	public bool showGUI;
	
	public AnimationCurve fadeInCurve;
	public AnimationCurve fadeOutCurve;
	
	private Transform selectedObject;
	
	private Vector2 guiScaleVector;
	private Vector2 guiScalePos;
	
	public List<Transform> objectsSelectedByTags = new List<Transform>();
	
	private List<TagListItem> tagList = new List<TagListItem>();
	
	private Rect listArea = new Rect();
	
	void Awake() {
	}
	
	public void ShowGUI() {
		objectsSelectedByTags.Clear();
		
		RaycastHit pickHit;
		Ray pickRay = MainCamera.current.ScreenPointToRay(Input.mousePosition);
		// On a miss nothing else changes, including showGUI and the previous tagList.
		if(Physics.Raycast(pickRay, out pickHit, MainCamera.current.farClipPlane)) {
			selectedObject = pickHit.transform;
			transform.position = pickHit.point;
			GetTagList();
			CalculateGUISize();
			StartCoroutine(FadeIn());
			
			// An object with no tags shows the empty message and closes itself after 2 seconds.
			if(tagList.Count == 0) {
				StartCoroutine(DelayThenClose());
			}
		}
	}
	
	public void HideGUI() {
		StartCoroutine(FadeOut());
	}
	
	void GetTagList() {
		tagList.Clear();
		
		Tags baseObject = selectedObject.GetComponent<Tags>();
		// Objects without a Tags component leave the list empty.
		if(!baseObject) {
			return;
		}
		
		foreach(string tag in baseObject.myTags) {
			tagList.Add(new TagListItem(tag));
		}
	}
	
	/// <summary>
	/// Gathers distinct tag names across all Tags objects in first-seen order, using a linear
	/// search per name.
	/// </summary>
	void GetTagList_Visible() {
		Tags[] allTags = FindObjectsOfType(typeof(Tags)) as Tags[];

		tagList.Clear();
		
		foreach(Tags tags in allTags) {
			foreach(string tag in tags.myTags) {
				bool isNew = true;
				foreach(TagListItem baseTag in tagList) {
					if(tag == baseTag.name) {
						isNew = false;
						break;
					}
				}
				if(isNew) {
				tagList.Add(new TagListItem(tag));					
				}
			}
		}
	}
	
	void CalculateGUISize() {
		float maxWidth = 0;
		
		if(tagList.Count > 0) {
			foreach(TagListItem item in tagList) {
				float w = guiSkin.GetStyle("Box").CalcSize(new GUIContent(item.name)).x;
				if(w > maxWidth) {
					maxWidth = w;
				}
			}
			
			// Width is the widest name plus 25, height 20 per row plus 9; three tags with the
			// widest name at 80 px give 105 by 69.
			listArea = new Rect(0, 0, maxWidth + 25, tagList.Count * 20 + 9);
		} else {
			maxWidth = guiSkin.GetStyle("Label").CalcSize(new GUIContent("No tags available")).x;
			// One row sized for the empty message.
			listArea = new Rect(0, 0, maxWidth + 25, 1 * 20 + 9);
		}
	}
	
	IEnumerator DelayThenClose() {
		yield return new WaitForSeconds(2);
		// Skips hiding if the list was already hidden meanwhile.
		if(showGUI) {
			HideGUI();
		}
	}
	
	IEnumerator FadeIn() {
		float time = 0;
		float duration = 0.2f;
		
		// Set before the first yield, so showGUI is already true when ShowGUI returns.
		showGUI = true;
		
		// The scaling pivot is the cursor at open time in GUI coordinates with y flipped, while
		// the list itself follows the hit point.
		guiScalePos = new Vector2(Input.mousePosition.x, Screen.height-Input.mousePosition.y);
		
		while(time < duration) {
			float percent = time/duration;
			float val = fadeInCurve.Evaluate(percent);
			
			guiScaleVector = val*Vector2.one;

			yield return null;
			time += Time.deltaTime;
		}
		
		// Snaps to full size because the loop's last sample falls just below the duration.
		guiScaleVector = Vector2.one;
	}
	
	IEnumerator FadeOut() {
		float time = 0;
		float duration = 0.15f;
		
		// Kept true while shrinking so OnGUI keeps drawing; it turns false only after the final
		// 0.1 scale.
		showGUI = true;
		
		while(time < duration) {
			float percent = time/duration;
			float val = fadeOutCurve.Evaluate(percent);
			
			guiScaleVector = val*Vector2.one;

			yield return null;
			time += Time.deltaTime;
		}
		
		guiScaleVector = 0.1f*Vector2.one;
		
		showGUI = false;
	}
	
	void OnGUI() {
		if(!showGUI) {
			return;
		}
		
		GUI.skin = guiSkin;
		
		Vector2 point = MainCamera.current.WorldToScreenPoint(transform.position);
		
		// Applies to everything drawn after this point in this OnGUI call, including the pointer.
		GUIUtility.ScaleAroundPivot(guiScaleVector, guiScalePos);
		
		
		// The right edge sits 11 px left of the anchor's screen point and the box is centered
		// vertically on it; WorldToScreenPoint's y runs up, hence Screen.height minus.
		listArea.x = point.x - listArea.width - 11;
		listArea.y = Screen.height - point.y - 0.5f * listArea.height;
		
		float rowPosY = 0;
		float rowPosX = 5;
		
		GUI.BeginGroup(listArea);
		GUI.Box(new Rect(0, 0, listArea.width, listArea.height), string.Empty);
		
		if(tagList.Count == 0) {
			GUI.Label(new Rect(rowPosX, rowPosY, listArea.width - 15, 20), "No tags available");
		}else {
			foreach(TagListItem tagItem in tagList) {
				tagItem.isActive = GUI.Toggle(new Rect(rowPosX, rowPosY, listArea.width - 15, 20), tagItem.isActive, tagItem.name);
				rowPosY += 20;
			}
		}
		GUI.EndGroup();
		
		// GUI.changed is set by the toggles above, so a check or uncheck refreshes the matches in
		// the same frame.
		if(GUI.changed) {
			UpdateSelection();
		}
		
		
		// Pointer at the box's right edge, vertically centered, spanning the gap toward the
		// anchor.
		GUI.Box(new Rect(listArea.xMax - 3, listArea.y + 0.5f * listArea.height - 7, 10, 14), string.Empty, guiSkin.GetStyle("pointer"));
		
		// The hit test uses the unscaled listArea, so during fades it can differ from what is
		// drawn.
		if(listArea.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {
			MouseOverGUI.mouseOverGUI = true;
		}
	}
	
	/// <summary>
	/// Objects match only if they carry every checked tag: with A and B checked, an object tagged
	/// A, B and C matches and one tagged only A does not. No checked tags gives an empty list.
	/// </summary>
	void UpdateSelection() {
		List<string> selectedTags = new List<string>();
		foreach(TagListItem tagItem in tagList) {
			if(tagItem.isActive) {
				selectedTags.Add(tagItem.name);
			}
		}
		
		objectsSelectedByTags.Clear();

		if(selectedTags.Count == 0) {
			return;
		}		
		
		Tags[] allTags = FindObjectsOfType(typeof(Tags)) as Tags[];
		foreach(Tags objectTags in allTags) {
			bool found = true;
			foreach(string selectedTag in selectedTags) {
				if(!objectTags.myTags.Contains(selectedTag)) {
					found = false;
					break;
				}
			}
			if(found) {
				objectsSelectedByTags.Add(objectTags.transform);
			}
		}
	}
}
