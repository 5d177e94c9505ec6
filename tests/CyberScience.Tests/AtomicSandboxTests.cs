/*
 * Checks the AtomicSandbox level: the element table it loads, and a panel whose mini periodic
 * table adds atoms when a square is clicked. It also covers the list of current atoms that focuses
 * the camera, Clear All with its fade-out, and the panel's three positions. Panel identifies the
 * panel as the box 198 wide in the last frame's GUI. Square places an element's square relative to
 * that box, so both helpers need the panel drawn in the last frame.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AtomicSandboxTests
{
	static ManageAtomSandbox Sandbox()
	{
		return Object.FindObjectOfType(typeof(ManageAtomSandbox)) as ManageAtomSandbox;
	}

	static GUIRecord Panel()
	{
		return EngineHost.lastFrameGUI.Find(delegate(GUIRecord r) { return r.kind == "Box" && r.rect.width == 198; });
	}

	static bool Drawn(string kind, string text)
	{
		return EngineHost.lastFrameGUI.Exists(delegate(GUIRecord r) { return r.kind == kind && r.text == text; });
	}

	// The centre of an element's square on the mini periodic table, as "x y" for the player's commands
	static string Square(int atomicNumber)
	{
		AtomicSandboxMasterGUI gui = Object.FindObjectOfType(typeof(AtomicSandboxMasterGUI)) as AtomicSandboxMasterGUI;
		AtomicSandboxMasterGUI.MiniPTIndicators square = gui.miniPTSquares.Find(delegate(AtomicSandboxMasterGUI.MiniPTIndicators s) { return s.atomicNumber == atomicNumber; });
		Rect panel = Panel().rect;
		// Squares sit 48 right of and 29 below the panel's corner, and 3 more in each direction
		// aims inside the square. For example, a panel at (0, 420) and a square at (10, 0) give
		// "61 452".
		return (panel.x + 48 + square.pos.x + 3) + " " + (panel.y + 29 + square.pos.y + 3);
	}

	static void StartWithHydrogenAndCarbon()
	{
		TestWorld.Start("AtomicSandbox");
		TestWorld.Run("wait 1");
		// Hydrogen is added first and carbon second, the order the other tests use to index
		// currentAtoms.
		TestWorld.Run("click " + Square(1), "click " + Square(6), "wait 1");
	}

	[Fact]
	public void TheLevelLoadsTheElementsWithTheirIsotopesAndShowsThePanel()
	{
		TestWorld.Start("AtomicSandbox");
		TestWorld.Run("wait 1");

		// Ten elements are in the lookup, keyed by atomic number.
		Assert.Equal(10, ChemisrtyElements.elementLookup.Count);
		ChemisrtyElements.Element carbon = ChemisrtyElements.elementLookup[6];
		Assert.Equal("C", carbon.elementSymbol);
		Assert.Equal(12.011f, carbon.atomicWeight);
		Assert.Equal(14, carbon.elementGroup);
		// Carbon's common isotopes map mass number 14 to beta decay.
		Assert.Equal(ChemisrtyElements.DecayType.betaDecay, carbon.GetCommonIsotopes()[14]);
		foreach (ChemisrtyElements.Element el in ChemisrtyElements.elements)
		{
			Assert.NotEmpty(el.isotopes);
			// Each element has at least one isotope, and GetCommonIsotopes returns as many entries
			// as the isotopes list holds.
			Assert.Equal(el.isotopes.Count, el.GetCommonIsotopes().Count);
		}

		// When shown, the panel's top sits 348 above the screen's bottom edge.
		Assert.Equal(Screen.height - 348, Panel().rect.y);
		Assert.True(Drawn("Button", "Clear All"));
	}

	[Fact]
	public void ClickingTwoSquaresListsTwoAtoms_ADragAddsNothing()
	{
		StartWithHydrogenAndCarbon();

		List<ManageNucleus> atoms = Sandbox().currentAtoms;
		Assert.Equal(2, atoms.Count);
		Assert.Equal("H", atoms[0].myElement.elementSymbol);
		Assert.Equal(1, atoms[0].atomicWeight);
		Assert.Equal("C", atoms[1].myElement.elementSymbol);
		Assert.Equal(12, atoms[1].atomicWeight);
		Assert.Equal(6, atoms[1].protonCount);
		// The carbon nucleus carries 18 FadeAtomicBit children, the pieces that Clear All later
		// fades.
		Assert.Equal(18, atoms[1].GetComponentsInChildren<FadeAtomicBit>().Length);
		foreach (string text in new string[] { "H", "1", "C", "12", "6" })
			Assert.True(Drawn("Label", text), text);

		string[] from = Square(1).Split(' '), to = Square(6).Split(' ');
		// A drag from the hydrogen square to the carbon square must not count as a click on
		// either, so the list stays at two atoms.
		TestWorld.Run("drag " + from[0] + " " + from[1] + " " + to[0] + " " + to[1], "wait 1");
		Assert.Equal(2, Sandbox().currentAtoms.Count);
	}

	[Fact]
	public void ClickingAnAtomInTheListFocusesTheCameraOnIt()
	{
		StartWithHydrogenAndCarbon();
		ManageNucleus carbon = Sandbox().currentAtoms[1];
		// Atom rows are the 140-wide buttons, in list order, so index 1 is carbon's row. The click
		// lands 70 across (half the row's width) and 20 down.
		GUIRecord row = EngineHost.lastFrameGUI.FindAll(delegate(GUIRecord r) { return r.kind == "Button" && r.rect.width == 140; })[1];

		TestWorld.Run("click " + (row.rect.x + 70) + " " + (row.rect.y + 20), "wait 1");

		SetCameraFocus_cs focus = Object.FindObjectOfType(typeof(SetCameraFocus_cs)) as SetCameraFocus_cs;
		Assert.Equal(carbon.transform.position, focus.transform.position);
		// The camera sits 10 units behind the focus along z.
		Assert.Equal(carbon.transform.position + new Vector3(0, 0, -10), MainCamera.main.transform.position);
	}

	[Fact]
	public void ClearAllEmptiesTheList_ThePartsFadeOutThenGo()
	{
		StartWithHydrogenAndCarbon();
		FadeAtomicBit bit = Sandbox().currentAtoms[1].GetComponentsInChildren<FadeAtomicBit>()[0];

		TestWorld.Run("press Clear All", "frames 10");

		Assert.Empty(Sandbox().currentAtoms);
		Assert.False(Drawn("Label", "C"));
		// After 10 frames the parts are mid-fade, with alpha between 0.01 and 0.9: neither opaque
		// nor gone.
		Assert.InRange(bit.renderer.material.color.a, 0.01f, 0.9f);
		TestWorld.Run("wait 1");
		// A second later every nucleus and every part has been destroyed.
		Assert.Empty(Object.FindObjectsOfType(typeof(ManageNucleus)));
		Assert.Empty(Object.FindObjectsOfType(typeof(FadeAtomicBit)));
	}

	[Fact]
	public void ThePanelMovesBetweenShownDockedAndHidden()
	{
		TestWorld.Start("AtomicSandbox");
		TestWorld.Run("wait 1");
		AtomicSandboxMasterGUI gui = Object.FindObjectOfType(typeof(AtomicSandboxMasterGUI)) as AtomicSandboxMasterGUI;

		// Docked leaves a 13-pixel strip of the panel on screen and hides Clear All. Hidden puts
		// the panel's top at the bottom edge, and shown returns it to 348 above.
		gui.MoveGUIToDoceked();
		TestWorld.Run("wait 1");
		Assert.Equal(Screen.height - 13, Panel().rect.y);
		Assert.False(Drawn("Button", "Clear All"));

		gui.MoveGUIToHidden();
		TestWorld.Run("wait 1");
		Assert.Equal(Screen.height, Panel().rect.y);

		gui.MoveGUIToShown();
		TestWorld.Run("wait 1");
		Assert.Equal(Screen.height - 348, Panel().rect.y);
		Assert.True(Drawn("Button", "Clear All"));
	}
}
