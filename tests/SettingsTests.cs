/*
 * Tests the settings panel: the haptics, music and SFX switches and their mixer levels,
 * persistence across restarts, credits and the secret button, Help replaying the tutorial, the
 * debug controls, and the menu-to-game music hand-over. Mix reads an exposed parameter, in
 * decibels, from the game's master mixer, and Settings opens the panel and waits for it.
 * Persistence is checked by calling Play.Restart and reading the same values back.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	/// <summary>
	/// The boolean result of GetFloat is ignored; only the out value is returned.
	/// </summary>
	static float Mix(string name)
	{
		Play.Game.audioPlayer.masterMixer.GetFloat(name, out float v);
		return v;
	}

	static void Settings()
	{
		Play.Click("settingsButton");
		Play.Wait(1);
	}

	// Job 19
	[Fact]
	public void Job19_SettingsSwitchesApplyAndStayAfterRestart_CreditsAndBack()
	{
		Play.Fresh();
		Settings();
		// Two clicks, off and then on, must cause exactly one vibration.
		int buzz = Handheld.vibrateCount;
		Play.Click("hapticsButton");
		Play.Click("hapticsButton");
		Assert.Equal(buzz + 1, Handheld.vibrateCount);
		// Haptics are switched off again, so even a direct heavy impact must not vibrate.
		Play.Click("hapticsButton");
		VibrationManager.Instance.TriggerHeavyImpact();
		Assert.Equal(buzz + 1, Handheld.vibrateCount);
		Play.Click("musicButton");
		Play.Click("sfxButton");
		Assert.False(Play.Game.enableHaptics || Play.Game.enableMusic || Play.Game.enableSFX);
		// A disabled channel sits at -80 dB, the mixer's silent level.
		Assert.Equal((-80f, -80f), (Mix("musicVolume"), Mix("fxVolume")));
		Assert.Equal("OFF OFF OFF", string.Join(" ", Play.Text("hapticsButtonText"), Play.Text("musicButtonText"), Play.Text("sfxButtonText")));
		// A sum of 0 means all three prefs were stored as off.
		Assert.Equal(0, PlayerPrefs.GetInt("haptics") + PlayerPrefs.GetInt("music") + PlayerPrefs.GetInt("sfx"));
		Play.Click("CreditsButton");
		Play.Wait(1.2f);
		Assert.True(Play.Shows("THANKS FOR PLAYING"));
		// While credits are open, the settings switches cannot be pressed.
		Assert.False(Play.CanPress("musicButton"));
		Play.Click("CreditsBackButton");
		Play.Wait(1.2f);
		Assert.False(Play.Shows("THANKS FOR PLAYING"));
		Play.Click("settingsBack");
		Play.Wait(1);
		Assert.True(Play.CanPress("playButton"));
		Assert.False(Play.CanPress("musicButton"));

		// After the restart, all three switches and the mixer levels come back off from the stored
		// prefs.
		Play.Restart();
		Assert.False(Play.Game.enableHaptics || Play.Game.enableMusic || Play.Game.enableSFX);
		Assert.Equal((-80f, -80f), (Mix("musicVolume"), Mix("fxVolume")));
		Settings();
		Assert.Equal("OFF", Play.Text("musicButtonText"));
		Play.Click("musicButton");
		// Turning music back on restores its level to 0 dB.
		Assert.Equal(0f, Mix("musicVolume"));
		Play.NoErrors();
	}

	// Job 20
	[Fact]
	public void Job20_HelpPlaysTheTutorialAgain()
	{
		Play.Fresh();
		Settings();
		Play.Click("HelpButton");
		// Help restarts the tutorial at the spawn step. After 8 time units it has moved on to the
		// welcome dialog with a single penguin.
		Assert.True(Play.Game.isFTE);
		Assert.Equal(GameManager.FTEState.SpawnPenguin, Play.Game.currentFTEState);
		Play.Wait(8);
		Assert.Equal(GameManager.FTEState.Dialog, Play.Game.currentFTEState);
		Assert.True(Play.Shows("WELCOME TO WOBBLE CITY!"));
		Assert.Single(Play.Penguins());
		Assert.False(Play.CanPress("playButton"));
		Play.NoErrors();
	}

	// Job 21
	[Fact]
	public void Job21_SecretMessageAfter29Taps()
	{
		Play.Fresh();
		Settings();
		Play.Click("CreditsButton");
		Play.Wait(1.2f);
		// Twenty-eight clicks must not reveal the message; the twenty-ninth must.
		for (int i = 0; i < 28; i++)
			Play.Click("SecretButton");
		Assert.False(Play.Shows("I LOVE YOU HONEY!"));
		Play.Click("SecretButton");
		Assert.True(Play.Shows("I LOVE YOU HONEY!"));
		Play.NoErrors();
	}

	// Job 23
	[Fact]
	public void Job23_WalletBestScoreSuitsTutorialAndSettingsSurviveRestart()
	{
		Play.Fresh();
		Settings();
		Play.Click("sfxButton");
		Play.Click("settingsBack");
		Play.Wait(1);
		Play.Click("playButton");
		// Unlike UntilOver, this Play.Until result is not asserted; only best > 0 is checked.
		Play.Until(() => Play.Game.currentState == GameManager.State.Over, 60);
		int best = Play.Game.score;
		Assert.True(best > 0);
		Play.Click("CoinsButton");
		int wallet = Play.Game.coinCountMain;
		// Tux is unlocked before the restart so that its ownership and wear can be checked
		// afterwards.
		PenguinSuit.Instance.UnlockType(PenguinSuit.Type.Tux);

		Play.Restart();
		Assert.Equal(wallet.ToString(), Play.Text("coinMenuDisplay"));
		Assert.Equal(best.ToString(), Play.Text("scoreMenuDisplay"));
		Assert.True(Play.CanPress("playButton"));
		Assert.True(PenguinSuit.Instance.IsUnlocked(PenguinSuit.Type.Tux));
		Assert.NotEmpty(Play.Penguins());
		// After the restart, every preview penguin wears Tux.
		Assert.All(Play.Penguins(), p => Assert.Equal("Tux", p.currentSuit.name));
		Settings();
		Assert.Equal("OFF", Play.Text("sfxButtonText"));
		Assert.Equal(-80f, Mix("fxVolume"));
		Play.NoErrors();
	}

	// Job 24
	[Fact]
	public void Job24_DebugCoinsTutorialToggleDifficultyReadoutAndWipe()
	{
		Play.Fresh();
		Play.Click("CoinsButton");
		Play.Wait(0.1f);
		// The debug coins button sets the wallet to 1000.
		Assert.Equal("1000", Play.Text("coinMenuDisplay"));
		// The fte button toggles the tutorial flag in GameManager and in ObscuredPrefs "fte"
		// together.
		Play.Click("fte");
		Assert.True(Play.Game.isFTE);
		Assert.Equal(1, ObscuredPrefs.GetInt("fte"));
		Assert.True(GameUI.Instance.CheckFTE());
		Play.Click("fte");
		Assert.False(Play.Game.isFTE);
		Assert.Equal(0, ObscuredPrefs.GetInt("fte"));
		Play.Click("playButton");
		// The second playButton click skips the power-up offer.
		Play.Click("playButton");
		Play.Wait(9);
		Assert.Equal("2", Play.Text("gameDiff"));
		// The debug readouts mirror the current difficulty and the spawn interval.
		Assert.Equal(Play.Game.currentDifficulty.ToString(), Play.Text("gameTimer"));
		Assert.Equal(DifficultyManager.Instance.GetSpawnDifficulty().ToString(), Play.Text("spawnNormalInterval"));
		// ResetButton wipes saved data, so after the restart the wallet is 0 and the game counts
		// as first-time.
		Play.Click("ResetButton");
		Play.Restart();
		Assert.Equal("0", Play.Text("coinMenuDisplay"));
		Assert.True(Play.Game.firstTimePlaying);
		Play.NoErrors();
	}

	// Job 26
	[Fact]
	public void Job26_MenuTrackThenGameTrackWithFade_NextTrackWhenOneEnds_MixerLevels()
	{
		Play.Fresh();
		var ap = Play.Game.audioPlayer;
		var menu = ap.currentMusicSource;
		// The menu starts on one of the menuMusic sources.
		Assert.Contains(menu, ap.menuMusic);
		Assert.True(menu.isPlaying);
		// By 58.5 time units one track has ended and the next has started, so the current playback
		// time is under 2.
		Play.Wait(58.5f);
		Assert.True(ap.currentMusicSource.isPlaying);
		Assert.True(ap.currentMusicSource.time < 2);
		menu = ap.currentMusicSource;
		Play.Click("playButton");
		Play.Wait(0.8f);
		Assert.Contains(ap.currentMusicSource, ap.gameMusic);
		Assert.True(ap.currentMusicSource.isPlaying);
		// 0.8 after play is pressed, the game track is on and the menu track is mid-fade, with
		// volume strictly between 0 and 1.
		Assert.InRange(menu.volume, 0.01f, 0.99f);
		Play.Wait(1);
		// One second later the menu track has stopped.
		Assert.False(menu.isPlaying);
		var mix = ap.GetComponent<MixVolume>();
		mix.SetMusicLevel(-20);
		mix.SetSFXLevel(-30);
		Assert.Equal((-20f, -30f), (Mix("musicVolume"), Mix("fxVolume")));
		Play.NoErrors();
	}
}
