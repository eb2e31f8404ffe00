// The player's actions: what a finger, the keys and the phone do to the running game. The start and the
// tests drive the game through act().
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player
{
	/// <summary>
	/// Scenes must be registered before LoadScene so that Splash has a builder; the mouse starts at
	/// the screen centre, and one frame is stepped before any action is read.
	/// </summary>
	public static void start()
	{
		Scenes.register();
		Engine.LoadScene("Splash");
		Input.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
		Engine.Step();
	}

	// Plays one action; false when the player quits.
	public static bool act(string line)
	{
		// Runs of spaces count as one break, so "tap   PlayButton" reads the same as "tap
		// PlayButton".
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
			return true;
		// The rest of the line, rejoined with single spaces, is the argument: "tap Main  Camera"
		// gives "Main Camera".
		string arg = w.Length > 1 ? string.Join(" ", w.Skip(1)) : "";
		switch (w[0])
		{
		case "tap":
		case "down":
		case "up":
			tk2dUIItem item = button(arg);
			if (item == null)
			{
				Console.WriteLine("No button " + arg);
				break;
			}
			// "tap" presses, steps, then releases, clicks and steps again; "down" only presses;
			// "up" releases without a click.
			if (w[0] != "up")
			{
				item.SimulateDown();
				Engine.Step();
			}
			if (w[0] != "down")
			{
				item.SimulateUp();
				if (w[0] == "tap")
					item.SimulateClick();
				Engine.Step();
			}
			break;
		case "key":
			KeyCode key;
			// Case is ignored, so "key escape" finds Escape.
			if (!Enum.TryParse(arg, true, out key))
			{
				Console.WriteLine("No key " + arg);
				break;
			}
			// The key is held for one frame and released on the next.
			Input.SetKey(key, true);
			Engine.Step();
			Input.SetKey(key, false);
			Engine.Step();
			break;
		case "mouse":
			// Any argument other than "down" releases the left button.
			Input.SetMouseButton(0, arg == "down");
			Engine.Step();
			break;
		case "drag":
			// A missing or unreadable number counts as 0: "drag 6" moves by (6, 0).
			Vector2 delta = new Vector2(number(w, 1), number(w, 2));
			foreach (DragRecognizer d in components<DragRecognizer>())
				d.SimulateDrag(delta);
			Input.SetAxis("Mouse X", delta.x);
			Input.SetAxis("Mouse Y", delta.y);
			Input.SetMousePosition(Input.mousePosition + new Vector3(delta.x, delta.y, 0f));
			Engine.Step();
			// The axes are cleared after the frame, so the delta is read only once.
			Input.SetAxis("Mouse X", 0);
			Input.SetAxis("Mouse Y", 0);
			break;
		case "wait":
			Engine.Run(number(w, 1));
			break;
		case "pause":
		case "resume":
			Engine.Pause(w[0] == "pause");
			Engine.Step();
			break;
		case "look":
			look();
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("Unknown action " + w[0]);
			break;
		}
		// Even a known action ends the run once the game has started quitting.
		return !Application.isQuitting;
	}

	static float number(string[] w, int i)
	{
		float v;
		// The invariant culture makes "0.5" parse the same on every locale.
		return w.Length > i && float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
	}

	static List<T> components<T>()
	{
		List<T> list = new List<T>();
		foreach (GameObject go in Engine.Objects)
			if (go.activeInHierarchy)
				list.AddRange(go.GetComponents<T>());
		return list;
	}

	// A button the finger can reach: active, with a tk2dUIItem and an enabled collider.
	public static tk2dUIItem button(string name)
	{
		// The first reachable match wins; hidden or collider-less buttons give null.
		return components<tk2dUIItem>().FirstOrDefault(b => b.name == name && b.GetComponent<Collider>() != null && b.GetComponent<Collider>().enabled);
	}

	public static void look()
	{
		Console.WriteLine("scene: " + Application.loadedLevelName);
		// A name is listed only if button() would pick that very item, and only once.
		Console.WriteLine("buttons: " + string.Join(", ", components<tk2dUIItem>().Where(b => button(b.name) == b).Select(b => b.name).Distinct()));
		Console.WriteLine("texts: " + string.Join(", ", components<TextMesh>().Where(t => t.text != "").Select(t => t.name + "=\"" + t.text + "\"")));
		foreach (PlayerScript p in components<PlayerScript>())
			Console.WriteLine("player health: " + p.getHealth());
		foreach (GameObject e in GameObject.FindGameObjectsWithTag("enemy"))
			Console.WriteLine("enemy: " + e.name + " at " + e.transform.position);
		foreach (HudScript h in components<HudScript>())
			Console.WriteLine("hud bars: health " + num(h.HealthBar.transform.localScale.x) + ", power " + num(h.PowerBar.transform.localScale.x));
		if (GUI.drawn.Count > 0)
			Console.WriteLine("drawn bars: " + string.Join(", ", GUI.drawn.Select(d => d.image.name + " " + num(d.position.width))));
	}

	static string num(float value)
	{
		// For example, 0.333 prints as "0.33" and 1 prints as "1".
		return value.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
