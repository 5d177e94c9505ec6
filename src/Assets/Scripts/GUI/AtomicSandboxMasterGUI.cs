/*
 * Draws a slide-up panel in the screen's lower-right corner with a small periodic-table image of
 * clickable cells, a scrolling list of the sandbox's current atoms and a clear-all button. Cell
 * positions come from XML in Start. OnGUI records each cell's screen rect, and the next Update
 * hit-tests the mouse against those rects to highlight one cell and start click tracking. A short
 * click without dragging asks ManageAtomSandbox to add that element, and clicking a list entry
 * focuses its atom. The panel is hidden, docked as a thin strip, or shown; the MoveGUITo methods
 * ease it between those positions in a coroutine while the state reads moving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public class AtomicSandboxMasterGUI : MonoBehaviour
{
	#region Datamembers

		//GUI Skins
		public GUISkin stdSkin;
		public GUISkin lowerRightSkin;
		public GUISkin atomicSkin;
	
		//Data
		public TextAsset miniPTData;
		public Texture2D whiteSquare, highSquare, miniPT;

		public Vector2 offset, size;

		//MiniPT
		public List<MiniPTIndicators> miniPTSquares = new List<MiniPTIndicators>();

		//Components
		private ManageAtomSandbox manageAtomSandbox;

		private Vector2 scrollBarPos;

		private GuiState guiState = GuiState.hidden;

		private Vector2 guiSize = new Vector2(198, 358);
		/// <summary>
		/// Off-screen until Start places the panel at its hidden position.
		/// </summary>
		private Vector2 guiPosition = new Vector2(5000, 5000);

	#endregion

	#region PublicMethods

		public void MoveGUIToHidden()
		{
			if(guiState == GuiState.hidden)
				return;

			StartCoroutine(TransitionGUI(GuiState.hidden));
		}
	
		public void MoveGUIToDoceked()
		{
			if(guiState == GuiState.docked)
				return;

			StartCoroutine(TransitionGUI(GuiState.docked));
		}
	
		public void MoveGUIToShown()
		{
			if(guiState == GuiState.shown)
				return;
					
			StartCoroutine(TransitionGUI(GuiState.shown));
		}
		
		/// <summary>
		/// Eases over 0.5 s from the current position to the target; e.g. on a 1024×768 screen x is
		/// 1024 − 198 + 8 = 834, and y ends at 420 for shown, 755 for docked or 768 for hidden.
		/// </summary>
		IEnumerator TransitionGUI(GuiState finalState)
		{
			Vector2 initialPos = guiPosition;
			Vector2 finalVector = Vector2.zero;
		
			switch(finalState)
			{
				case GuiState.docked:	finalVector = new Vector2(Screen.width - guiSize.x + 8, Screen.height - 13);	break; 
				case GuiState.hidden:	finalVector = new Vector2(Screen.width - guiSize.x + 8, Screen.height);						break; 
				case GuiState.shown:	finalVector = new Vector2(Screen.width - guiSize.x + 8, Screen.height - (guiSize.y - 10));		break;
			}
		
			AnimationCurve crv = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		
			float totalTime = .5f;
			float deltaTime = 0;

			// While moving, Update's switch has no matching case and leaves guiPosition to this
			// coroutine, and OnGUI draws the panel contents during the slide.
			guiState = GuiState.moving;
		
			while(deltaTime < totalTime)
			{
				yield return null;

				Vector2 cPos = Vector2.Lerp(initialPos, finalVector, crv.Evaluate(deltaTime/totalTime));
				// x is re-pinned to the right edge every frame, so a screen resize mid-slide still
				// ends flush.
				cPos.x = Screen.width - guiSize.x + 8;

				guiPosition = cPos;

				deltaTime += Time.deltaTime;
			}
		
			// The loop can stop before the curve reaches 1, so the exact target is set here.
			guiPosition = finalVector;
			guiState = finalState;
		}
	#endregion

		private void Start()
		{
			ReadData();

			manageAtomSandbox = GetComponent<ManageAtomSandbox>();

			guiPosition = new Vector2(Screen.width - guiSize.x + 8, Screen.height);
		}

		private void Update()
		{
			// Input.mousePosition has its origin at the bottom left while GUI rects measure y from
			// the top, so y is flipped to match the indicator rects.
			Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			MiniPTIndicators over = null;

			foreach(MiniPTIndicators indicator in miniPTSquares)
			{
				// Only the first indicator under the cursor is highlighted; the rects come from
				// the previous OnGUI and are zero-sized before the first draw.
				if(indicator.MouseOverMe(mousePos) && over == null)
				{
					over = indicator;
					indicator.SetIsHigh(true);

					if(Input.GetMouseButtonDown(0))
						StartCoroutine(ListenForClickOnPT(over));
				}
				else
					indicator.SetIsHigh(false);
			}

			// Re-applies the resting position each frame so it follows screen size changes; the
			// moving state is left to TransitionGUI.
			switch(guiState)
			{
				case GuiState.docked:	guiPosition = new Vector2(Screen.width - guiSize.x + 8, Screen.height - 13);	break; 
				case GuiState.hidden:	guiPosition = new Vector2(Screen.width - guiSize.x + 8, Screen.height);						break; 
				case GuiState.shown:	guiPosition = new Vector2(Screen.width - guiSize.x + 8, Screen.height - (guiSize.y - 10));		break;
			}
		}
	
		/// <summary>
		/// Tells a click from a drag: if the pointer travels more than 5 pixels in total while the
		/// button is held, the selection is cancelled and nothing is added; otherwise the atom is
		/// added on release.
		/// </summary>
		IEnumerator ListenForClickOnPT(MiniPTIndicators over)
		{
				Vector2 previousMouse = Input.mousePosition;
		
				float mouseMovement = 0;
				over.SetIsSelected(true);
		
				// Started on the frame the button went down, so the loop body runs at least once
				// before the first yield.
				while(Input.GetMouseButton(0))
				{
					mouseMovement += Vector2.Distance(previousMouse, Input.mousePosition);
			
					if(mouseMovement > 5)
					{
						over.SetIsSelected(false);
						yield break;
					}
			
					previousMouse = Input.mousePosition;
					yield return null;
				}
		
				manageAtomSandbox.AddAnAtom(over.atomicNumber);
		
				over.SetIsSelected(false);
		}
	
		private void ReadData()
		{
			XmlSerializer mySerializer = new XmlSerializer(typeof(List<MiniPTIndicators>));
			XmlReaderSettings settings = new XmlReaderSettings();

			using(StringReader textReader = new StringReader (miniPTData.text))
			{
				using(XmlReader xmlReader = XmlReader.Create(textReader, settings))
				{
					// Replaces the whole list, dropping any entries set in the inspector.
					miniPTSquares = (List<MiniPTIndicators>) mySerializer.Deserialize(xmlReader);
				}
			}
		}
	
		private void OnGUI()
		{
			GUI.depth = 10;
		
			Rect guiRect = new Rect(guiPosition.x, guiPosition.y, guiSize.x, guiSize.y);	
			
			GUI.skin = lowerRightSkin;
			
			GUI.Box(guiRect, string.Empty);
	
			// Docked and hidden states draw only the background box; the contents are drawn when
			// shown or moving.
			if(guiState == GuiState.docked || guiState == GuiState.hidden)
				return;
	
			GUI.skin = stdSkin;
			
			DrawMiniPT(guiRect);
			
			DrawCurrentAtoms(guiRect);
			
			if(GUI.Button(new Rect(guiRect.x + 12, guiRect.y + 321, 167, 25), CSTermManager.GetLabelFromFrameAndLanguage(4724, CSTermManager.currentLanguage, "Clear All")))
				manageAtomSandbox.DeleteAllAtoms();	
	
			MouseOverGUI.CheckRectangle(guiRect);
		}
	
		private void DrawMiniPT(Rect guiRect)
		{
			Vector2 bgStartPos = new Vector2(guiRect.x + 48, guiRect.y + 29);
			
			GUI.Box(new Rect(guiRect.x + 15, guiRect.y + 21, 161, 66), string.Empty, "InsetBox");
		
			GUI.DrawTexture(new Rect(bgStartPos.x, bgStartPos.y, miniPT.width, miniPT.height), miniPT);
		
			foreach(MiniPTIndicators indicator in miniPTSquares)
			{
				// Cell positions are offsets from the table image's top-left corner, and each cell
				// is a 6×6 square.
				Rect indicatorRect = new Rect(bgStartPos.x + indicator.pos.x, bgStartPos.y + indicator.pos.y, 6, 6);

				indicator.SetMyRect(indicatorRect);

				// Selection outranks highlight; an idle cell draws nothing, so the image shows
				// through.
				if(indicator.IsSelected())
					GUI.DrawTexture(indicatorRect, whiteSquare);
				else if(indicator.IsHigh())
					GUI.DrawTexture(indicatorRect, highSquare);	
			}
		}
		
		private void DrawCurrentAtoms(Rect guiRect)
		{
			Vector2 bgStartPos = new Vector2(guiRect.x + 15, guiRect.y + 95);
		
			// Each row takes 52 pixels plus 10 of padding, e.g. 4 atoms need 218 and fit the
			// 220-pixel view, while 5 need 270 and scroll.
			scrollBarPos = GUI.BeginScrollView(new Rect(bgStartPos.x, bgStartPos.y, 161, 220), scrollBarPos, new Rect(0, 0, 0, (manageAtomSandbox.currentAtoms.Count * 52) + 10));
			
			GUI.skin = atomicSkin;
		
			float yPos = 5;
		
			foreach(ManageNucleus atom in manageAtomSandbox.currentAtoms)
			{
				if(atom.myElement == null)
				{
					Debug.Log ("here");
					continue;
				}
					
				GUI.BeginGroup(new Rect(5, yPos, 140, 50));
				
				if(GUI.Button(new Rect(0, 0, 140, 47), string.Empty))
					StartCoroutine(manageAtomSandbox.FocusOnAtom(atom));
				
				Vector2 size = atomicSkin.GetStyle("elementSymbolText").CalcSize(new GUIContent(atom.myElement.elementSymbol));
				// Centres the symbol in the 140-pixel row; e.g. a 40-pixel-wide symbol gives xPos
				// 50.
				float xPos = (0.5f * (140 - size.x));
				
				GUI.Label(new Rect(xPos, -2, size.x, size.y), atom.myElement.elementSymbol, "elementSymbolText");
					
				size = atomicSkin.GetStyle("atomicWeightText").CalcSize(new GUIContent(atom.atomicWeight.ToString()));
				
				// Weight and proton count are right-aligned against the symbol's left edge,
				// stacked at y 5 and 22.
				GUI.Label(new Rect(xPos - size.x, 5, size.x, size.y), atom.atomicWeight.ToString(), "atomicWeightText");
				
				size = atomicSkin.GetStyle("atomicWeightText").CalcSize(new GUIContent(atom.protonCount.ToString()));
				
				GUI.Label(new Rect(xPos - size.x, 22, size.x, size.y), atom.protonCount.ToString(), "atomicWeightText");	
				
				if(atom.ionization != 0)
				{
					// Shows the magnitude followed by the sign, e.g. 2 gives "2+" and −1 gives
					// "1-".
					string ionText = Mathf.Abs(atom.ionization).ToString();
					
					if(atom.ionization > 0)
						ionText += "+";
					else
						ionText += "-";
					
					size = atomicSkin.GetStyle("ioniozationText").CalcSize(new GUIContent(ionText));
					
					// 140 − xPos mirrors xPos, putting the charge at the symbol's right edge (90 =
					// 50 + 40 in the example above).
					GUI.Label(new Rect(140 - xPos, 5, size.x, size.y), ionText, "ioniozationText");
				}
				
				GUI.EndGroup();
				
				yPos += 52;
			}	
			
			GUI.EndScrollView();
			
			// Restores the standard skin for the Clear All button drawn after this.
			GUI.skin = stdSkin;
		}
	
	private enum GuiState
	{
		shown,
		hidden,
		docked,
		moving,
	}
	
	public class MiniPTIndicators
	{
		public Vector2 pos;
		public int atomicNumber;
		
		public int neighbor_down = -1;
		public int neighbor_up = -1;
		public int neighbor_left = -1; 
		public int neighbor_right = -1;
		
		private bool _isSelected;
		private bool _isHigh;

		private Rect _myRect;
	
		public bool IsSelected() { return _isSelected; }
		public void SetIsSelected(bool selected) { _isSelected = selected; }
	
		public bool IsHigh() { return _isHigh; }
		public void SetIsHigh(bool high) { _isHigh = high; }

		public void SetMyRect(Rect r) { _myRect = r; }

		/// <summary>
		/// Hit-tests against the rect stored by the last SetMyRect call.
		/// </summary>
		public bool MouseOverMe(Vector2 mPos)
		{
			if(_myRect.Contains(mPos))
				return true;

			return false;
		}
	}
}
