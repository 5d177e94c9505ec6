/*
 * Turns text commands into engine frames and simulated input. Run strips a trailing # remark and
 * picks the command by its first word. The helpers it calls move the mouse, set buttons, keys or
 * the scroll axis, then step the engine with Frames. Mouse helpers take GUI coordinates and flip y
 * into screen space, so positions printed by `gui` or `scene` can be fed straight back. Press and
 * `gui` both read EngineHost.lastFrameGUI. All text goes to output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

// The host's part: runs frames and hands typed mouse and keyboard input to the scripts.
// Mouse coordinates are GUI coordinates (from the top left), as `gui` and `scene` list them.
public static class PlayerCommands
{
	/// <summary>
	/// Replaceable sink; every listing and error message in this class is written here.
	/// </summary>
	public static TextWriter output = Console.Out;

	public static void Run(string line)
	{
		int hash = line.IndexOf('#');
		if (hash >= 0)
			line = line.Substring(0, hash);
		line = line.Trim();
		if (line.Length == 0)
			return;
		string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// Everything after the command word with inner spaces kept, so `type` and `press` get
		// multi-word text whole.
		string rest = line.Substring(words[0].Length).Trim();
		try
		{
			switch (words[0])
			{
				case "frames": Frames(Int(words[1])); break;
				// Seconds become a frame count at the current deltaTime: with deltaTime 0.02,
				// `wait 0.5` runs 25 frames.
				case "wait": Frames((int)Math.Round(Float(words[1]) / Time.deltaTime)); break;
				case "mouse": Move(Float(words[1]), Float(words[2])); Frames(1); break;
				case "down": Input.SetMouseButton(Int(words[1]), true); Frames(1); break;
				case "up": Input.SetMouseButton(Int(words[1]), false); Frames(1); break;
				case "click": Click(Float(words[1]), Float(words[2]), words.Length > 3 ? Int(words[3]) : 0); break;
				case "drag": Drag(Float(words[1]), Float(words[2]), Float(words[3]), Float(words[4])); break;
				case "scroll": Input.SetAxis("Mouse ScrollWheel", Float(words[1])); Frames(1); Input.SetAxis("Mouse ScrollWheel", 0); break;
				// The key is down for one frame; its release is only seen on the next frame some
				// later command runs.
				case "key": Input.SetKey(Key(words[1]), true); Frames(1); Input.SetKey(Key(words[1]), false); break;
				case "hold": Input.SetKey(Key(words[1]), true); break;
				case "release": Input.SetKey(Key(words[1]), false); break;
				case "type": EngineHost.TypeText(rest); Frames(1); break;
				case "press": Press(rest); break;
				case "gui": ListGUI(); break;
				case "scene": ListScene(); break;
				default: output.WriteLine("unknown command: " + words[0]); break;
			}
		}
		// a command without its arguments, or with a number or key name that does not parse
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			output.WriteLine("bad command: " + line);
		}
	}

	public static void Frames(int n)
	{
		// Stops early once quit is requested, so a script that quits in the middle of a command
		// ends the loop.
		for (int i = 0; i < n && !EngineHost.quitRequested; i++)
			EngineHost.Frame();
	}

	static void Move(float x, float y)
	{
		// Flips y from GUI space to screen space: on a 600-pixel-high screen, y 100 becomes 500.
		Input.SetMousePosition(new Vector3(x, Screen.height - y, 0));
	}

	// The mouse arrives a frame before it presses, as a real one does: the scripts read the hover state of the frame before.
	static void Click(float x, float y, int button)
	{
		Move(x, y);
		Frames(1);
		Input.SetMouseButton(button, true);
		Frames(1);
		Input.SetMouseButton(button, false);
		Frames(1);
	}

	static void Drag(float x1, float y1, float x2, float y2)
	{
		Move(x1, y1);
		Frames(1);
		Input.SetMouseButton(0, true);
		Frames(1);
		// Ten equal steps of one frame each: from x 0 to 100 the mouse visits 10, 20, and so on up
		// to 100, so a drag spans 13 frames in all.
		for (int i = 1; i <= 10; i++)
		{
			Move(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f);
			Frames(1);
		}
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	// A control that takes clicks wins over a label or box of the same text; a toggle matches without its " [x]" state.
	static void Press(string text)
	{
		GUIRecord found = null;
		foreach (GUIRecord r in EngineHost.lastFrameGUI)
		{
			bool clickable = r.kind == "Button" || r.kind == "Toggle" || r.kind == "RepeatButton" || r.kind.StartsWith("Text");
			// The first match is kept until a clickable match appears, and the first clickable one
			// ends the search, so a label "Save" listed before a button "Save" yields the button.
			if ((r.text == text || (r.kind == "Toggle" && r.text.StartsWith(text + " ["))) && (found == null || clickable))
			{
				found = r;
				if (clickable)
					break;
			}
		}
		if (found != null)
			Click(found.rect.x + found.rect.width / 2, found.rect.y + found.rect.height / 2, 0);
		else
			output.WriteLine("no control drawn with the text: " + text);
	}

	static void ListGUI()
	{
		foreach (GUIRecord r in EngineHost.lastFrameGUI)
			output.WriteLine(r.kind + " (" + N(r.rect.x) + ", " + N(r.rect.y) + ", " + N(r.rect.width) + ", " + N(r.rect.height) + ") \"" + r.text + "\"" + (r.enabled ? "" : " disabled"));
	}

	static void ListScene()
	{
		// Falls back to the first Camera found when MainCamera.main is null; with no camera at
		// all, screen positions are left out.
		Camera cam = MainCamera.main != null ? MainCamera.main : UnityEngine.Object.FindObjectOfType(typeof(Camera)) as Camera;
		foreach (GameObject go in EngineHost.AllGameObjects())
		{
			if (!Active(go.transform))
				continue;
			StringBuilder s = new StringBuilder(Path(go.transform));
			Vector3 p = go.transform.position;
			s.Append(" pos=(" + N(p.x) + ", " + N(p.y) + ", " + N(p.z) + ")");
			if (cam != null && cam.gameObject != go)
			{
				Vector3 sp = cam.WorldToScreenPoint(p);
				// Only points in front of the camera get a screen position, its y flipped to GUI
				// coordinates to match `click`.
				if (sp.z > 0)
					s.Append(" screen=(" + N(sp.x) + ", " + N(Screen.height - sp.y) + ")");
			}
			if (go.renderer != null)
			{
				Color c = go.renderer.material.color;
				s.Append(" colour=(" + N(c.r) + ", " + N(c.g) + ", " + N(c.b) + ") alpha=" + N(c.a) + (go.renderer.enabled ? "" : " unrendered"));
			}
			s.Append(" [");
			Component[] components = go.GetComponents<Component>();
			for (int i = 0; i < components.Length; i++)
			{
				Behaviour b = components[i] as Behaviour;
				s.Append((i > 0 ? ", " : "") + components[i].GetType().Name + (b != null && !b.enabled ? " (off)" : ""));
			}
			output.WriteLine(s.Append("]").ToString());
		}
	}

	static bool Active(Transform t)
	{
		// An object counts as active only if it and every ancestor are; a null parent ends the
		// recursion.
		return t == null || (t.gameObject.active && Active(t.parent));
	}

	static string Path(Transform t)
	{
		return t.parent == null ? t.gameObject.name : Path(t.parent) + "/" + t.gameObject.name;
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static int Int(string s)
	{
		return int.Parse(s, CultureInfo.InvariantCulture);
	}

	static float Float(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	static string N(float f)
	{
		// At most two decimals in invariant culture: 3.14159 prints 3.14, and 2 prints 2.
		return f.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
