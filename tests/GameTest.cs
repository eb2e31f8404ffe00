using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as a fresh install: a new engine, the game's statics as at launch, empty
// PlayerPrefs and a fixed random seed; the first action starts the host (Splash).
public abstract class GameTest
{
	// The game's static fields as at launch, read before any test runs.
	static readonly (FieldInfo field, object value)[] launch = typeof(Constants).Assembly.GetTypes()
		.Where(t => !t.ContainsGenericParameters)
		.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		.Where(f => !f.IsLiteral && !f.IsInitOnly)
		.Select(f => (f, f.GetValue(null))).ToArray();

	protected GameTest()
	{
		Engine.Reset();
		foreach ((FieldInfo field, object value) in launch)
			field.SetValue(null, value is Array ? ((Array)value).Clone() : value is ICollection ? Activator.CreateInstance(value.GetType(), value) : value);
		UnityEngine.Random.InitState(1);
	}

	bool started;

	// The first action starts the game, so a test may set up PlayerPrefs or the platform before it.
	protected void act(params string[] actions)
	{
		if (!started)
			Player.start();
		started = true;
		foreach (string a in actions)
			Player.act(a);
	}

	protected static bool logged(string text)
	{
		return Debug.History.Any(l => l.Contains(text));
	}

	protected static void noErrors()
	{
		string errors = string.Join("\n", Debug.History.Where(l => l.StartsWith("Error")));
		Assert.True(errors == "", errors);
	}

	protected static T find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// The text of the active label with that name, or null when none shows.
	protected static string text(string name)
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<TextMesh>().text;
	}

	protected static bool shown(string name)
	{
		return GameObject.Find(name) != null;
	}

	protected static bool canTap(string button)
	{
		return Player.button(button) != null;
	}
}
