/*
 * Drives whole game sessions through the Play harness: the first-run tutorial, ad continues, coin
 * doubling on the end panel, the hourly free-coins timer, replay and home, pause, and power-up
 * offers. Each test starts from Play.Fresh and advances the game with clicks, taps, swipes and
 * simulated waits. It then checks GameManager state, on-screen text and stored prefs, and finishes
 * with Play.NoErrors. UntilOver, ToEndPanel and SwipePenguin hold sequences that several tests
 * share. G reads Play.Game on every access rather than caching it.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;
using PU = PowerUpManager.PowerUp;

public class SessionTests
{
	/// <summary>
	/// Screen point tapped to leave the title screen and to advance tutorial dialogs.
	/// </summary>
	static readonly Vector2 top = new Vector2(540, 300);
	static GameManager G => Play.Game;

	/// <summary>
	/// Fails the test unless the round reaches Over within 60 time units. It then waits 4 more
	/// before the caller touches the end-of-round UI.
	/// </summary>
	static void UntilOver()
	{
		Assert.True(Play.Until(() => G.currentState == GameManager.State.Over, 60));
		Play.Wait(4);
	}

	/// <summary>
	/// Plays one round to its end and closes the first Over panel with closeButton. This leaves the
	/// caller on the panel that offers replay, watch and home.
	/// </summary>
	static void ToEndPanel()
	{
		Play.Click("playButton");
		UntilOver();
		Play.Click("closeButton");
		Play.Wait(2);
	}

	/// <summary>
	/// Single() throws unless exactly one penguin exists. The penguin's world position is mapped to
	/// screen space and swiped 300 px to the right.
	/// </summary>
	static void SwipePenguin()
	{
		var at = Play.OnScreen(Play.Penguins().Single().transform.position);
		Play.Swipe(at, at + new Vector2(300, 0));
	}

	// Job 3
	[Fact]
	public void Job03_TutorialTitleDialogsTapSwipeThenRoundAndNeverAgain()
	{
		// tutorialDone false makes the session open on the title with the tutorial pending, so the
		// play button must not be available yet.
		Play.Fresh(tutorialDone: false);
		Assert.True(Play.Shows("WOBBLE CITY") && !Play.CanPress("playButton"));
		Play.Wait(3);
		Play.Tap(top);
		Play.Wait(6);
		Assert.Equal("WELCOME TO WOBBLE CITY!", Play.Text("fteText"));
		// Four taps step through the welcome dialogs up to the tap instruction.
		for (int i = 0; i < 4; i++) Play.Tap(top);
		Assert.Equal("TAP THE WOBBLER", Play.Text("fteText"));
		var p = Play.Penguins().Single();
		Play.Tap(Play.OnScreen(p.transform.position));
		// Tapping the penguin must set the animator's Fall flag before the tutorial moves on to
		// the slide step.
		Assert.True(p.animator.GetBool("Fall"));
		Play.Wait(1);
		Assert.Equal(GameManager.FTEState.WaitForSlide, G.currentFTEState);
		Assert.StartsWith("THE WOBBLER STOPPED", Play.Text("fteText"));
		SwipePenguin();
		Assert.Equal("WHEW! THE WOBBLER MADE IT THROUGH SAFETLY.", Play.Text("fteText"));
		Play.Wait(4);
		Assert.Equal(GameManager.FTEState.WaitForSlide2, G.currentFTEState);
		Assert.StartsWith("HOWEVER", Play.Text("fteText"));
		SwipePenguin();
		Play.Wait(1);
		// Three taps page through the closing dialogs.
		for (int i = 0; i < 3; i++) Play.Tap(top);
		Assert.StartsWith("THAT'S ALL YOU NEED TO KNOW", Play.Text("fteText"));
		Play.Wait(6);
		// Once the tutorial ends, a real round runs with spawning active.
		Assert.Equal((GameManager.State.Play, SpawnManager.State.Spawning), (G.currentState, SpawnManager.Instance.currentState));
		Assert.True(Play.CanPress("PauseButton"));
		// GetInt defaults to 1 here, so reading 0 proves that "ftp" was actually written.
		Assert.Equal(0, PlayerPrefs.GetInt("ftp", 1));
		// After a restart the tutorial must not repeat: the menu is playable and the FTE state
		// stays End.
		Play.Restart();
		Assert.True(Play.CanPress("playButton"));
		Assert.Equal(GameManager.FTEState.End, G.currentFTEState);
		Play.NoErrors();
	}

	// Job 9
	[Fact]
	public void Job09_AdContinueKeepsScoreTwiceThenEndPanel()
	{
		Play.Fresh();
		Play.Click("playButton");
		// left runs 2 then 1. Each Over must offer that many continues, and continuing keeps the
		// score, lowers currentReplay to left-1 and restores timeScale to 1.
		for (int left = 2; left > 0; left--)
		{
			UntilOver();
			Assert.True(Play.Shows(left + " CONTINUE(S)"));
			int score = G.score;
			Play.Click("videoButton");
			Play.Click("ContinueButton");
			Play.Wait(1);
			Assert.Equal((GameManager.State.Play, score, left - 1, 1f), (G.currentState, (int)G.score, G.currentReplay, Time.timeScale));
			Assert.Equal(score.ToString(), Play.Text("scoreDisplay"));
			Assert.True(Play.CanPress("PauseButton"));
		}
		// The third Over has no continues left, so only replay is offered.
		UntilOver();
		Assert.False(Play.CanPress("videoButton"));
		Assert.True(Play.CanPress("replayButton"));
		Play.NoErrors();
	}

	// Job 10
	[Fact]
	public void Job10_WatchOnEndPanelDoublesRunCoinsOnce()
	{
		Play.Fresh();
		ToEndPanel();
		int run = G.coinCount, wallet = G.coinCountMain;
		// A zero run would make the doubling check meaningless.
		Assert.True(run > 0);
		Play.Click("watchButton");
		// Both the in-memory wallet and the stored "coin" gain twice the run's coins. For example,
		// wallet 30 with run 12 gives 54.
		Assert.Equal(wallet + 2 * run, (int)G.coinCountMain);
		Assert.Equal(wallet + 2 * run, ObscuredPrefs.GetInt("coin"));
		Assert.True(Play.Shows("+" + 2 * run));
		Play.Wait(3);
		Assert.True(Play.CanPress("replayButton"));
		// The watch button disappears after use, so the bonus can be taken only once.
		Assert.False(Play.CanPress("watchButton"));
		Play.NoErrors();
	}

	// Job 11
	[Fact]
	public void Job11_FreeCoinsAdGivesFiftyThenHourlyCountdown()
	{
		Play.Fresh();
		Assert.True(Play.CanPress("adButton") && Play.Shows("READY!"));
		Play.Click("adButton");
		// The ad credits 50 coins both in memory and in ObscuredPrefs.
		Assert.Equal((50, 50), ((int)G.coinCountMain, ObscuredPrefs.GetInt("coin")));
		Assert.True(Play.Shows("+50"));
		Play.Wait(3);
		Assert.Equal("50", Play.Text("coinMenuDisplay"));
		// The countdown restarts just under an hour, at 59:xx.
		Assert.Matches(@"^59:\d\d$", Play.Text("timeTillNextCoins"));
		Assert.False(Play.CanPress("adButton") || Play.Shows("READY!"));
		// Moving the stored "time" back 3000 seconds leaves 600 seconds minus the elapsed ones, so
		// the timer reads 09:59 or 09:58.
		ObscuredPrefs.SetInt("time", ObscuredPrefs.GetInt("time") - 3000);
		Play.Restart();
		Assert.Matches(@"^09:5[89]$", Play.Text("timeTillNextCoins"));
		// A further 700 seconds back passes the hour, so the ad becomes available again.
		ObscuredPrefs.SetInt("time", ObscuredPrefs.GetInt("time") - 700);
		Play.Restart();
		Assert.True(Play.CanPress("adButton") && Play.Shows("READY!"));
		Play.NoErrors();
	}

	// Job 12
	[Fact]
	public void Job12_EndPanelReplayStartsNewRoundHomeReturnsToMenu()
	{
		Play.Fresh();
		ToEndPanel();
		Play.Click("replayButton");
		Play.Wait(2);
		// Replay starts from score 0, both in GameManager and on the display.
		Assert.Equal((GameManager.State.Play, 0, "0"), (G.currentState, (int)G.score, Play.Text("scoreDisplay")));
		Assert.True(Play.CanPress("PauseButton") && !Play.CanPress("replayButton"));
		UntilOver();
		Play.Click("closeButton");
		Play.Wait(2);
		Play.Click("homeButton");
		// Home clears the penguins at once. After the wait, the menu preview spawns new ones.
		Assert.Empty(Play.Penguins());
		Play.Wait(3);
		Assert.Equal((GameManager.State.Menu, SpawnManager.State.PreviewSpawning), (G.currentState, SpawnManager.Instance.currentState));
		Assert.True(Play.CanPress("playButton") && Play.CanPress("gatchaButton") && !Play.CanPress("homeButton"));
		Assert.NotEmpty(Play.Penguins());
		Play.NoErrors();
	}

	// Job 13
	[Fact]
	public void Job13_PauseResumeAndQuitToMenu()
	{
		Play.Fresh();
		Play.Click("playButton");
		Play.Wait(4);
		Play.Click("PauseButton");
		// Pausing sets timeScale to 0, so the penguin checked below must not move during the wait.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.CanPress("playTransform") && Play.CanPress("homeTransform"));
		var p = Play.Penguins()[0].transform;
		var at = p.position;
		Play.Wait(1);
		Assert.Equal(at, p.position);
		Play.Click("playTransform");
		Play.Wait(0.5f);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(at, p.position);
		Assert.False(Play.CanPress("playTransform"));
		Play.Click("PauseButton");
		Play.Click("homeTransform");
		// Quitting from pause puts timeScale back to 1 and removes all penguins.
		Assert.Equal((GameManager.State.Menu, 1f), (G.currentState, Time.timeScale));
		Assert.Empty(Play.Penguins());
		Play.Wait(1);
		Assert.True(Play.CanPress("playButton") && !Play.CanPress("PauseButton"));
		Play.NoErrors();
	}

	// Job 14
	[Fact]
	public void Job14_PowerPlayOfferedSkipKeepsCoinsTakingSpendsAndDoubles()
	{
		Play.Fresh(coins: 150);
		Play.Click("playButton");
		Play.Wait(1);
		// The first playButton click opens the power-up offer. Clicking playButton again skips it,
		// which leaves the wallet and both multipliers untouched.
		Assert.True(Play.CanPress("playPowerButton"));
		Play.Click("playButton");
		Play.Wait(1);
		Assert.Equal((GameManager.State.Play, 150, 1, 1), (G.currentState, (int)G.coinCountMain, (int)G.coinMul, (int)G.scoreMul));
		Play.Click("PauseButton");
		Play.Click("homeTransform");
		Play.Wait(2);
		Play.Click("playButton");
		Play.Wait(1);
		// The offered power-up's enum value doubles as its price. 50 means double coins; any other
		// price means double score.
		int cost = (int)G.currentPowerUp;
		Assert.Equal(cost.ToString(), Play.Text("powerUpCost"));
		Assert.True(Play.Shows(cost == 50 ? "X2 COINS" : "X2 SCORE"));
		Play.Click("playPowerButton");
		Play.Wait(1);
		// For example, a price of 100 leaves 50 coins with scoreMul 2 and coinMul 1.
		Assert.Equal((GameManager.State.Play, 150 - cost), (G.currentState, (int)G.coinCountMain));
		Assert.Equal(cost == 50 ? (2, 1) : (1, 2), ((int)G.coinMul, (int)G.scoreMul));
		Play.NoErrors();
	}

	[Fact]
	public void PowerUpAffordability_ByWalletAndNoDoubleWithoutCoins()
	{
		Play.Fresh();
		// Sets the wallet and then asks the manager which power-up it can afford.
		PU Pick(int coins) { G.coinCountMain = coins; return PowerUpManager.Instance.GetAnAffordablePowerUp(); }
		// Below 50 coins nothing is offered. From 50 to 99 only DoubleCoins is offered.
		Assert.Equal(PU.None, Pick(49));
		foreach (int c in new[] { 50, 99 }) Assert.Equal(PU.DoubleCoins, Pick(c));
		// At 100 coins, 40 draws must produce both kinds. Sorting by enum value puts DoubleCoins
		// first.
		Assert.Equal(new[] { PU.DoubleCoins, PU.DoubleScore }, Enumerable.Range(0, 40).Select(_ => Pick(100)).Distinct().OrderBy(x => x));
		G.coinCountMain = 99;
		// Buying DoubleScore with only 99 coins must change neither the multiplier nor the wallet.
		PowerUpManager.Instance.BuyPowerUp(PU.DoubleScore);
		Assert.Equal((1, 99), ((int)G.scoreMul, (int)G.coinCountMain));
		Play.NoErrors();
	}

	[Fact]
	public void ContinueAd_NothingWithNoReplaysLeftElseSpendsOne()
	{
		Play.Fresh();
		Play.Click("playButton");
		Play.Wait(2);
		// With no replays left, the call does nothing: the count stays 0, time keeps running and
		// no continue button appears.
		G.currentReplay = 0;
		AdManager.Instance.OnContinueShowAd();
		Assert.Equal((0, 1f), (G.currentReplay, Time.timeScale));
		Assert.False(Play.CanPress("ContinueButton"));
		// With one replay left, the call spends it and offers the continue button.
		G.currentReplay = 1;
		AdManager.Instance.OnContinueShowAd();
		Assert.Equal(0, G.currentReplay);
		Assert.True(Play.CanPress("ContinueButton"));
		Play.NoErrors();
	}

	[Fact]
	public void HourlyAdTimer_CountdownAsMinutesSecondsReadyAtZero()
	{
		Play.Fresh();
		var m = GameUI.Instance.menuPanel;
		// 65.5 seconds displays as 01:05; the fraction is dropped.
		m.DisplayCoinsCollection(65.5f);
		Assert.Equal("01:05", Play.Text("timeTillNextCoins"));
		Assert.False(Play.CanPress("adButton") || Play.Shows("READY!"));
		// Zero seconds marks the ad as ready.
		m.DisplayCoinsCollection(0);
		Assert.True(Play.CanPress("adButton") && Play.Shows("READY!"));
		Play.NoErrors();
	}
}
