using System;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

/// <summary>
/// Main class that controls the game
/// </summary>
public class GameManager : MonoBehaviour
{
	public enum MenuState
	{
		Main,
		Character,
		Gatcha,
		Game
	};

	public enum State
	{
		Menu,
		CountDown,
		Play,
		Over
	};

	public enum FTEState
	{
		SpawnPenguin,
		Dialog,
		WaitForTap,
		WaitForSlide,
		Sliding,
		SpawnPenguin2,
		WaitForSlide2,
		Sliding2,
		NoCrash,
		End,
	}

	//direction
	public Vector2 ZD_Dir;
	public Vector2 ZU_Dir;
	public Vector2 XR_Dir;
	public Vector2 XL_Dir;

	/// <summary>
	/// Assigned in Awake; until then the Instance getter resolves it on demand.
	/// </summary>
	public static GameManager instance = null;
	ObscuredString gameId = "YOUR_GAME_ID";

	/// <summary>
	/// Seconds of play per difficulty step. Update computes floor(timer / interval) + 1, so 12
	/// seconds with an interval of 5 gives floor(2.4) + 1 = 3.
	/// </summary>
	public float GameDiffInterval = 5f;
	public int currentDifficulty = 1;
	public float currentSpawnDiff = 1f;
	public float currentGameTimer = 0;

	public ObscuredBool watchedForDouble = false;

	public ObscuredInt combo = 0;
	public ObscuredInt bestCombo = 0;

	/// <summary>
	/// coinCountMain and scoreMain are the persisted wallet and best score, stored under the "coin"
	/// and "score" keys. coinCount and score only track the current run and are cleared by
	/// ResetGame.
	/// </summary>
	public ObscuredInt coinCountMain = 0;
	public ObscuredInt scoreMain = 0;

	public ObscuredInt coinCount = 0;
	public ObscuredInt score = 0;
	/// <summary>
	/// Whole seconds elapsed since epochStart, recomputed every frame in Update.
	/// </summary>
	private int ranTime;

	private DateTime epochStart;

	public ObscuredInt basicChestCost = 100;
	public ObscuredInt iceChestCost = 200;
	public ObscuredInt goldChestCost = 400;

	/////////////////////////////////////////
	public int maxReplays = 2;
	public int currentReplay = 2;
	/// <summary>
	/// Seconds that must pass after lastCollectTime before Update tells the menu that coins can be
	/// collected.
	/// </summary>
	public ObscuredFloat timeTillNextCoins = 3599; //1 hour
	ObscuredInt lastCollectTime = 0;

	public PowerUpManager.PowerUp currentPowerUp = PowerUpManager.PowerUp.None;

	/// <summary>
	/// Multipliers applied to coin pickups and score gains. ResetPowerups puts them back to 1
	/// whenever the menu state is entered.
	/// </summary>
	public ObscuredInt coinMul = 1;
	public ObscuredInt scoreMul = 1;

	public bool enableHaptics = true;
	public bool enableMusic = true;
	public bool enableSFX = true;

	public bool firstTimePlaying = true;

	//FTE
	public bool isFTE;
	public FTEState currentFTEState = FTEState.End;
	public GameObject gameSnowEffect;
	public GameObject menuSnowEffect;
	public GameObject flyToTarget;
	public bool ftpAllowInput = false; //Check to allow input with fte

	public AudioPlayer audioPlayer;

	/// <summary>
	/// Set when the game is over. Update then runs the game at 0.2 time scale until timeSlowedFor
	/// exceeds the interval. Because Time.deltaTime is scaled, 0.5 scaled seconds lasts about 2.5
	/// real seconds.
	/// </summary>
	bool isSlowDown = false;
	float timeSlowedFor = 0;
	float timeSlowedForInterval = .5f;

	public bool gameIsPaused = false;
	public bool allowPause = true;

	public MenuState currentMenuState;
	public State currentState;

