/*
 * Checks the dock's tool buttons on the loaded arm model: drawing and tips, right-click lists,
 * hiding and showing, transparency, and peel, stick and implode. LoadArm starts the program,
 * starts the "arm" session and clears the history of hidden parts, so each test begins with no
 * hidden groups. A part is clicked at its position projected to the screen, and a third argument
 * of 1 on a click at x = 24 opens a dock button's list.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestWorld;

public class ToolbarTests
{
	static ToolManager_v2 LoadArm()
	{
		TestWorld.Start("CS_Distribution");
		EngineHost.Seconds(8);
		(Object.FindObjectOfType(typeof(SessionManager)) as SessionManager).StartNewSession("arm");
		EngineHost.Seconds(5);
		HiddenObjectManager.lastHiddenObjects.Clear();
		return Object.FindObjectOfType(typeof(ToolManager_v2)) as ToolManager_v2;
	}

	/// <summary>
	/// WorldToScreenPoint measures y from the bottom while commands measure from the top, so y is
	/// flipped; with a height of 768 and p.y of 500, the click goes to row 268.
	/// </summary>
	static string At(string part)
	{
		Vector3 p = MainCamera.main.WorldToScreenPoint(Part(part).transform.position);
		return (int)p.x + " " + (int)(Screen.height - p.y);
	}

	// the mouse comes to the part first, as a hand on a mouse would, then clicks
	static void Pick(string part) { TestWorld.Run("mouse " + At(part), "click " + At(part)); }

	/// <summary>
	/// Distance in pixels between the part's projected centre and a point in top-left coordinates.
	/// </summary>
	static float FromMouse(string part, float x, float y)
	{
		Vector3 p = MainCamera.main.WorldToScreenPoint(Part(part).transform.position);
		return Vector2.Distance(new Vector2(p.x, Screen.height - p.y), new Vector2(x, y));
	}

	static float Alpha(string part) { return Part(part).renderer.material.color.a; }

	[Fact]
	public void DockDrawsTheToolButtonsWithTipsAndListsOnRightClick()
	{
		ToolManager_v2 tools = LoadArm();
		foreach (string tool in new string[] { "peel", "stick", "implode", "hide", "show", "transparent", "opaque", "orbit", "pan", "home", "label" })
			Assert.True(Drawn(tool + " [ ]"), tool);
		// Hovering the hide button shows its tip and marks the mouse as over the GUI, so clicks
		// there do not reach the scene.
		TestWorld.Run("mouse 24 184");
		Assert.True(Drawn("Hide"));
		Assert.True(MouseOverGUI.mouseOverGUI);
		TestWorld.Run("press hide [ ]", "frames 1");
		Assert.True(tools.IsButtonActive("hide"));
		Assert.True(Drawn("hide [x]"));
		TestWorld.Run("mouse 500 700", "frames 1");
		Assert.False(MouseOverGUI.mouseOverGUI);
		TestWorld.Run("click 24 292 1", "wait 0.3");
		Assert.True(Drawn("Make Objects Opaque"));
	}

	[Fact]
	public void AHiddenButtonIsNotDrawnAndCannotBeActivated()
	{
		ToolManager_v2 tools = LoadArm();
		// Hidden dissect buttons are not drawn, and neither a left nor a right click where hide
		// was turns it on or opens its list, while orbit is still drawn.
		tools.DissectButtonsHidden(true);
		TestWorld.Run("frames 1");
		Assert.False(Drawn("hide [ ]"));
		Assert.True(Drawn("orbit [ ]"));
		TestWorld.Run("click 24 184");
		Assert.False(tools.IsButtonActive("hide"));
		Assert.False((Object.FindObjectOfType(typeof(Hide_MouseInput)) as Hide_MouseInput).enabled);
		TestWorld.Run("click 24 184 1", "wait 0.3");
		Assert.False(Drawn("Hide Objects"));
	}

	[Fact]
	public void HideFadesAPickedPartOutAndShowBringsItBack()
	{
		LoadArm();
		TestWorld.Run("press hide [ ]");
		Pick("humerus");
		// Five frames in, the part is partly faded; after a second it is inactive with alpha back
		// at 1, so showing it again shows it opaque.
		TestWorld.Run("frames 5");
		Assert.InRange(Alpha("humerus"), 0.01f, 0.99f);
		TestWorld.Run("wait 1");
		Assert.False(Part("humerus").active);
		Assert.Equal(1f, Alpha("humerus"));
		TestWorld.Run("press show [ ]", "wait 1");
		Assert.True(Part("humerus").active);
		Assert.Equal(1f, Alpha("humerus"));
		Assert.Empty(HiddenObjectManager.lastHiddenObjects);
	}

	[Fact]
	public void HideListHidesNamesAndShowListUnhidesThem()
	{
		LoadArm();
		// Radius is hidden alone, then Hide All Objects hides the other three as a second group;
		// showing Ulna from the show list makes it active and leaves that group with 2 parts.
		TestWorld.Run("click 24 184 1", "wait 0.3", "press Radius", "press Hide All Objects", "wait 1");
		foreach (GameObject part in CSModelManager.children.Values)
			Assert.False(part.active);
		Assert.Equal(2, HiddenObjectManager.lastHiddenObjects.Count);
		TestWorld.Run("click 24 220 1", "wait 0.3", "press Ulna", "wait 1");
		Assert.True(Part("ulna").active);
		Assert.False(Part("radius").active);
		Assert.Equal(2, HiddenObjectManager.lastHiddenObjects[1].Count);
	}

	[Fact]
	public void ShowUnhidesTheNewestGroupFirstAndSkipsPartsNoLongerInTheModel()
	{
		LoadArm();
		TestWorld.Run("press hide [ ]");
		Pick("humerus");
		Pick("radius");
		TestWorld.Run("wait 1");
		// An object outside the model, hidden as the newest group, is skipped, so the first show
		// brings back radius, the part picked last, and the second brings back humerus.
		GameObject gone = new GameObject("gone");
		gone.active = false;
		HiddenObjectManager.HideObjects(new List<GameObject> { gone });
		TestWorld.Run("press show [ ]", "wait 1");
		Assert.True(Part("radius").active);
		Assert.False(Part("humerus").active);
		Assert.False(gone.active);
		TestWorld.Run("press show [ ]", "wait 1");
		Assert.True(Part("humerus").active);
	}

	[Fact]
	public void TransparentAndOpaqueSetHalfAndFullOpacity()
	{
		LoadArm();
		// The opaque list offers only the transparent humerus; after humerus is made transparent
		// again from the transparent list, the opaque tool restores full opacity when it is
		// picked.
		TestWorld.Run("press transparent [ ]");
		Pick("humerus");
		Assert.Equal(0.5f, Part("humerus").GetComponent<Appearance>().opacity);
		Assert.Equal(0.5f, Alpha("humerus"));
		Assert.Equal("Transparent/Specular", Part("humerus").renderer.material.shader.name);
		TestWorld.Run("click 24 292 1", "wait 0.3");
		Assert.True(Drawn("Humerus"));
		Assert.False(Drawn("Radius"));
		TestWorld.Run("press Humerus", "wait 0.3");
		Assert.Equal(1f, Alpha("humerus"));
		TestWorld.Run("click 900 700", "wait 0.3", "click 24 256 1", "wait 0.3", "press Humerus", "press opaque [ ]");
		Assert.Equal(0.5f, Alpha("humerus"));
		Pick("humerus");
		Assert.Equal(1f, Alpha("humerus"));
	}

	[Fact]
	public void PeelDragsAPartAwayAndStickBringsItHome()
	{
		LoadArm();
		Vector3 home = Part("humerus").transform.position;
		// While dragged, the part stays within 20 pixels of the mouse; scrolling with the mouse
		// near it moves it more than 0.5 along z and keeps it under the mouse.
		TestWorld.Run("press peel [ ]", "mouse " + At("humerus"), "drag " + At("humerus") + " 700 200");
		Vector3 peeled = Part("humerus").transform.position;
		Assert.True(peeled.x > home.x + 1);
		Assert.InRange(FromMouse("humerus", 700, 200), 0, 20);
		TestWorld.Run("mouse 690 200", "scroll 1", "wait 1");
		Assert.True(Part("humerus").transform.position.z < peeled.z - 0.5f);
		Assert.InRange(FromMouse("humerus", 700, 200), 0, 20);
		// Both sticking from the list and picking with the stick tool put a part back exactly at
		// its home position.
		TestWorld.Run("press stick [ ]", "click 24 102 1", "wait 0.3", "press Humerus", "wait 0.1");
		Assert.Equal(home, Part("humerus").transform.position);
		TestWorld.Run("press peel [ ]", "mouse " + At("radius"), "drag " + At("radius") + " 800 450", "press stick [ ]");
		Pick("radius");
		Assert.Equal(Part("radius").GetComponent<OriginalPosition>().homePosition, Part("radius").transform.position);
	}

	[Fact]
	public void ImplodeBringsBackThePartsSharingThePickedPartsTags()
	{
		LoadArm();
		TestWorld.Run("press peel [ ]", "mouse " + At("humerus"), "drag " + At("humerus") + " 700 200");
		TestWorld.Run("mouse " + At("radius"), "drag " + At("radius") + " 800 450");
		TestWorld.Run("press implode [ ]");
		// Picking the ulna returns the radius to its home position but leaves the humerus where it
		// was dragged.
		Pick("ulna");
		Assert.Equal(Part("radius").GetComponent<OriginalPosition>().homePosition, Part("radius").transform.position);
		Assert.NotEqual(Part("humerus").GetComponent<OriginalPosition>().homePosition, Part("humerus").transform.position);
	}

	[Fact]
	public void NameListsFilterByTypedText()
	{
		LoadArm();
		// With "u" typed, the list buttons below y = 220 read Ulna, Humerus, Radius in that order,
		// and after "ln" is added only Ulna remains.
		TestWorld.Run("click 24 184 1", "wait 0.3", "press Search", "type u", "wait 0.1");
		List<string> names = new List<string>();
		foreach (GUIRecord r in EngineHost.lastFrameGUI)
			if (r.kind == "Button" && r.rect.y > 220) names.Add(r.text);
		Assert.Equal(new List<string> { "Ulna", "Humerus", "Radius" }, names);
		TestWorld.Run("type ln", "wait 0.1");
		Assert.True(Drawn("Ulna"));
		Assert.False(Drawn("Humerus"));
	}
}
