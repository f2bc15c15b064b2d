/*
 * Plays menu flows and whole rounds through Play, then checks the game's rules: loading bar
 * timing, menu display and walking preview penguins, lane spawning and difficulty, taps, swipes
 * and close calls, coins, the crash and end panels, lane linking, special waves and combo scoring.
 * Shared helpers open a round, spawn or pick penguins by lane, swipe them forward and record which
 * penguins arrived on each frame. Every test starts from Play.Fresh, which wipes the save and
 * reseeds Random with 7, so each outcome depends on that fixed seed and on the frame-by-frame
 * engine run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Lane = SpawnManager.TrackType;

public class RoundTests
{
	static GameManager Game => Play.Game;

	// Runs frames; per frame, the penguins that came on that frame.
	static List<Penguin[]> Arrivals(float seconds, Action each = null)
	{
		var res = new List<Penguin[]>();
		var prev = Play.Penguins();
		// Stops early once the game is over, so two seconds give at most 120 entries and possibly
		// fewer.
		for (int i = 0; i < seconds * 60 && Game.currentState != GameManager.State.Over; i++)
		{
			Engine.RunFrame();
			var now = Play.Penguins();
			// A penguin counts as arriving on the first frame it is active after a frame it was
			// not, so a pooled penguin that comes back counts again.
			res.Add(now.Except(prev).ToArray());
			prev = now;
			// The callback runs after each frame is recorded, so callers can sample state every
			// frame.
			each?.Invoke();
		}
		return res;
	}

	/// <summary>
	/// Takes the first active penguin on the lane, and First throws if none is on it.
	/// </summary>
	static Penguin On(Lane lane) => Play.Penguins().First(p => p.trackType == lane);

	static void Boost(Penguin p)
	{
		var at = p.transform.position;
		// Swipes from the penguin's screen point to a point three units ahead along its facing,
		// which the tests rely on as a boost.
		Play.Swipe(Play.OnScreen(at), Play.OnScreen(at + p.transform.forward * 3));
	}

	/// <summary>
	/// Opens the game scene on a fresh save, presses Play and checks half a second later that the
	/// state is Play.
	/// </summary>
	static void StartRound()
	{
		Play.Fresh();
		Play.Click("playButton");
		Play.Wait(0.5f);
		Assert.Equal(GameManager.State.Play, Game.currentState);
	}

	// Job 1
	[Fact]
	public void Job01_LoadingBarFillsOverTwoSeconds_ThenGameSceneOpens()
	{
		Play.Fresh();
		SceneManager.LoadScene("Loading");
		var bar = Play.Find("loadingSlider").GetComponent<Slider>();
		Play.Wait(1);
		// The bar must be about half full one second after the Loading scene opens.
		Assert.InRange(bar.value, 0.45f, 0.55f);
		float last = 0;
		int frames = 60;
		// frames starts at 60 because one second already ran, and counting goes on until the scene
		// changes, capped at 240.
		for (; SceneManager.GetActiveScene().name == "Loading" && frames < 240; frames++)
		{
			// last keeps the bar value of the final frame before the switch, which must be about
			// 1.
			last = bar.value;
			Engine.RunFrame();
		}
		Assert.InRange(last, 0.98f, 1.01f);
		// The switch must come about two seconds (119 to 125 frames at 60 per second) after
		// loading began.
		Assert.InRange(frames, 119, 125);
		Assert.True(GameManager.instance != null);
		Play.Wait(2);
		Assert.True(Play.CanPress("playButton"));
		Play.NoErrors();
	}

	// Job 2
	[Fact]
	public void Job02_MenuShowsWalletAndBest_PreviewPenguinsWalk_MenuMusicPlays()
	{
		Play.Fresh();
		// Wallet and best score are written after the wipe, and the restart makes the menu read
		// them at start.
		ObscuredPrefs.SetInt("coin", 120);
		ObscuredPrefs.SetInt("score", 45);
		Play.Restart();
		Assert.True(Play.Shows("coinMenuDisplay: 120") && Play.Shows("scoreMenuDisplay: 45"));
		Play.Wait(4);
		var ps = Play.Penguins();
		Assert.True(ps.Length >= 3);
		var at = ps.Select(p => p.transform.position).ToArray();
		Play.Wait(0.5f);
		// Each preview penguin must move more than 0.3 units along its facing in half a second.
		for (int i = 0; i < ps.Length; i++)
			Assert.True(Vector3.Dot(ps[i].transform.position - at[i], ps[i].transform.forward) > 0.3f, ps[i].name);
		var audio = AudioPlayer.Instance;
		// The current music source must be playing and be one of the menu tracks.
		Assert.True(audio.currentMusicSource.isPlaying && audio.menuMusic.Contains(audio.currentMusicSource));
		// With this seed two preview penguins meet at the crossing within seconds: that ends nothing.
		UnityEngine.Random.InitState(20);
		Play.Wait(20);
		Assert.Equal(GameManager.State.Menu, Game.currentState);
		// No end-panel button may be pressable, since the preview meeting ended no game.
		Assert.False(Play.CanPress("closeButton") || Play.CanPress("replayButton"));
		// Back from settings, penguins walk behind the menu again.
		Play.Click("settingsButton");
		Play.Wait(1);
		// The settings screen leaves no penguins on the field.
		Assert.Empty(Play.Penguins());
		Play.Click("settingsBack");
		Play.Wait(4);
		Assert.Equal(SpawnManager.State.PreviewSpawning, SpawnManager.Instance.currentState);
		Assert.NotEmpty(Play.Penguins());
		Play.NoErrors();
	}

	// Job 4
	[Fact]
	public void Job04_RoundSpawnsOnAllLanes_FasterWithDifficulty_SpecialWave_BackPenguinSlows()
	{
		StartRound();
		var dm = DifficultyManager.Instance;
		// The spawn factor at round start must be higher than the one three levels later, so
		// spawning speeds up.
		float spawnFactor = dm.GetSpawnDifficulty();
		bool slowed = false;
		// slowed is set once any frame shows a slowed penguin whose front runner is on its own
		// lane while it moves below its own Speed.
		var came = Arrivals(40, () => slowed |= Play.Penguins().Any(p => p.isSlowed && p.frontRunner != null
			&& p.frontRunner.trackType == p.trackType && p.rb.velocity.magnitude < p.Speed));
		// All four lanes must get an arrival within 40 seconds or before game over.
		Assert.Equal(4, came.SelectMany(a => a).Select(p => p.trackType).Distinct().Count());
		Assert.True(dm.difficultyLevel >= 3 && dm.GetSpawnDifficulty() < spawnFactor);
		// At least one frame must bring two or more penguins at once.
		Assert.Contains(came, a => a.Length >= 2);
		Assert.True(slowed);
		Play.NoErrors();
	}

	// Job 5
	[Fact]
	public void Job05_TapStopsPenguin_SwipeBoosts_ExitsScore_BoostedBuildCombo()
	{
		StartRound();
		var a = On(Lane.XR);
		Play.Tap(Play.OnScreen(a.transform.position));
		var at = a.transform.position;
		Play.Wait(1);
		// A stopFactor of 0 holds the tapped penguin where it was for a second, and 3.5 seconds
		// after the tap it is back at 1 and has moved on along x.
		Assert.Equal((0, at), (a.stopFactor, a.transform.position));
		Play.Wait(2.5f);
		Assert.Equal(1, a.stopFactor);
		Assert.True(a.transform.position.x > at.x + 0.5f);

		var b = On(Lane.ZU);
		Boost(b);
		// The swipe lifts velocity to 10 or more while the base Speed stays under 10, so the boost
		// comes on top of normal running.
		Assert.True(b.rb.velocity.magnitude >= 10 && b.Speed < 10);
		// A penguin leaving the field is deactivated, and a boosted exit shows combo 1.
		Assert.True(Play.Until(() => !b.gameObject.activeSelf, 3));
		Assert.True(Play.Shows("comboText: X 1"));
		int shown = int.Parse(Play.Text("scoreDisplay"));
		Assert.True(shown > 0);

		Boost(a);
		// A second boosted exit raises the combo to 2, and the shown score must equal
		// GameManager.score and exceed the first one.
		Assert.True(Play.Until(() => !a.gameObject.activeSelf, 3));
		Assert.True(Play.Shows("comboText: X 2"));
		Assert.Equal(Play.Game.score.ToString(), Play.Text("scoreDisplay"));
		Assert.True(int.Parse(Play.Text("scoreDisplay")) > shown);
		Assert.Equal(GameManager.State.Play, Game.currentState);
		Play.NoErrors();
	}

	// Job 6
	[Fact]
	public void Job06_CrossingPenguinsPassClose_Plus5_BonusCoin_Icon()
	{
		StartRound();
		var a = On(Lane.XR);
		var b = On(Lane.ZU);
		// Puts the ZU and XR penguins 1.5 units apart on x at the same z, so they pass close.
		b.transform.position = new Vector3(-1, 0, 1);
		a.transform.position = new Vector3(-2.5f, 0, 1);
		var panel = IconEmotionDisplay.Instance.iconPanel;
		// A CloseCall under the icon panel marks the close call, which must come within 2 seconds
		// and add exactly 5.
		Assert.True(Play.Until(() => panel.GetComponentInChildren<CloseCall>() != null, 2));
		Assert.Equal(5, (int)Game.score);
		Play.Wait(0.3f);
		Assert.True(Play.Shows("CLOSE CALL! +5"));
		Play.Wait(1.5f);
		// After the icon's run the score shows 5, and one bonus coin is both shown and saved.
		Assert.Equal(("5", "1", 1), (Play.Text("scoreDisplay"), Play.Text("coinDisplay"), ObscuredPrefs.GetInt("coin")));
		Assert.Equal(GameManager.State.Play, Game.currentState);
		Play.NoErrors();
	}

	// Job 7
	[Fact]
	public void Job07_TappedCoinIsCollected_ExpiredCoinGoesUncounted()
	{
		StartRound();
		var spawner = CoinSpawner.Instance;
		var corners = spawner.CoinSpawn.Select(s => s.transform.position).ToArray();
		Assert.True(Play.Until(() => spawner.Coins.Count > 0, 12));
		var coin = spawner.Coins[0];
		// A coin may appear only at one of the CoinSpawn points.
		Assert.Contains(coin.transform.position, corners);
		Play.Tap(Play.OnScreen(coin.transform.position));
		Play.Wait(2);
		// Tapping the coin adds one to both the display and the saved wallet.
		Assert.Equal(("1", 1), (Play.Text("coinDisplay"), ObscuredPrefs.GetInt("coin")));

		Assert.True(Play.Until(() => spawner.Coins.Count > 0, 12));
		coin = spawner.Coins[0];
		int count = 0;
		// count follows coinCount while the coin is still active, so after it vanishes untapped
		// neither coinCount nor the saved wallet may have risen.
		Assert.True(Play.Until(() => { if (coin.activeSelf) count = Game.coinCount; return !coin.activeSelf; }, 12));
		Assert.Equal((count, count), ((int)Game.coinCount, ObscuredPrefs.GetInt("coin")));
		// The expired coin must also leave the spawner's list.
		Assert.DoesNotContain(coin, spawner.Coins);
		Play.NoErrors();
	}

	// Job 8
	[Fact]
	public void Job08_CrashSlowsTime_ContinueCountdown_EndPanelCycles_BestScoreKept()
	{
		StartRound();
		Assert.True(Play.Until(() => Game.currentState == GameManager.State.Over, 40));
		// One frame after game over the slow motion must already be at time scale 0.2.
		Engine.RunFrame();
		Assert.Equal(0.2f, Time.timeScale);
		var dead = Play.Penguins().Where(p => p.currentState == Penguin.State.Dead).ToArray();
		// The crash must involve a penguin from an X lane and one from a Z lane.
		Assert.True(dead.Any(p => p.isXTrack) && dead.Any(p => !p.isXTrack));
		int score = Game.score;
		Assert.True(score > 0);

		// The continue offer shows 2 continues, and its slider timer must fall by more than 0.3
		// over two seconds.
		Assert.True(Play.Until(() => Play.Shows("continues: 2 CONTINUE(S)"), 5));
		var timer = GameUI.Instance.continueSlideTimer;
		float left = timer.value;
		Play.Wait(2);
		Assert.True(timer.value < left - 0.3f);
		Assert.True(Play.Until(() => Play.Shows("titleOne: SCORE"), 8));
		Assert.True(Play.Shows("infoOne: " + score));
		// The end panel then cycles its two title rows every 3 seconds: score, coins collected,
		// best combo and time.
		foreach (var title in new[] { "titleTwo: COINS COLLECTED", "titleOne: BEST COMBO", "titleTwo: TIME" })
		{
			Play.Wait(3);
			Assert.True(Play.Shows(title), title);
		}
		Play.Click("homeButton");
		Play.Wait(1);
		// Back on the menu the round's score is saved and shown as best.
		Assert.Equal((score, score.ToString()), (ObscuredPrefs.GetInt("score"), Play.Text("scoreMenuDisplay")));
		Play.NoErrors();
	}

	static Penguin Spawn(Lane lane)
	{
		var before = Play.Penguins();
		SpawnManager.Instance.CreatePenguinAt(lane);
		// Single fails if the spawn call made no new penguin or more than one.
		return Play.Penguins().Except(before).Single();
	}

	// Rule: lane linking
	[Fact]
	public void Rule_LaneLinking_NewcomerFollowsLanesLast_CheckPenguinsForgetsOnlyLast()
	{
		Play.Fresh();
		var sm = SpawnManager.Instance;
		sm.SetState(SpawnManager.State.Menu);
		var a = Spawn(Lane.ZD);
		var b = Spawn(Lane.ZD);
		var x = Spawn(Lane.XL);
		// A newcomer's front runner is its lane's last penguin: b follows a, a gets b as back
		// runner, and x starts the empty XL lane.
		Assert.Equal((null, a, b, null), (a.frontRunner, b.frontRunner, a.backRunner, x.frontRunner));
		// CheckPenguins on a, which is not the lane's last, keeps b as last, so c follows b, while
		// on c, the last, the lane is forgotten and the next ZD newcomer has no front runner.
		sm.CheckPenguins(a);
		var c = Spawn(Lane.ZD);
		Assert.Same(b, c.frontRunner);
		sm.CheckPenguins(c);
		Assert.Null(Spawn(Lane.ZD).frontRunner);
		// Other lanes keep their last penguin, so a new XL penguin still follows x.
		Assert.Same(x, Spawn(Lane.XL).frontRunner);
		Play.NoErrors();
	}

	// Rule: special waves
	[Fact]
	public void Rule_SpecialWaves_FourAtOnceOnEveryLane_DoubleRowSixOnOneXAndOneZLane()
	{
		StartRound();
		var kinds = new HashSet<int>();
		for (int i = 0; i < 10 && kinds.Count < 2; i++)
		{
			// Zeroing the timer brings on a special wave, and after half a second the field is
			// cleared and two seconds of arrivals are recorded.
			DifficultyManager.Instance.specialSpawnTimer = 0;
			Play.Wait(0.5f);
			SpawnManager.Instance.RemoveAllPenguins();
			var waves = Arrivals(2).Where(a => a.Length > 0).ToList();
			var lanes = waves.SelectMany(a => a).Select(p => p.trackType).ToArray();
			// One arrival frame must hold one penguin on each lane, otherwise three frames of two
			// each put three on one X lane and three on one Z lane (XR and XL sort after ZD and
			// ZU).
			if (waves.Count == 1)
				Assert.Equal(new[] { Lane.ZD, Lane.ZU, Lane.XR, Lane.XL }, lanes.OrderBy(l => l));
			else
			{
				Assert.Equal(new[] { 2, 2, 2 }, waves.Select(a => a.Length));
				var g = lanes.GroupBy(l => l).ToArray();
				Assert.True(g.Length == 2 && g.All(l => l.Count() == 3) && g.Count(l => l.Key >= Lane.XR) == 1);
			}
			kinds.Add(lanes.Length);
			SpawnManager.Instance.RemoveAllPenguins();
		}
		// Within 10 tries both kinds must be seen, waves of 4 and of 6.
		Assert.Equal(new[] { 4, 6 }, kinds.OrderBy(k => k));
		Play.NoErrors();
	}

	// Rule: difficulty
	[Fact]
	public void Rule_Difficulty_StepsEveryInterval_WhileIncrementing_SpeedsUp_Resets()
	{
		Play.Fresh();
		var dm = DifficultyManager.Instance;
		// The running speed factor starts at 1.
		Assert.Equal(1f, dm.GetPenguinRunningSpeed());
		Play.Wait(dm.difficultyInterval + 1);
		// The menu does not raise difficulty, so after an interval and a second the level is still
		// 1.
		Assert.Equal(1, dm.difficultyLevel);
		Play.Click("playButton");
		Play.Wait(0.5f);
		var spawn = new List<float>();
		var speed = new List<float>();
		var at = new List<int>();
		for (int level = 1; level <= 3; level++)
		{
			Assert.True(Play.Until(() => dm.difficultyLevel == level, 10));
			at.Add(Engine.frameCount);
			spawn.Add(dm.GetSpawnDifficulty());
			speed.Add(dm.GetPenguinRunningSpeed());
		}
		// Records frame, spawn factor and speed as each of levels 1 to 3 is reached, and levels 2
		// and 3 must come one interval apart within 2 frames at 60 per second.
		Assert.InRange(at[2] - at[1], dm.difficultyInterval * 60 - 2, dm.difficultyInterval * 60 + 2);
		Assert.True(spawn[0] > spawn[1] && spawn[1] > spawn[2] && speed[0] < speed[1] && speed[1] < speed[2]);
		dm.ResetDifficulty();
		// Reset returns to level 1, stops incrementing and restores the level-1 spawn factor.
		Assert.Equal((1, false, spawn[0]), (dm.difficultyLevel, dm.isDiffIncrementing, dm.GetSpawnDifficulty()));
		Play.NoErrors();
	}

	// Rule: combo scoring
	[Fact]
	public void Rule_ComboScoring_ComboAddsTimesMultiplier_PlainExitResets_OnlyInPlay()
	{
		Play.Fresh();
		Game.IncrementScoreInGame(5);
		// Outside Play no score is added.
		Assert.Equal(0, (int)Game.score);
		Play.Click("playButton");
		Play.Wait(0.5f);
		Game.scoreMul = 2;
		int s = Game.score;
		// Runs an action and returns the score change and the combo after it.
		int[] Step(Action act) { act(); int d = Game.score - s; s = Game.score; return new[] { d, (int)Game.combo }; }
		// With scoreMul 2, a plain add of 1 gives 2 at combo 0 but nothing once combo is 1,
		// UpdateCombo(true) adds the new combo times 2 (2, then 4), passing false adds 5 × 2 = 10
		// whatever the combo, and UpdateCombo(false) zeroes the combo without changing score.
		Assert.Equal(new[] { 2, 0 }, Step(() => Game.IncrementScoreInGame(1)));
		Assert.Equal(new[] { 2, 1 }, Step(() => Game.UpdateCombo(true)));
		Assert.Equal(new[] { 0, 1 }, Step(() => Game.IncrementScoreInGame(1)));
		Assert.Equal(new[] { 4, 2 }, Step(() => Game.UpdateCombo(true)));
		Assert.Equal(new[] { 10, 2 }, Step(() => Game.IncrementScoreInGame(5, false)));
		Assert.Equal("X 2", Play.Text("comboText"));
		Assert.Equal(new[] { 0, 0 }, Step(() => Game.UpdateCombo(false)));
		Assert.Equal(new[] { 2, 0 }, Step(() => Game.IncrementScoreInGame(1)));
		// bestCombo keeps the peak of 2 after the reset, and the display matches the running
		// total.
		Assert.Equal((2, s.ToString()), ((int)Game.bestCombo, Play.Text("scoreDisplay")));
		Play.NoErrors();
	}
}
