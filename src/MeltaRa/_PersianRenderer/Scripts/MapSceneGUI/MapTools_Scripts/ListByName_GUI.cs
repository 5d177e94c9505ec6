/*
 * Provides one floating popup shared by several map tools. A tool fills baseNameList, title,
 * buttonText and emptyGroupFeedback, then opens the popup with a latch key. ShowNameList shows a
 * do-all button, a search field and clickable names, while ShowButton shows only the button. Picks
 * are appended to the public clickedOn list, which the calling tool polls and clears while
 * showList is true and latchedTo still holds its key. A click outside the window closes it with a
 * scale fade, after which baseNameList is cleared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListByName_GUI : MonoBehaviour {

	public GUISkin listGUI;
	public string title;
	public string emptyGroupFeedback;
	public Vector2 offset = new Vector2(0,0);
	public List<string> baseNameList = new List<string>();
	public List<string> clickedOn = new List<string>();
	public bool showList;
	public string buttonText = "Do All";
	
	public AnimationCurve fadeInCurve;
	public AnimationCurve fadeOutCurve;
	public AnimationCurve moveCurve;
	
	FilterTerms filterTerms;
	
	/// <summary>
	/// Holds what is drawn: a copy of baseNameList, or of the filter results while a search is
	/// active.
	/// </summary>
	private List<string> nameList = new List<string>();
	private Rect windowRect = new Rect(0, 0, 200, 300);
	private Color guiColor = Color.white;
	private bool filterList;
	private string searchString = "Filter List";
	private float minWindowHeight = 150f;
	private float maxWindowHeight = 550f;
	private bool resizeIsActive;
	private Vector2 scrollPosition = new Vector2(0, 0);
	private bool monitoringSearchbar;
	private Vector2 guiScaleVector;
	private Vector2 guiScalePos;
	/// <summary>
	/// Holds the key of the tool that currently owns the popup; tools stop polling once it no
	/// longer matches theirs.
	/// </summary>
	public string latchedTo = "nada";
	private bool bOnlyShowButton;
	
	void Awake()
	{
		filterTerms = FindObjectOfType(typeof(FilterTerms)) as FilterTerms;
		emptyGroupFeedback = "Nothing to show";
		title = "Names";
		guiColor.a = 0f;
	}
		
	public void ShowNameList(Vector2 pos, string latchTo)
	{
		bOnlyShowButton = false;
		// If the popup is already open, a different key only slides and relatches the window, and
		// the same key does nothing.
		if(showList == true)
		{
			if(latchTo != latchedTo)
			{
				StartCoroutine(MoveList(pos, latchTo));
			}
			return;
		}
		
		latchedTo = latchTo;
		searchString = string.Empty;
		filterList = false;
		
		clickedOn.Clear();
		MakeList();
	
		// Centres the 200-wide window on pos.x, so pos.x 400 gives x 300; the height keeps its
		// last value but is raised to at least 150.
		windowRect.x = pos.x - 0.5f * windowRect.width;
		windowRect.y = pos.y;
       
		if (nameList.Count == 0)
			windowRect.height = minWindowHeight;
		
		if (windowRect.height < minWindowHeight)
			windowRect.height = minWindowHeight;
		
		showList = true;
		StartCoroutine(FadeIn());
        StartCoroutine(ListenForClose());
	}
	
	public void ShowButton(Vector2 pos, string latchTo)
	{
		bOnlyShowButton = true;
		if(showList == true)
		{
			if(latchTo != latchedTo)
			{
				StartCoroutine(MoveList(pos, latchTo));
			}
			return;
		}
		
		latchedTo = latchTo;	
		clickedOn.Clear();
		
		windowRect.x = pos.x - 0.5f * windowRect.width;
		windowRect.y = pos.y;
		windowRect.height = 56;
		
		showList = true;
		StartCoroutine(FadeIn());
        StartCoroutine(ListenForClose());
	}
	
	public void HideNameList()
	{
		StartCoroutine(FadeOut());
	}
	
	private void MakeList()
	{
		nameList.Clear();
		// Filter results are used only while filtering and only when non-empty, so a search with
		// no hits shows the whole base list.
		if(filterList == true && filterTerms.bestTerms.Count > 0)
		{
			foreach(string n in filterTerms.bestTerms)
			{
				nameList.Add(n);
			}
		}
		else
		{
			foreach(string s in baseNameList)
			{
				nameList.Add(s);
			}
		}
		scrollPosition = new Vector2(0, 0);
	}
	
	IEnumerator MoveList(Vector2 moveTo, string newLatch)
	{
		if(bOnlyShowButton == true)
		{
			windowRect.height = 56;
		}
		else if(bOnlyShowButton == false && windowRect.height < minWindowHeight)
		{
			windowRect.height = minWindowHeight;
		}
		
		latchedTo = newLatch;
		searchString = string.Empty;
		filterList = false;
		
		clickedOn.Clear();
		MakeList();
		
		float time = 0f;
		float duration = 0.15f;
		Vector2 p1 = new Vector2(windowRect.x, windowRect.y);
		// Slides the window over 0.15 s along moveCurve, then snaps it to the target in case the
		// last frame stopped short.
		Vector2 p2 = new Vector2(moveTo.x - 0.5f * windowRect.width, moveTo.y);
		
		while(time < duration)
		{
			float percent = time/duration;
			float val = moveCurve.Evaluate(percent);
			Vector2 cPos = Vector2.Lerp(p1, p2, val);
			windowRect.x = cPos.x;
			windowRect.y = cPos.y;
			yield return null;
			time += Time.deltaTime;
		}
		
		windowRect.x = p2.x;
		windowRect.y = p2.y;
	}
	
	IEnumerator ListenForClose()
	{
		while(showList == true)
		{
			yield return null;
			if(Input.GetMouseButtonDown(0))
			{
				if(windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) == false)
				{
					StartCoroutine(FadeOut());
				}
			}
		}
		// Runs once the popup has closed by any path and empties the names the owning tool
		// supplied.
		baseNameList.Clear();
	}
	
	IEnumerator FadeIn()
	{
		float time = 0f;
		float duration = 0.2f;
		
		showList = true;
		// The scale pivot sits at the left tick drawn beside the window, so the popup grows out of
		// the tick.
		guiScalePos = new Vector2(windowRect.x - 10f, windowRect.y + 24.0f);
		
		while(time < duration)
		{
			float percent = time/duration;
			float val = fadeInCurve.Evaluate(percent);
			
			guiScaleVector = val * Vector2.one;
			yield return null;
			
			time += Time.deltaTime;
		}
		
		guiScaleVector = Vector2.one;
	}
	
	IEnumerator FadeOut()
	{
		float time = 0f;
		float duration = 0.15f;
		
		// showList stays true until the fade ends, so drawing and the tools' polling loops
		// continue through the fade.
		showList = true;
		guiScalePos = new Vector2(windowRect.x - 10f, windowRect.y + 24.0f);
		
		while(time < duration)
		{
			float percent = time/duration;
			float val = fadeOutCurve.Evaluate(percent);
			guiScaleVector = val * Vector2.one;
			yield return null;
			
			time += Time.deltaTime;
		}
		
		guiScaleVector = new Vector2(0.1f, 0.1f);
		showList = false;
	}
	
	void OnGUI()
	{
		if(showList == false)
		{return;}
		
		GUI.depth = 21;
		GUI.skin = listGUI;
        
		GUIUtility.ScaleAroundPivot(guiScaleVector, guiScalePos);
		
		GUILayout.BeginArea(windowRect, string.Empty, "box");
		GUILayout.Label(title, "header4");
		
		DrawButton();
		
		if(bOnlyShowButton == false)
		{
			DrawSearchbar();
			DrawList();
		}
		
		GUILayout.EndArea();
		
		GUI.Box(new Rect(windowRect.x-10, windowRect.y+11, 13, 17), string.Empty, "box_leftTick");
		
        // Only sets the shared flag; the tools' OnGUI reads it to suppress their cursor icon over
        // the window.
        if (windowRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
			MouseOverGUI.mouseOverGUI = true;
	}
	
	void DrawButton()
	{
		// With no names the button is greyed out; GUI.enabled is restored afterwards so that later
		// controls are unaffected.
		if(baseNameList.Count == 0){GUI.enabled = false;}
		if(GUILayout.Button(buttonText))
		{
			// Do-all reports every remaining base name at once, then empties both lists and closes
			// the popup.
			foreach(string on in baseNameList)
			{
				clickedOn.Add(on);
			}
			nameList.Clear();
			baseNameList.Clear();
			StartCoroutine(FadeOut());
		}
		GUI.enabled = true;		
	}
	
	void DrawSearchbar()
	{
		if(baseNameList.Count == 0){GUI.enabled = false;}
		GUI.SetNextControlName("searchField");
		searchString = GUILayout.TextField(searchString);
		
		// "Search" is a placeholder: focusing the field clears it, and losing focus with empty
		// text restores it. The first focused frame starts the focus monitor, and only one monitor
		// runs at a time.
		if(GUI.GetNameOfFocusedControl() == "searchField")
		{
			if(searchString == "Search")
				searchString = string.Empty;
			
			if(monitoringSearchbar == false)
				StartCoroutine(ListenForSearchbarFocusLost());
		}
		else
		{
			if(searchString.Length == 0)
				searchString = "Search";
		}
		GUI.enabled = true;
	}
	
	void DrawList()
	{
		scrollPosition = GUILayout.BeginScrollView(scrollPosition);
		if(baseNameList.Count == 0)
		{
			GUILayout.Label(emptyGroupFeedback, "SubtleText");
		}
		else
		{
            string clicked = string.Empty;
			foreach(string s in nameList)
			{
				if(GUILayout.Button(s, "listText"))
				{
					clicked = s;
				}
			}
			
			// Only one name is handled per GUI pass, the last one clicked; it moves from both
			// lists into clickedOn for the owning tool to act on.
			if( clicked != string.Empty )
			{
				nameList.Remove(clicked);
				baseNameList.Remove(clicked);
				clickedOn.Add(clicked);
			}
		}
		
		GUILayout.FlexibleSpace();
	
		GUILayout.EndScrollView();
	}
	
	void DrawDots()
	{	
		if(resizeIsActive == true)
		{
			GUI.Box(new Rect(0.5f*windowRect.width-8f, windowRect.height - 11f, 19, 7), string.Empty, "resizeDots_high");
		}
		else
		{
			if(GUI.RepeatButton(new Rect(0.5f*windowRect.width-8f, windowRect.height - 11f, 19, 7), string.Empty, "resizeDots"))
				StartCoroutine(ResizeWindow());
		}
	}
	
	IEnumerator ListenForSearchbarFocusLost()
	{
		monitoringSearchbar = true;
		string previousSearchString = searchString;
		float lastUpdate = 0f;
		
		filterList = true;
		StartCoroutine(BuildFilterList());
		// While the field is focused, each text change sends a new query, and each change of
		// filterTerms.lastUpdate rebuilds nameList from the results.
		while(GUI.GetNameOfFocusedControl() == "searchField")
		{
			if(searchString.Length>0 && previousSearchString != searchString)
			{
				filterTerms.DoFilter(searchString);
				previousSearchString = searchString;
			}
			if(lastUpdate != filterTerms.lastUpdate)
			{
				lastUpdate = filterTerms.lastUpdate;
				MakeList();
			}
			yield return null;
		}
		// Leaving the field with an empty query turns filtering off and restores the full list; a
		// non-empty query keeps its filtered view.
		if(searchString.Length == 0 || searchString == "Search")
		{
			filterList = false;
			searchString = "Search";
			MakeList();
		}
		
		monitoringSearchbar = false;
	}
	
	IEnumerator BuildFilterList()
	{
		filterTerms.ClearSeachList();
		int cnt = 0;
		int maxIterations = 200;
		foreach(string name in baseNameList)
		{
			filterTerms.AddTermToSearchList(name);
			cnt ++;
			// Feeds the names in chunks and yields after every 200, so 450 names are spread over
			// three frames.
			if(cnt % maxIterations == 0)
			{
				yield return null;
			}
		}
	}
	
	IEnumerator ResizeWindow()
	{
		float initialHeight = windowRect.height;
		Vector2 initialClick = Input.mousePosition;
		resizeIsActive = true;
		while(Input.GetMouseButton(0))
		{
			float delta = initialClick.y - Input.mousePosition.y;
			float newHeight = initialHeight + delta;
			windowRect.height = Mathf.Clamp(newHeight, minWindowHeight, maxWindowHeight);
			yield return null;
		}
		resizeIsActive = false;
	}
}