	#region singleton
	/// <summary>
	/// If no instance is assigned yet, looks up a scene object named "GameManager" and takes its
	/// component. If no such object exists, creates one and adds the component.
	/// </summary>
	public static GameManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject a = GameObject.Find("GameManager");
				if (a == null)
				{
					a = new GameObject("GameManager");
					instance = a.AddComponent<GameManager>();
				}
				else
				{
					instance = a.GetComponent<GameManager>();
				}
			}
			return instance;
		}
	}

	#endregion singleton

	/// <summary>
	/// Any tier not matched by the cases falls through to the fixed value below.
	/// </summary>
	public int GetChestCost(GatchaOpening.Tier tier)
	{
		switch (tier)
		{
			case GatchaOpening.Tier.Basic:
				return basicChestCost;
			case GatchaOpening.Tier.Ice:
				return iceChestCost;
			case GatchaOpening.Tier.Gold:
				return goldChestCost;
		}
		return 12345;
	}

	public void ToggleEffect(bool isGame) {
		if (isGame) {
			gameSnowEffect.SetActive(true);
			menuSnowEffect.SetActive(false);
		} else {
			menuSnowEffect.SetActive(true);
			gameSnowEffect.SetActive(false);
		}
	}

	public void ResetPowerups()
	{
		coinMul = 1;
		scoreMul = 1;
	}

	/// <summary>
	/// Clears per-run counters and refreshes the coin and score displays. Also restores
	/// currentReplay to maxReplays.
	/// </summary>
	public void ResetGame()
	{
		watchedForDouble = false;
		coinCount = 0;
		score = 0;
		currentGameTimer = 0;
		currentDifficulty = 1;
		currentSpawnDiff = 1;
		GameUI.Instance.OnUpdateCoinDisplay();
		GameUI.Instance.OnUpdateScoreDisplay();
		currentReplay = maxReplays;
	}

	int fteDialogCount = 0;
	int fteEndDialogCount = 0;

	/// <summary>
	/// Each call shows the next intro line. The fourth call moves to WaitForTap, which resets
	/// fteDialogCount so the sequence can run again.
	/// </summary>
	public void IncrementFTEDialog()
	{
		fteDialogCount++;
		if (fteDialogCount == 1)
		{
			GameUI.Instance.UpdateFTE("DURING RUSH HOUR, THE WOBBLERS SLIP AND SLIDE ALL OVER!");
		}
		if (fteDialogCount == 2)
		{
			GameUI.Instance.UpdateFTE("DIRECT THEM TO AVOID A CRASH!");
		}
		if (fteDialogCount == 3)
		{
			GameUI.Instance.UpdateFTE("LOOK OUT, HERE COMES A WOBBLER.");
		}
		if (fteDialogCount == 4)
		{
			SetFTEState(FTEState.WaitForTap);
		}
	}

	/// <summary>
	/// The third call shows the last line and ends the tutorial through SetFTEState(End).
	/// </summary>
	public void IncrementEndFTEDialog()
	{
		fteEndDialogCount++;
		if (fteEndDialogCount == 1)
		{
			GameUI.Instance.UpdateFTE("WOBBLERS LIKE TO HAVE FUN. YOU GAIN EXTRA POINTS IF THEY NEARLY MISS CRASHING INTO EACH OTHER.");
		}
		if (fteEndDialogCount == 2)
		{
			GameUI.Instance.UpdateFTE("IF YOU SEE COINS ALONG THE SIDEWALK, TAP THEM TO COLLECT!");
		}
		if (fteEndDialogCount == 3)
		{
			GameUI.Instance.UpdateFTE("THAT'S ALL YOU NEED TO KNOW. DON'T MAKE THE CLUMSY WOBBLERS CRASH!");
			SetFTEState(FTEState.End);
		}
	}

	public Vector3 penguinFTEPos;

	/// <summary>
	/// States without a case (SpawnPenguin, SpawnPenguin2, Sliding2, NoCrash) are only recorded
	/// here; they get no UI update.
	/// </summary>
	public void SetFTEState(FTEState s)
	{
		currentFTEState = s;
		switch (currentFTEState)
		{
			case FTEState.Dialog:
				{
					GameUI.Instance.OnAnimateInFTE();
					GameUI.Instance.UpdateFTE("WELCOME TO WOBBLE CITY!");
				}
				break;

			case FTEState.WaitForTap:
				{
					fteDialogCount = 0;
					GameUI.Instance.UpdateFTE("TAP THE WOBBLER", penguinFTEPos);
				}
				break;

			case FTEState.WaitForSlide:
				{
					GameUI.Instance.UpdateFTE("THE WOBBLER STOPPED. NOW SWIPE THE WOBBLER WHEN IT'S SAFE TO CROSS.");
					GameUI.Instance.handTapObject.gameObject.SetActive(false);
				}
				break;

			case FTEState.Sliding:
				GameUI.Instance.UpdateFTE("WHEW! THE WOBBLER MADE IT THROUGH SAFETLY.");
				break;

			case FTEState.WaitForSlide2:
				GameUI.Instance.UpdateFTE("HOWEVER, THERE'S NO NEED TO DELAY THE WOBBLER IF THE INTERSECTION IS CLEAR.");
				break;

			case FTEState.NoCrash:
				break;

			// Clearing the first-time flags before calling SetState(Play) makes that call take the
			// normal spawning branch. Because skipReset is false there, ResetGame also runs and
			// zeroes the tutorial score.
			case FTEState.End:
				fteEndDialogCount = 0;
				GameUI.Instance.OnSendOutFTE();
				FinishFirstTimePlaying();
				Instance.SetState(State.Play);

				break;
		}
	}

	public void SetCurrentPowerUp()
	{
		currentPowerUp = PowerUpManager.Instance.GetAnAffordablePowerUp();
		GameUI.Instance.UpdateDisplayOfSpending(currentPowerUp);
	}

	/// <summary>
	/// Passing skipReset as true keeps the current score, coins and timer when entering Play.
	/// </summary>
	public void SetState(State s, bool skipReset = false)
	{
		currentState = s;
		switch (currentState)
		{
			case State.Menu:
				ResetPowerups();
				SpawnManager.Instance.SetState(SpawnManager.State.PreviewSpawning);
				CoinSpawner.Instance.SetState(CoinSpawner.State.Menu);
				AudioPlayer.Instance.StartMenuMusic();
				DifficultyManager.Instance.ResetDifficulty();

				break;

			case State.Play:
				bestCombo = 0;
				allowPause = true;
				AudioPlayer.Instance.StartGameMusic();
				if (!skipReset)
					ResetGame();

				//If first time playing, always run this version
				if (isFTE || firstTimePlaying)
				{
					currentFTEState = FTEState.SpawnPenguin;
					SpawnManager.Instance.SetState(SpawnManager.State.Tutorial);
					SpawnManager.instance.TutorialSpawn();
				}
				else
				{
					DifficultyManager.Instance.isDiffIncrementing = true;
					currentFTEState = FTEState.End;
					SpawnManager.Instance.SetState(SpawnManager.State.Spawning);
					CoinSpawner.Instance.SetState(CoinSpawner.State.Spawning);
				}
				break;

			case State.Over:
				// isSlowDown starts the slow-motion sequence in Update, which calls
				// GameUI.OnGameEnd when it finishes.
				isSlowDown = true;
				combo = 0;
				SpawnManager.Instance.ResetSpecial();
				GameUI.Instance.UpdateCombo(); // update combo in game
				CoinSpawner.Instance.SetState(CoinSpawner.State.Menu);
				SaveMainScore();

				break;
		}
	}

	/// <summary>
	/// Writes to prefs only when the run beats the stored best, so lower scores never overwrite it.
	/// </summary>
	public void SaveMainScore() {
		if (scoreMain < score)
		{
			scoreMain = score;

			ObscuredPrefs.SetInt("score", scoreMain);
		}
	}

	public void ResetAdTimer()
	{
		// Stores the collection moment as seconds since epochStart. Update measures the countdown
		// from this value.
		lastCollectTime = (int)((DateTime.UtcNow - epochStart).TotalSeconds);
		ObscuredPrefs.SetInt("time", lastCollectTime);
	}

	public void IncrementCoinInGame()
	{
		// The run total and the persisted wallet both grow by coinMul. With coinMul 2, each pickup
		// adds 2 to each.
		coinCount += coinMul;
		UpdateWallet(coinMul);
	}

	public void UpdateWallet(int amount)
	{
		coinCountMain += amount;
		ObscuredPrefs.SetInt("coin", coinCountMain);
		GameUI.Instance.OnUpdateCoinDisplay();
	}

	public bool CanPurchase(int cost)
	{
		return coinCountMain >= cost;
	}

	/// <summary>
	/// Deducts by passing a negative amount to UpdateWallet, so the new balance is saved and
	/// displayed. Nothing changes when the balance is below cost.
	/// </summary>
	public bool Purchase(int cost)
	{
		if (coinCountMain >= cost)
		{
			UpdateWallet(-cost);
			return true;
		}
		return false;
	}

	public void OnSpendOnPowerup()
	{
		PowerUpManager.Instance.BuyPowerUp(currentPowerUp);
	}

	/// <summary>
	/// A hit raises combo and adds combo × scoreMul to the score. For example, the third hit in a
	/// row with scoreMul 2 adds 6. A miss resets combo to 0 without changing the score.
	/// </summary>
	public void UpdateCombo(bool c)
	{
		if (c)
		{
			combo++;
			score += combo * scoreMul;
			GameUI.Instance.OnUpdateScoreDisplay();
			if (combo > bestCombo)
			{
				bestCombo = combo;
			}
		}
		else
			combo = 0;

		GameUI.Instance.UpdateCombo();
	}

	/// <summary>
	/// Ignored outside Play. For example, i=1 while combo is 3 adds nothing, while i=5 with
	/// scoreMul 2 adds 10.
	/// </summary>
	public void IncrementScoreInGame(int i, bool update = true)
	{
		if (currentState == State.Play)
		{
			//Only increment score if not initializing combo
			if (i != 1 || combo == 0)
				score += (i * scoreMul);
			
			if (update)
				GameUI.Instance.OnUpdateScoreDisplay();
		}
	}

	/// <summary>
	/// Loads the persisted time, coins and best score before any Start runs, so later code sees
	/// saved values.
	/// </summary>
	private void Awake()
	{
		instance = this;
		currentDifficulty = 1;

		Application.targetFrameRate = 60; //cap framerate to 60

		if (Advertisement.isSupported) { Advertisement.Initialize(gameId, true); }

		//Ad timer
		epochStart = new DateTime(2018, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		lastCollectTime = ObscuredPrefs.GetInt("time");
		coinCountMain = ObscuredPrefs.GetInt("coin");
		scoreMain = ObscuredPrefs.GetInt("score");
	}

	/// <summary>
	/// SetState(Menu) runs before the "ftp" flag is read, so the menu setup happens first. A
	/// first-time player then gets the normal suit enabled.
	/// </summary>
	private void Start()
	{
		currentReplay = maxReplays;

		SetState(State.Menu);

		IsFirstTimePlaying();

		if (firstTimePlaying)
		{
			PenguinSuit.Instance.EnableType(PenguinSuit.Type.Normal);
		}

		// A default of 1 means music, sound effects and haptics are on when no preference has been
		// saved.
		enableMusic = PlayerPrefs.GetInt("music", 1) == 1 ? true : false;
		enableSFX = PlayerPrefs.GetInt("sfx", 1) == 1 ? true : false;
		audioPlayer.ToggleMusic(enableMusic);
		audioPlayer.ToggleSFX(enableSFX);
		enableHaptics = PlayerPrefs.GetInt("haptics", 1) == 1 ? true : false;
	}

	public bool IsFirstTimePlaying()
	{
		firstTimePlaying = PlayerPrefs.GetInt("ftp", 1) == 1 ? true : false;
		return firstTimePlaying;
	}

	public void FinishFirstTimePlaying()
	{
		firstTimePlaying = false;
		isFTE = false;
		PlayerPrefs.SetInt("ftp", 0);
	}

	/// <summary>
	/// Each frame, either tells the menu that coins are ready (passing -1) or passes the seconds
	/// remaining. Input mode is then set from the current state.
	/// </summary>
	private void Update()
	{
		//display countdown timer
		ranTime = (int)((DateTime.UtcNow - epochStart).TotalSeconds);
		if (ranTime - lastCollectTime > timeTillNextCoins)
		{
			GameUI.Instance.menuPanel.DisplayCoinsCollection(-1);
		}
		else
		{
			// With timeTillNextCoins 3599 and 600 seconds elapsed, diff is 2999.
			float diff = timeTillNextCoins - (ranTime - lastCollectTime);
			GameUI.Instance.menuPanel.DisplayCoinsCollection(diff);
		}

		switch (currentState)
		{
			case State.Menu:
				InputManager.Instance.SetState(InputManager.State.Menu);
				GameUI.Instance.DisplayCoinsInMain();
				GameUI.Instance.DisplayHighScoreInMain();
				break;

			case State.Play:
				InputManager.Instance.SetState(InputManager.State.Playing);
				//Update difficulty
				if (!isFTE && !firstTimePlaying)
				{
					currentGameTimer += Time.deltaTime;
					currentDifficulty = Mathf.FloorToInt(currentGameTimer / GameDiffInterval) + 1;
				}
				break;

			case State.Over:
				InputManager.Instance.SetState(InputManager.State.Menu);
				//slow down effect
				if (isSlowDown)
				{
					Time.timeScale = .2f;	
					timeSlowedFor += (Time.deltaTime);
					if (timeSlowedFor > timeSlowedForInterval)
					{
						Time.timeScale = 1;
						timeSlowedFor = 0;
						isSlowDown = false;
						GameUI.Instance.OnGameEnd();
					}
					// Scales the physics step together with timeScale so physics stays in step
					// with the slowed game. After the reset, this restores 0.02.
					Time.fixedDeltaTime = 0.02F * Time.timeScale;
				}
				break;
		}
	}
}
