/*
 * Loads the arm model into CS_Distribution with one tool toggled on, then checks camera moves and
 * part selection by mouse. The cases are orbit, pan, double-click focus, home and Reset Scene,
 * click and rectangle picks with the hide tool, the tag list and hover labels. Mouse positions
 * come from projecting a part's world position through the main camera and flipping y into GUI
 * coordinates. The camera is a child of the focus transform, so Cam and Focus are read afresh at
 * each use.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static TestWorld;

public class CameraSelectionTests
{
	static void LoadArm(string tool)
	{
		TestWorld.Start("CS_Distribution");
		// Eight seconds let the scene start and five more let the arm's content arrive. Then the
		// tool's toggle is pressed while its text still reads [ ].
		EngineHost.Seconds(8);
		(Object.FindObjectOfType(typeof(SessionManager)) as SessionManager).StartNewSession("arm");
		EngineHost.Seconds(5);
		Press(tool + " [ ]");
	}

	static Transform Cam { get { return MainCamera.main.transform; } }
	static Transform Focus { get { return MainCamera.main.transform.parent; } }
	static ManageSelection Selection { get { return Object.FindObjectOfType(typeof(ManageSelection)) as ManageSelection; } }

	static Vector2 OnScreen(string part)
	{
		Vector3 p = MainCamera.main.WorldToScreenPoint(Part(part).transform.position);
		// WorldToScreenPoint counts y up from the bottom while the commands count it down from the
		// top. With Screen.height 768, a p.y of 100 becomes 668.
		return new Vector2(p.x, Screen.height - p.y);
	}

	/// <summary>
	/// Coordinates are truncated to whole pixels for the command text.
	/// </summary>
	static string At(string part) { Vector2 p = OnScreen(part); return (int)p.x + " " + (int)p.y; }

	// the mouse comes to the point first, as a hand on a mouse would
	static void Click(string at, string button = "0") { TestWorld.Run("mouse " + at, "click " + at + " " + button); }
	static void Drag(string from, string to) { TestWorld.Run("mouse " + from, "drag " + from + " " + to); }
	static void Hover(string part) { TestWorld.Run("mouse " + At(part), "frames 1"); }

	static void Press(string text)
	{
		// The mouse is moved to the centre of each drawn control with this text, ending on the
		// last one. Then the control is pressed by its text and one frame is advanced.
		foreach (GUIRecord r in EngineHost.lastFrameGUI)
			if (r.text == text)
				TestWorld.Run("mouse " + (int)r.rect.center.x + " " + (int)r.rect.center.y);
		TestWorld.Run("press " + text, "frames 1");
	}

	static void Near(Vector3 expected, Vector3 actual)
	{
		// Positions match within 0.02 units, far looser than the 1e-5 tolerance of Vector3's ==
		// operator.
		Assert.True(Vector3.Distance(expected, actual) < 0.02f, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void OrbitDragTurnsTheCameraRoundItsFocusAndItsFirstClickSetsTheFocusOnThePart()
	{
		LoadArm("orbit");
		Drag("700 300", "800 300");
		Near(Vector3.zero, Focus.position);
		// The camera keeps 10 units from the focus at the origin. A 100-pixel horizontal drag
		// swings it to x ≈ -7.66.
		Assert.Equal(10f, Vector3.Distance(Cam.position, Focus.position), 3);
		Assert.Equal(-7.66f, Cam.position.x, 2);
		// The humerus lies on the orbit axis, so it still projects to the screen's horizontal
		// middle, 512.
		Assert.Equal(512f, OnScreen("humerus").x, 1);
		TestWorld.Run("wait 1");
		Vector3 camera = Cam.position;
		// Pressing on a part with the orbit tool moves the focus inside that part's bounds,
		// widened by 0.01. The camera keeps its world position.
		TestWorld.Run("mouse " + At("humerus"), "down 0");
		Bounds humerus = Part("humerus").collider.bounds;
		humerus.Expand(0.01f);
		Assert.True(humerus.Contains(Focus.position));
		Assert.NotEqual(Vector3.zero, Focus.position);
		Near(camera, Cam.position);
		TestWorld.Run("up 0");
	}

	[Fact]
	public void DoubleClickFocusesOnThePartOrOnAllVisibleParts()
	{
		LoadArm("pan");
		// Two clicks in a row on the humerus focus on its centre (0, 1.9, 0). The camera backs off
		// to twice the bounds' half-diagonal, putting the humerus at screen centre (512, 384).
		Click(At("humerus"));
		Click(At("humerus"));
		Near(new Vector3(0, 1.9f, 0), Focus.position);
		Assert.Equal(2 * Part("humerus").collider.bounds.extents.magnitude, Vector3.Distance(Cam.position, Focus.position), 3);
		Assert.Equal(512f, OnScreen("humerus").x, 1);
		Assert.Equal(384f, OnScreen("humerus").y, 1);
		TestWorld.Run("wait 1");
		// A double click on empty space frames all visible parts instead, keeping each one
		// vertically on screen.
		Click("900 600");
		Click("900 600");
		Near(new Vector3(0, -0.1f, 0), Focus.position);
		foreach (GameObject part in CSModelManager.children.Values)
			Assert.InRange(OnScreen(part.name).y, 0, Screen.height);
	}

	[Fact]
	public void PanDragMovesTheFocusInTheViewPlaneWithTheMouse()
	{
		LoadArm("pan");
		// Panning by 100 right and 50 up keeps the focus in the z = 0 plane with the camera 10
		// behind it. The humerus follows the mouse from its earlier projection (512, 257.63).
		Drag("700 300", "800 250");
		Assert.Equal(0f, Focus.position.z, 3);
		Near(new Vector3(0, 0, -10), Cam.position - Focus.position);
		Assert.Equal(612f, OnScreen("humerus").x, 1);
		Assert.Equal(257.63f - 50, OnScreen("humerus").y, 1);
	}

	[Fact]
	public void HomeFramesTheVisiblePartsAndResetSceneRestoresTheDataHome()
	{
		LoadArm("hide");
		Click(At("hand_bones"));
		TestWorld.Run("wait 1");
		Assert.False(Part("hand_bones").active);
		Part("radius").transform.position = new Vector3(3, -1, 0);
		MarkManager marks = Object.FindObjectOfType(typeof(MarkManager)) as MarkManager;
		CSMark mark = new CSMark();
		mark.position = new Vector3(0, 5, 0);
		marks.MakeMark(mark);
		Press("orbit [ ]");
		Drag("700 300", "800 300");
		Press("home [ ]");
		// With hand_bones hidden and the radius moved to (3, -1, 0), home puts the focus at
		// (1.325, 0.55, 0), centred horizontally on screen.
		Near(new Vector3(1.325f, 0.55f, 0), Focus.position);
		Assert.Equal(512f, MainCamera.main.WorldToScreenPoint(Focus.position).x, 1);
		TestWorld.Run("mouse 24 410", "click 24 410 1", "frames 2");
		Press("Reset Scene");
		TestWorld.Run("wait 2");
		// Reset Scene restores the starting focus, rotation and camera, shows the hidden part and
		// removes marks. It also returns the radius to its data home (0.35, -1, 0).
		Near(Vector3.zero, Focus.position);
		Assert.True(Focus.rotation == Quaternion.identity);
		Near(new Vector3(0, 0, -10), Cam.localPosition);
		Assert.True(Part("hand_bones").active);
		Assert.Empty(marks.marks);
		Near(new Vector3(0.35f, -1, 0), Part("radius").transform.position);
	}

	[Fact]
	public void ClickPicksThePartAndCtrlOrVClickAddsOrRemovesOne()
	{
		LoadArm("hide");
		Click(At("humerus"));
		TestWorld.Run("wait 1");
		// With the hide tool, a plain click hides the part it hits.
		Assert.False(Part("humerus").active);
		Color radius = Part("radius").renderer.material.color;
		TestWorld.Run("hold LeftControl");
		Click(At("radius"));
		Click(At("ulna"));
		// Ctrl-clicks add parts in click order and recolour them instead of hiding them.
		Assert.Equal(new List<Transform> { Part("radius").transform, Part("ulna").transform }, Selection.selectedObjects);
		Assert.NotEqual(radius, Part("radius").renderer.material.color);
		// A second Ctrl-click on the radius drops it and restores its colour. A V-click then
		// appends the hand bones after the ulna.
		Click(At("radius"));
		TestWorld.Run("release LeftControl", "hold V");
		Click(At("hand_bones"));
		TestWorld.Run("release V");
		Assert.Equal(new List<Transform> { Part("ulna").transform, Part("hand_bones").transform }, Selection.selectedObjects);
		Assert.Equal(radius, Part("radius").renderer.material.color);
		Assert.True(Part("radius").active && Part("ulna").active);
	}

	[Fact]
	public void RectangleSelectsOnlyThePartsWhoseBoundsMeetItsFrustum()
	{
		LoadArm("hide");
		// A 32 by 60 pixel rectangle hides the radius but leaves the ulna.
		Drag("528 420", "560 480");
		TestWorld.Run("wait 1");
		Assert.False(Part("radius").active);
		Assert.True(Part("ulna").active);
		// A 50 by 120 rectangle further down takes the ulna and hand bones but not the humerus.
		Drag("470 500", "520 620");
		TestWorld.Run("wait 1");
		Assert.False(Part("ulna").active);
		Assert.False(Part("hand_bones").active);
		Assert.True(Part("humerus").active);
	}

	[Fact]
	public void TagListSelectsThePartsHavingTheTickedTagsAndEscapeRestores()
	{
		LoadArm("hide");
		// Ctrl-click selects the humerus without hiding it. A right click on the radius then shows
		// the tag list within fifteen frames.
		TestWorld.Run("hold LeftControl");
		Click(At("humerus"));
		TestWorld.Run("release LeftControl");
		Click(At("radius"), "1");
		TestWorld.Run("frames 15");
		Assert.True(Drawn("bone [ ]"));
		// Ticking forearm adds the forearm-tagged parts, three with the humerus. Escape reverts to
		// the humerus alone and hides nothing.
		Press("forearm [ ]");
		Assert.Equal(3, Selection.selectedObjects.Count);
		TestWorld.Run("key Escape", "wait 1");
		Assert.Equal(new List<Transform> { Part("humerus").transform }, Selection.selectedObjects);
		Assert.True(Part("radius").active && Part("ulna").active);

		// Here ticking forearm and pressing Return hides the radius and ulna and leaves the rest
		// shown.
		Selection.DoneWithSelection();
		Click(At("radius"), "1");
		TestWorld.Run("frames 15");
		Press("forearm [ ]");
		TestWorld.Run("key Return", "wait 1");
		Assert.False(Part("radius").active);
		Assert.False(Part("ulna").active);
		Assert.True(Part("humerus").active && Part("hand_bones").active);
	}

	[Fact]
	public void HoverLabelShowsTheCustomLabelOfTheLanguageAndTheIndex()
	{
		LoadArm("label");
		List<CustomLabel> custom = (Object.FindObjectOfType(typeof(SessionManager)) as SessionManager).currentSession.customLabels;
		Hover("radius");
		// The hover label shows the part's label. F8 prefixes an index, as in "1: Radius", and a
		// second F8 turns the prefix off.
		Assert.True(Drawn("Radius"));
		TestWorld.Run("key F8");
		Hover("radius");
		Assert.True(Drawn("1: Radius"));
		TestWorld.Run("key F8");
		CustomLabel german = new CustomLabel();
		german.objectName = "ulna";
		german.language = "Deutsch";
		german.customLabel = "Elle";
		custom.Add(german);
		Hover("ulna");
		// A Deutsch custom label does not replace the ulna's label in the current language.
		Assert.True(Drawn("Ulna"));

		// Alt-click at 24 456 brings up Edit Label. A part click picks the humerus, and a click at
		// 512 700 precedes typing the new text.
		TestWorld.Run("hold LeftAlt", "mouse 24 456", "click 24 456", "release LeftAlt", "frames 2");
		Assert.True(Drawn("Edit Label"));
		Click(At("humerus"));
		Click("512 700");
		TestWorld.Run("type Upper arm bone");
		Press("Save");
		// Save appends the label after the German one, tagged with the current language, and
		// hovering the humerus then shows it.
		Assert.Equal("Upper arm bone", custom[1].customLabel);
		Assert.Equal("humerus", custom[1].objectName);
		Assert.Equal(CSTermManager.currentLanguage, custom[1].language);
		Hover("humerus");
		Assert.True(Drawn("Upper arm bone"));
	}
}
