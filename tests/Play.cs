using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the game as a player would: a fresh save, the scene loaded through the build list,
/// frames run, buttons pressed and the screen touched.
/// </summary>
static class Play
{
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "wobble-tests-" + Environment.ProcessId + ".txt");

	/// <summary>Wipes the save, optionally marks the tutorial as done and fills the wallet, then opens a scene.</summary>
	public static void Fresh(bool tutorialDone = true, int coins = 0, string scene = "GameScene", Action<int> seed = null)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsFile);
		File.Delete(prefsFile);
		Engine.Reset();
		if (tutorialDone) PlayerPrefs.SetInt("ftp", 0);
		if (coins > 0) CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("coin", coins);
		Restart(scene);
	}

	/// <summary>Starts the game again on the save as it stands, as after quitting the app.</summary>
	public static void Restart(string scene = "GameScene")
	{
		Engine.Reset();
		UnityEngine.Random.InitState(7);
		BuildSettings.Register();
		SceneManager.LoadScene(scene);
		Wait(3);
	}

	public static void Wait(float seconds) => Engine.Run(seconds);

	/// <summary>Runs frames until the condition holds or the time is up; tells whether it holds.</summary>
	public static bool Until(Func<bool> done, float max = 30)
	{
		for (int i = 0; i < max * 60 && !done(); i++) Engine.RunFrame();
		return done();
	}

	public static void Click(string name)
	{
		Assert.True(Interaction.Click(name), "nothing to press named " + name);
		Engine.RunFrame();
	}

	public static bool CanPress(string name) => Interaction.PressableNames().Contains(name);

	public static Vector2 OnScreen(Vector3 world) => Camera.main.WorldToScreenPoint(world);

	public static void Tap(Vector2 at)
	{
		Input.SimulatePress(at);
		Engine.RunFrame();
		Input.SimulateRelease();
		Engine.Run(2 / 60f);
	}

	public static void Swipe(Vector2 from, Vector2 to, bool lift = true)
	{
		Input.SimulatePress(from);
		Engine.RunFrame();
		for (int i = 1; i <= 6; i++)
		{
			Input.SimulateMove(Vector2.Lerp(from, to, i / 6f));
			Engine.RunFrame();
		}
		if (!lift) return;
		Input.SimulateRelease();
		Engine.Run(2 / 60f);
	}

	public static GameObject Find(string name) => GameObject.Find(name);

	public static string Text(string name) => Find(name).GetComponent<TMP_Text>()?.text ?? Find(name).GetComponent<Text>().text;

	public static bool Shows(string text) => Interaction.VisibleTexts().Any(t => t.Contains(text));

	/// <summary>Active penguins of the round (pooled copies of the penguin prefab).</summary>
	public static Penguin[] Penguins() => Engine.All<Penguin>().Where(p => p.name.StartsWith("Penguin")).ToArray();

	public static GameManager Game => GameManager.Instance;

	public static void NoErrors() => Assert.Empty(Engine.errors);
}
