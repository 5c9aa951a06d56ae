using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the start's own scene with the start's own commands, and reads what a player sees and hears.
static class Game
{
	static StringWriter heard;

	// A new scene, on a PlayerPrefs file of its own or on the given one (a restart); what an earlier scene left is cleared first.
	public static string New(string prefs = null)
	{
		Engine.Reset();
		// Static fields go back to their defaults so each scene starts as a new process would;
		// constants cannot be set and are skipped.
		foreach (Type t in new[] { typeof(GameEventManager), typeof(FingerGestures), typeof(PlayerPrefsController), typeof(Utils) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		// A fresh temp file keeps tests from sharing saved values; reusing a path acts as a
		// restart.
		PlayerPrefs.path = prefs ?? Path.GetTempFileName();
		Console.SetOut(heard = new StringWriter());
		Scene.Build();
		Engine.Frame();
		return Program.Screen();
	}

	public static string Do(params string[] commands)
	{
		foreach (string c in commands) Program.Command(c);
		return Program.Screen();
	}

	// What was printed since the last call: sounds, shares, logs.
	public static string Heard()
	{
		string s = heard.ToString();
		heard.GetStringBuilder().Clear();
		return s;
	}

	// The arrow to swipe: the lowest plain or reversed arrow on screen, as kind and turn.
	public static (int kind, int turn) Arrow()
	{
		// Only kinds 0 and 1 match; lowest means smallest y.
		Match m = Regex.Matches(Program.Screen(), @"sprite Arrow\(Clone\) ([01]) turn (\S+) at \(\S+, (\S+)\)")
			.OrderBy(a => float.Parse(a.Groups[3].Value)).First();
		return (int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
	}

	static readonly string[] ways = { "down", "right", "up", "left" };

	// A plain arrow is swiped the way it points, a reversed one the other way; wrong 1 to 3 are the other ways.
	public static string Swipe(int wrong = 0)
	{
		(int kind, int turn) a = Arrow();
		// The +4 keeps a -90 turn non-negative. Example: kind 1, turn -90, wrong 0 gives
		// (-1+4+2)%4 = 1, "right".
		return "swipe " + ways[(a.turn / 90 + 4 + 2 * a.kind + wrong) % 4];
	}

	public static string Play(string button, int swipes)
	{
		Do("click " + button, "tap");
		for (int i = 0; i < swipes; i++) Do(Swipe());
		return Program.Screen();
	}
}
