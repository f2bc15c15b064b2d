// Stand-in for the Unity player: loads the first scene of the build, runs frames and takes typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Unlike a Unity player, which runs frames on its own, this drives the game from typed commands,
/// so time moves only when a command runs frames: wait runs the engine for the amount given, and
/// tap, swipe and click run a few frames each.
/// </summary>
static class Program
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	static void Main()
	{
		BuildSettings.Register();
		SceneManager.LoadScene(0);
		Engine.RunFrame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			var a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0 || a[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				if (!Run(a)) return;
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static bool Run(string[] a)
	{
		switch (a[0])
		{
			case "wait":
				Engine.Run(F(a[1]));
				break;
			case "tap":
				Press(a.Length > 2 ? new Vector2(F(a[1]), F(a[2])) : At(a[1]));
				Engine.RunFrame();
				Input.SimulateRelease();
				Engine.RunFrame();
				break;
			case "swipe":
				Vector2 from = a.Length > 4 ? new Vector2(F(a[1]), F(a[2])) : At(a[1]);
				Vector2 to = a.Length > 4 ? new Vector2(F(a[3]), F(a[4])) : from + new Vector2(F(a[2]), F(a[3]));
				Press(from);
				Engine.RunFrame();
				for (int i = 1; i <= 6; i++)
				{
					Input.SimulateMove(Vector2.Lerp(from, to, i / 6f));
					Engine.RunFrame();
				}
				Input.SimulateRelease();
				Engine.RunFrame();
				break;
			case "click":
				if (!Interaction.Click(string.Join(" ", a.Skip(1))))
					Console.WriteLine("nothing to press named " + string.Join(" ", a.Skip(1)));
				Engine.RunFrame();
				break;
			case "look":
				Look();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command " + a[0]);
				break;
		}
		return true;
	}

	static float F(string s) => float.Parse(s, Inv);

	static void Press(Vector2 p) => Input.SimulatePress(p);

	// Where a named object shows on the screen: UI in screen pixels, world objects through the main camera.
	static Vector2 At(string name)
	{
		var go = GameObject.Find(name);
		if (go == null) throw new ArgumentException("no object named " + name);
		if (go.transform is RectTransform) return go.transform.position;
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	static void Look()
	{
		foreach (var t in Interaction.VisibleTexts()) Console.WriteLine("text   " + t);
		foreach (var b in Interaction.PressableNames()) Console.WriteLine("button " + b);
		foreach (var go in Engine.All<Collider>().Select(c => c.attachedRigidbody != null ? c.attachedRigidbody.gameObject : c.gameObject).Distinct())
		{
			Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
			if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) continue;
			Console.WriteLine(string.Format(Inv, "object {0} at {1:0} {2:0}", go.name, p.x, p.y));
		}
	}
}
