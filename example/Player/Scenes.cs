/*
 * Builds a level's objects in code between EngineHost.BeginScene and EndScene. The "AtomicSandbox"
 * level gets one sandbox object. Any other name gets the Main, GUI and Tools objects, with a
 * Selection child under Tools. Both kinds get the same camera rig, and components passed to Off
 * start disabled. Once every object exists, Inspect fills empty public fields on every component,
 * so the scripts find skins, textures and curves when the scene ends.
 */
using System;
using System.Reflection;
using UnityEngine;

// Builds the scenes that Unity would load from scene files, with the
// inspector values the scripts need.
public static class Scenes
{
	public static void Build(string level)
	{
		EngineHost.BeginScene(level);
		if (level == "AtomicSandbox")
		{
			GameObject sandbox = Make("Sandbox", null, typeof(ChemisrtyElements), typeof(AtomicSandboxMasterGUI), typeof(ManageAtomSandbox));
			// Data yields null when the resource is missing, and that null is assigned as is.
			sandbox.GetComponent<ChemisrtyElements>().datafile = Data("elementData");
			sandbox.GetComponent<AtomicSandboxMasterGUI>().miniPTData = Data("miniPeriodicTable");
			CameraRig();
		}
		else
		{
			GameObject main = Make("Main", null, typeof(GlobalVariables), typeof(StartupSequence), typeof(Splash), typeof(SessionManager),
				typeof(LoadContent), typeof(UpdateManager), typeof(VideoCaptureManager), typeof(TimeTracker), typeof(NewSessionData),
				typeof(OpenSessionData), typeof(FilterTerms), typeof(MarkManager), typeof(AnnotationManager), typeof(PresentationMananger),
				typeof(MultiModelManager), typeof(DoPeel_cs), typeof(DoStick_cs), typeof(OutputLabels), typeof(objectLabel_Edit));
			// Off requires each listed type to be on that object and to be a Behaviour; otherwise
			// the cast or the property access throws.
			Off(main, typeof(objectLabel_Edit));
			CameraRig();
			GameObject gui = Make("GUI", null, typeof(DrawSessionManager), typeof(SaveSessionGUI), typeof(OpenSessionGUI), typeof(DrawLeftDock),
				typeof(DrawLoadContentSubmenu), typeof(DrawCreateLink), typeof(DrawInfoWindow), typeof(DrawUpperRightDock), typeof(DrawLoginWindow),
				typeof(DrawLog), typeof(DrawQuit), typeof(DrawLowerRightDock), typeof(ToolTipManager), typeof(GUIUtilities));
			Off(gui, typeof(DrawSessionManager), typeof(DrawInfoWindow), typeof(DrawLoginWindow), typeof(DrawQuit));
			GameObject tools = Make("Tools", null, typeof(ToolManager_v2), typeof(Peel_MouseInput), typeof(Stick_MouseInput), typeof(Implode_MouseInput),
				typeof(Hide_MouseInput), typeof(Trans_MouseInput), typeof(Opaque_MouseInput), typeof(Orbit_MouseInput), typeof(Pan_MouseInput),
				typeof(ObjectLabel_2d), typeof(Home_click), typeof(UnhideActions), typeof(ListByName_GUI), typeof(ToolEventListener_Debug));
			Off(tools, typeof(Peel_MouseInput), typeof(Stick_MouseInput), typeof(Implode_MouseInput), typeof(Hide_MouseInput), typeof(Trans_MouseInput),
				typeof(Opaque_MouseInput), typeof(Orbit_MouseInput), typeof(Pan_MouseInput), typeof(ObjectLabel_2d));
			tools.GetComponent<ToolManager_v2>().toolData = Data("toolButtons");
			GameObject selection = Make("Selection", tools.transform, typeof(ManageSelection), typeof(RectSelect), typeof(SelectByTags));
			Off(selection, typeof(ManageSelection));
		}
		// Runs only after both branches have finished, so every component, the camera rig's
		// included, gets its fields filled.
		foreach (GameObject go in EngineHost.AllGameObjects())
			foreach (Component c in go.GetComponents<Component>())
				Inspect(c);
		EngineHost.EndScene();
	}

	static void CameraRig()
	{
		GameObject focus = Make("Focus", null, typeof(CameraOrbit_cs), typeof(CameraPan_cs), typeof(SetCameraFocus_cs));
		GameObject cam = Make("Main Camera", focus.transform, typeof(Camera), typeof(HandsFreeCamera_cs));
		// The camera sits 10 units back along local z from its Focus parent, so moving or turning
		// Focus carries it along.
		cam.transform.localPosition = new Vector3(0, 0, -10);
	}

	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static void Off(GameObject go, params Type[] components)
	{
		foreach (Type t in components)
			((Behaviour)go.GetComponent(t)).enabled = false;
	}

	static TextAsset Data(string name)
	{
		return Resources.Load(name, typeof(TextAsset)) as TextAsset;
	}

	// What a Unity scene holds for the scripts' inspector fields: skins, blank placeholder textures, ease curves.
	static void Inspect(Component c)
	{
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			// Values already set are left alone, so field initializers and Build's own assignments
			// win.
			if (f.GetValue(c) != null)
				continue;
			if (f.FieldType == typeof(GUISkin))
				f.SetValue(c, new GUISkin());
			else if (f.FieldType == typeof(Texture2D) || f.FieldType == typeof(Texture))
			{
				// A blank 32x32 texture, named after the field it fills.
				Texture2D blank = new Texture2D(32, 32);
				blank.name = f.Name;
				f.SetValue(c, blank);
			}
			else if (f.FieldType == typeof(AnimationCurve))
				f.SetValue(c, f.Name.Contains("Out") ? AnimationCurve.EaseInOut(0, 1, 1, 0) : AnimationCurve.EaseInOut(0, 0, 1, 1));
		}
	}
}
