// The Unity player's part: loads the scene, passes typed touches and keys to the scripts one frame a command,
// and prints what is on screen after each.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Scene.Build();
		Engine.Frame();
		Console.Write(Screen());
		string line;
		while (!Application.quitRequested && (line = Console.ReadLine()) != null)
		{
			Command(line);
			if (!Application.quitRequested) Console.Write(Screen());
		}
	}

	// click NAME, swipe up|down|left|right, tap, key escape|menu, wait SECONDS
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ');
		string arg = words.Length > 1 ? words[1] : "";
		FingerGestures.SwipeDirection direction;
		float seconds;
		if (words[0] == "click")
		{
			tk2dUIItem button = Engine.objects.Where(g => g.name == arg && g.activeInHierarchy).Select(g => g.GetComponent<tk2dUIItem>()).FirstOrDefault(b => b);
			if (!button)
			{
				Console.WriteLine("no button " + arg + " on screen");
				return;
			}
			Engine.Guard(button.Click);
		}
		else if (words[0] == "swipe" && Enum.TryParse(arg, true, out direction) && direction.ToString().ToLower() == arg)
			Engine.Guard(() => FingerGestures.Swipe(direction));
		else if (words[0] == "tap")
			Engine.Guard(FingerGestures.Tap);
		else if (words[0] == "key" && (arg == "escape" || arg == "menu"))
			Input.pressed = arg == "escape" ? KeyCode.Escape : KeyCode.Menu;
		else if (words[0] == "wait" && float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds))
		{
			Engine.Run(seconds);
			return;
		}
		else
		{
			Console.WriteLine("unknown command: " + line);
			return;
		}
		Engine.Frame();
	}

	// Each object active in the scene that shows something: buttons, sprites that are not transparent, texts that are not empty.
	public static string Screen()
	{
		StringBuilder s = new StringBuilder("-- screen --\n");
		foreach (GameObject g in Engine.objects)
		{
			if (!g.activeInHierarchy) continue;
			tk2dSprite sprite = g.GetComponent<tk2dSprite>();
			tk2dTextMesh text = g.GetComponent<tk2dTextMesh>();
			Transform t = g.transform;
			if (g.GetComponent<tk2dUIItem>()) s.Append("button " + g.name + "\n");
			if (sprite && sprite.color.a > 0)
				s.Append(FormattableString.Invariant($"sprite {g.name} {sprite.shown} turn {t.rotation.eulerAngles.z} at ({t.position.x:0.##}, {t.position.y:0.##}) scale {t.localScale.x:0.##}")
					+ (sprite.color.a < 1 ? FormattableString.Invariant($" alpha {sprite.color.a:0.##}") : "") + "\n");
			if (text && text.text != "") s.Append("text " + g.name + " " + text.text + "\n");
		}
		return s.ToString();
	}
}
