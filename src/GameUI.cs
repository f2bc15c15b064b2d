/*
 * Drives the game's screens: main menu, settings, gacha, character store, pause, continue and end
 * panels, plus first-time tutorial prompts. Each screen change switches CanvasGroup interactivity
 * and raycast blocking at once and fades alpha with DOTween. It also tells GameManager,
 * SpawnManager and the camera item handle which mode the scene is in. A run goes from OnPlay to
 * OnStartGame; OnGameEnd then starts a continue countdown, which Update polls, or shows the end
 * panel, and OnMenu or OnReplay leave that panel. OnPause sets Time.timeScale to 0, and OnResume
 * and OnGameEndFromPause set it back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;
using DG.Tweening;

public class GameUI : MonoBehaviour
{

    public static GameUI instance = null;
    /// <summary>
    /// Lazy accessor: with no instance set, it looks up a scene object named "GameUI" and takes its
    /// component, or creates that object and adds a new GameUI if none exists. Awake also assigns
    /// instance, so after the scene copy wakes the lookup is skipped.
    /// </summary>
    public static GameUI Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("GameUI");
                if (go == null)
                {
                    go = new GameObject("GameUI");
                    instance = go.AddComponent<GameUI>();
                }
                else
                    instance = go.GetComponent<GameUI>();
            }
            return instance;
        }
    }

    public CanvasGroup blocker;
    public CameraItemHandle camItemHandle;

    public GameObject environment;

    public CanvasGroup menuGroup;
    public EndPanel endPanel;
    public GameHudPanel gameHudPanel;
    public CanvasGroup pauseGroup;
    public PausePanel pausePanel;
    public CanvasGroup characterGroup;
    public CanvasGroup gatchaGroup;
    public GatchaPanel gatchaPanel;
    public CanvasGroup canContinueGroup;
    public CanvasGroup watchedContinueGroup;
    public CanvasGroup popGroup;
    public SettingsPanel settingsPanel;
    public MenuPanel menuPanel;

    public ButtonToggle hapticsButton;
    public ButtonToggle musicButton;
    public ButtonToggle sfxButton;

    public TextMeshProUGUI coinDisplay;
    public TextMeshProUGUI scoreDisplay;
    public Text characterLockDisplay;
    public TextMeshProUGUI coinMenuDisplay;
    public TextMeshProUGUI scoreMenuDisplay;
    public Text playCount;

    public TextMeshProUGUI fteText;
    public TextMeshProUGUI popMessage;
    public RectTransform Title;
    public RectTransform menuButtons;
    public RectTransform fteBottom;
    public GameObject openGatchaButton;
    public GameObject pointPositionIcon;
    public Image pointerImage;
    public Slider continueSlideTimer;
    public Toggle fte;
    public GameObject targetUI;
    public GameObject scoreObject;
    public GameObject powerUpButton;
    public TextMeshProUGUI powerUpCost;
    public Transform handTapObject;
    public CanvasGroup handCanvas;
    public CanvasGroup topCanvas;
    public PopupPanel popUpPanel;
    public ContinuePanel continuePanel;
    public IAPPanel iapPanel;
    /// <summary>
    /// True only while the character store is open; UpdateIAP checks it before refreshing the
    /// purchased item.
    /// </summary>
    bool isIAP;

    public CoinDisplay coinSpawnDisplay;

    /// <summary>
    /// Set when the power-play offer is shown, so the next OnPlay call starts the game instead of
    /// showing the offer again; OnStartGame clears it.
    /// </summary>
    bool powerPlay;

    /// <summary>
    /// Remaining share of the continue countdown, running from 1 down to 0 and copied into
    /// continueSlideTimer; set back to 1 whenever the countdown ends or the continue is used.
    /// </summary>
    float currentContinueCD = 1.0f;
    /// <summary>
    /// While true, Update runs the continue countdown.
    /// </summary>
    bool isCountdown;

    /// <summary>
    /// Claims the singleton slot for this scene object and hides the tutorial hand until a tutorial
    /// step shows it.
    /// </summary>
    void Awake()
    {
        instance = this;

        handTapObject.gameObject.SetActive(false);
        handCanvas.alpha = 0.0f;
    }

    /// <summary>
    /// First-time players get the tutorial title instead of the normal main menu.
    /// </summary>
    void Start()
    {
        if (!GameManager.Instance.IsFirstTimePlaying())
        {
            menuPanel.BringInPanel();
        }
        else
        {
            menuPanel.BringInFTPTitle();
        }
    }

    /// <summary>
    /// Interactivity and raycast blocking switch immediately while alpha fades over 0.2 seconds, so
    /// the blocker starts or stops catching input before the fade ends.
    /// </summary>
    public void ToggleBlocker(bool t)
    {
        if (t)
            blocker.DOFade(1.0f, 0.2f);
        else
            blocker.DOFade(0.0f, 0.2f);

        blocker.interactable = t;
        blocker.blocksRaycasts = t;
    }

    /// <summary>
    /// Shows the tutorial hand and lets GameManager accept first-time-play input.
    /// </summary>
    public void BringInFTPHand()
    {
        handTapObject.gameObject.SetActive(true);
        handCanvas.DOFade(1.0f, 0.5f);
        GameManager.Instance.ftpAllowInput = true;
    }

    public void PlayMusic()
    {
        AudioPlayer.Instance.PlayTitleAudio();
        AudioPlayer.Instance.StartMenuMusic();
    }

    public void OnUpdateScoreDisplay()
    {
        scoreDisplay.text = GameManager.Instance.score.ToString();
    }

    public void OnUpdateCoinDisplay()
    {
        coinDisplay.text = GameManager.Instance.coinCount.ToString();
    }

    public void UpdateCombo()
    {
        gameHudPanel.UpdateCombo();
    }

    public void PumpScore()
    {
        OnUpdateScoreDisplay();
    }

    public void DisplayCoinsInMain()
    {
        coinMenuDisplay.text = GameManager.Instance.coinCountMain.ToString();
    }

    public void DisplayHighScoreInMain()
    {
        scoreMenuDisplay.text = GameManager.Instance.scoreMain.ToString();
    }

    /// <summary>
    /// The button is hidden only for None, but the cost label is written in every case as the enum
    /// member's underlying integer; a member with value 250 shows "250".
    /// </summary>
    public void UpdateDisplayOfSpending(PowerUpManager.PowerUp pu)
    {
        if (pu == PowerUpManager.PowerUp.None)
            powerUpButton.SetActive(false);
        else
            powerUpButton.SetActive(true);
        powerUpCost.text = ((int)pu).ToString();
    }

    public void OnSpent()
    {
        popUpPanel.BringInPopup("UNFORTUNATELY THE PURCHASE HAS FAILED.", "SORRY", false, 0);
    }

    public void OnFailPurchase()
    {
        popUpPanel.BringInPopup("UNFORTUNATELY THE PURCHASE HAS FAILED.", "SORRY", false, 0);
    }

    public void OnFailRestore()
    {
        popUpPanel.BringInPopup("UNFORTUNATELY RESTORATION IS NOT AVALIBLE AT THIS TIME.", "SORRY", false, 0);
    }

    /// <summary>
    /// Spends on the chosen power-up and leaves tutorial mode, then runs OnPlay again; when reached
    /// from the power-play panel, powerPlay is already set, so OnPlay goes straight to starting the
    /// game.
    /// </summary>
    public void OnSpend()
    {
        GameManager.Instance.OnSpendOnPowerup();
        GameManager.Instance.isFTE = false;
        OnPlay();
    }

    /// <summary>
    /// Two-step start. If any power-up is affordable and the offer has not been shown, it picks the
    /// current power-up, shows the power-play panel and returns. Otherwise menu input is cut off
    /// before the 0.3 second fade, so no press lands mid-fade, and OnStartGame runs when the fade
    /// completes.
    /// </summary>
    public void OnPlay()
    {
        if (PowerUpManager.Instance.GetAnAffordablePowerUp() != PowerUpManager.PowerUp.None)
        {
            if (!powerPlay)
            {
                GameManager.Instance.SetCurrentPowerUp();
                menuPanel.BringInPowerPlay();
                powerPlay = true;
                return;
            }
        }

        menuGroup.interactable = false;
        menuGroup.blocksRaycasts = false;

        PushAwayMainMenu();
        menuGroup.DOFade(0.0f, 0.3f)
           .OnComplete(OnStartGame);
    }

    /// <summary>
    /// Restores the menu from settings first, then forces tutorial mode before OnStartGame, so the
    /// HUD stays hidden. The game starts at once instead of waiting for the menu fade, which runs
    /// alongside.
    /// </summary>
    public void RunFTEFromHelp()
    {
        OnBackFromSettings();
        GameManager.Instance.isFTE = true;

        menuGroup.interactable = false;
        menuGroup.blocksRaycasts = false;

        PushAwayMainMenu();
        OnStartGame();
        menuGroup.DOFade(0.0f, 0.3f);
    }

    public void OnStartGame()
    {
        // Does nothing if the game is already in Play, so a second call cannot reset powerPlay or
        // bring the HUD in again.
        if (GameManager.Instance.currentState != GameManager.State.Play)
        {
            powerPlay = false;

            if (GameManager.Instance.firstTimePlaying)
            {
                menuPanel.CloseFTPTitle();
                handTapObject.gameObject.SetActive(false);
                handCanvas.alpha = 0.0f;
            }


            GameManager.Instance.currentMenuState = GameManager.MenuState.Game;
            GameManager.Instance.SetState(GameManager.State.Play, false);

            // In tutorial or first-time play the HUD stays hidden; FTESentOut brings it in once
            // the tutorial panel has left.
            if (!GameManager.Instance.isFTE
                && !GameManager.Instance.firstTimePlaying)
            {
                gameHudPanel.BringInPanel();
            }
        }
    }

    /// <summary>
    /// Shows a message in the simple popup group; OnOk hides it again with the same 0.5 second
    /// fade.
    /// </summary>
    public void OnPopUp(string m)
    {
        popGroup.interactable = true;
        popGroup.blocksRaycasts = true;
        popGroup.DOFade(1.0f, 0.5f);
        popMessage.text = m;
    }

    public void OnOk()
    {
        popGroup.interactable = false;
        popGroup.blocksRaycasts = false;
        popGroup.DOFade(0.0f, 0.5f);
    }

    public void GetCoinsRich()
    {
        GameManager.Instance.UpdateWallet(1000);
    }

    public void PushAwayMainMenu()
    {
        menuPanel.ClosePanel(false);

    }

    public void BringInMainMenu()
    {
        menuPanel.BringInPanel();
    }

    /// <summary>
    /// The chest opens only if GameManager says its cost is affordable. On success the camera
    /// handle gets the panel to run the opening, and the chest button and hand are hidden;
    /// OnFinishedBackToMain shows the button again when the player returns to the main menu.
    /// </summary>
    public void OnOpenGatcha()
    {
        if (GameManager.Instance.CanPurchase(gatchaPanel.chestCost))
        {
            gatchaPanel.OpenGatchaBox();
            camItemHandle.OnOpenBox(gatchaPanel);
            openGatchaButton.SetActive(false);
            handTapObject.gameObject.SetActive(false);
            handCanvas.alpha = 0.0f;
        }
        else
        {
            popUpPanel.BringInPopup("MORE COINS ARE NEEDED!", "OH NO", false, 0);
        }
    }

    public void OnAnimateInFTE()
    {

        // Slides the tutorial panel up to y = 50 over 0.5 seconds; OnSendOutFTE moves it back down
        // to -200.
        fteBottom.DOAnchorPosY(50.0f, 0.5f, false)
           .SetEase(Ease.OutCubic);
    }

    /// <summary>
    /// Puts the tap hand over a penguin: the world position becomes viewport coordinates from 0 to
    /// 1, which are scaled by the screen size into pixels. For example, viewport (0.5, 0.25) on a
    /// 1080×1920 screen gives (540, 480). Depth is dropped in the Vector2 conversion.
    /// </summary>
    public void UpdateFTE(string text, Vector3 penguinPos)
    {
        Vector2 pos = Camera.main.WorldToViewportPoint(penguinPos);
        Vector2 screenPoint = new Vector2(pos.x * Screen.width, pos.y * Screen.height);

        handTapObject.gameObject.SetActive(true);
        handCanvas.DOFade(1.0f, 0.4f);
        handTapObject.transform.position = screenPoint;

        fteText.SetText(text);
    }

    /// <summary>
    /// Changes only the tutorial text and leaves the hand where it is.
    /// </summary>
    public void UpdateFTE(string text)
    {
        fteText.SetText(text);
    }

    public void OnSendOutFTE()
    {
        // Waits 5 seconds, slides the panel off to y = -200, and only when that finishes brings in
        // the HUD through FTESentOut.
        fteBottom.DOAnchorPosY(-200.0f, 0.5f, false)
            .SetDelay(5.0f)
            .SetEase(Ease.OutCubic)
            .OnComplete(FTESentOut);
    }

    public void FTESentOut()
    {
        gameHudPanel.BringInPanel();
    }

    /// <summary>
    /// Each settings toggle flips the GameManager flag, updates its button, and saves the flag as 1
    /// or 0 in PlayerPrefs under its own key. Turning haptics on plays one heavy impact.
    /// </summary>
    public void OnHaptics()
    {
        GameManager.Instance.enableHaptics = !GameManager.Instance.enableHaptics;
        hapticsButton.Toggle(GameManager.Instance.enableHaptics);
        PlayerPrefs.SetInt("haptics", GameManager.Instance.enableHaptics ? 1 : 0);

        if (GameManager.Instance.enableHaptics)
        {
            VibrationManager.Instance.TriggerHeavyImpact();
        }
    }

    public void OnMusic()
    {
        GameManager.Instance.enableMusic = !GameManager.Instance.enableMusic;
        GameManager.Instance.audioPlayer.ToggleMusic(GameManager.Instance.enableMusic);
        musicButton.Toggle(GameManager.Instance.enableMusic);
        PlayerPrefs.SetInt("music", GameManager.Instance.enableMusic ? 1 : 0);
    }

    public void OnSFX()
    {
        GameManager.Instance.enableSFX = !GameManager.Instance.enableSFX;
        GameManager.Instance.audioPlayer.ToggleSFX(GameManager.Instance.enableSFX);
        sfxButton.Toggle(GameManager.Instance.enableSFX);
        PlayerPrefs.SetInt("sfx", GameManager.Instance.enableSFX ? 1 : 0);
    }

    /// <summary>
    /// Hides the menu, turns off the environment and effects, and puts the spawner in its Menu
    /// state. The buttons are set from GameManager's flags each time the panel opens, so they match
    /// the current settings.
    /// </summary>
    public void OnSettings()
    {
        PushAwayMainMenu();
        camItemHandle.ToggleSettingBG(true);

        menuGroup.interactable = false;
        menuGroup.blocksRaycasts = false;
        menuGroup.DOFade(0.0f, 0.3f);

        settingsPanel.BringInPanel();

        environment.SetActive(false);
        SpawnManager.Instance.SetState(SpawnManager.State.Menu);

        GameManager.Instance.ToggleEffect(false);

        hapticsButton.Toggle(GameManager.Instance.enableHaptics);
        musicButton.Toggle(GameManager.Instance.enableMusic);
        sfxButton.Toggle(GameManager.Instance.enableSFX);
    }

    /// <summary>
    /// Undoes OnSettings step by step; the spawner returns to PreviewSpawning, the same state the
    /// other back-to-main paths use.
    /// </summary>
    public void OnBackFromSettings()
    {
        BringInMainMenu();
        camItemHandle.ToggleSettingBG(false);

        menuGroup.interactable = true;
        menuGroup.blocksRaycasts = true;

        settingsPanel.ClosePanel();

        environment.SetActive(true);
        SpawnManager.Instance.SetState(SpawnManager.State.PreviewSpawning);

        GameManager.Instance.ToggleEffect(true);

        menuGroup.DOFade(1.0f, 0.3f);
    }

    /// <summary>
    /// Sets the Gatcha menu state and clears the scene as settings does, then makes the gacha group
    /// interactive and fades it and the hand canvas in.
    /// </summary>
    public void OnGatcha()
    {
        GameManager.Instance.currentMenuState = GameManager.MenuState.Gatcha;
        PushAwayMainMenu();
        camItemHandle.ToggleGatchaBG(true);
        camItemHandle.OnGatchaHandle();
        SpawnManager.Instance.SetState(SpawnManager.State.Menu);
        environment.SetActive(false);
        GameManager.Instance.ToggleEffect(false);

        menuGroup.interactable = false;
        menuGroup.blocksRaycasts = false;
        menuGroup.DOFade(0.0f, 0.3f);

        gatchaPanel.BringInPanel();
        gatchaGroup.interactable = true;
        gatchaGroup.blocksRaycasts = true;
        gatchaGroup.DOFade(1.0f, 0.3f);
        handCanvas.DOFade(1.0f, 0.4f);
    }

    /// <summary>
    /// When the menu fade finishes, OnFinishedBackToMain shows the chest button that OnOpenGatcha
    /// hid. The hand canvas is cut to zero at once rather than faded.
    /// </summary>
    public void OnBackToMainFromGatcha()
    {
        GameManager.Instance.currentMenuState = GameManager.MenuState.Main;
        BringInMainMenu();
        camItemHandle.ToggleGatchaBG(false);
        camItemHandle.OnGatchaLeave();
        SpawnManager.Instance.SetState(SpawnManager.State.PreviewSpawning);
        environment.SetActive(true);

        GameManager.Instance.ToggleEffect(true);

        menuGroup.interactable = true;
        menuGroup.blocksRaycasts = true;
        menuGroup.DOFade(1.0f, 0.3f)
            .OnComplete(OnFinishedBackToMain);

        gatchaPanel.ClosePanel();

        gatchaGroup.interactable = false;
        gatchaGroup.blocksRaycasts = false;
        gatchaGroup.DOFade(0.0f, 0.3f);
        handCanvas.alpha = 0.0f;
    }

    /// <summary>
    /// Sets isIAP so that purchase callbacks going through UpdateIAP refresh this panel while it is
    /// open.
    /// </summary>
    public void OnCharacter()
    {
        GameManager.Instance.currentMenuState = GameManager.MenuState.Character;
        PushAwayMainMenu();
        isIAP = true;
        iapPanel.BringInPanel();
        GameManager.Instance.ToggleEffect(false);

        camItemHandle.OnCharacterHandle();
        SpawnManager.Instance.SetState(SpawnManager.State.Menu);
        environment.SetActive(false);

        menuGroup.interactable = false;
        menuGroup.blocksRaycasts = false;
        menuGroup.DOFade(0.0f, 0.3f);
    }

    /// <summary>
    /// Clears isIAP before closing the store, then restores the main menu, effects, spawner and
    /// environment.
    /// </summary>
    public void OnBackToMain()
    {
        GameManager.Instance.currentMenuState = GameManager.MenuState.Main;
        isIAP = false;
        iapPanel.ClosePanel();
        BringInMainMenu();
        GameManager.Instance.ToggleEffect(true);
        camItemHandle.OnCharacterHandleLeave();
        SpawnManager.Instance.SetState(SpawnManager.State.PreviewSpawning);
        environment.SetActive(true);

        menuGroup.interactable = true;
        menuGroup.blocksRaycasts = true;
        menuGroup.DOFade(1.0f, 0.3f)
            .OnComplete(OnFinishedBackToMain);
    }

    public void UpdateIAP()
    {
        if (isIAP)
        {
            iapPanel.ShowPurchasedItem();
        }
    }

    public void OnFinishedBackToMain()
    {
        GameManager.Instance.currentMenuState = GameManager.MenuState.Main;
        openGatchaButton.SetActive(true);
    }

    /// <summary>
    /// Makes the top canvas non-interactive before the ad, so its buttons cannot be pressed again;
    /// this method does not turn it back on.
    /// </summary>
    public void OnDoubleShowAd()
    {
        topCanvas.interactable = false;
        AdManager.Instance.OnDoubleShowAd();
    }

    public void OnContinueShowAd()
    {
        AdManager.Instance.OnContinueShowAd();
    }

    /// <summary>
    /// Swaps the can-continue group for the watched-continue group at once with no fade, closes the
    /// continue panel and refills the countdown value to 1.
    /// </summary>
    public void WatchedContinue()
    {
        watchedContinueGroup.alpha = 1.0f;
        watchedContinueGroup.interactable = true;
        watchedContinueGroup.blocksRaycasts = true;

        canContinueGroup.alpha = 0.0f;
        canContinueGroup.interactable = false;
        canContinueGroup.blocksRaycasts = false;

        continuePanel.ClosePanel();
        currentContinueCD = 1.0f;
    }

    public void WatchedCoin(int amt)
    {
        coinSpawnDisplay.TriggerCoinSpawn(amt);
    }

    /// <summary>
    /// Stops the countdown, hides the watched-continue group, brings the HUD back and sets
    /// Time.timeScale to 1.
    /// </summary>
    public void OnContinueFromContinueGroup()
    {
        isCountdown = false;
        watchedContinueGroup.DOFade(0.0f, 0.3f);
        watchedContinueGroup.interactable = false;
        watchedContinueGroup.blocksRaycasts = false;
        gameHudPanel.BringInPanel();
        Time.timeScale = 1.0f;
    }

    public void OnGiftAd()
    {
        AdManager.Instance.OnRewardShowAd();
    }

    /// <summary>
    /// Does nothing when GameManager does not allow a pause. The pause group appears at full alpha
    /// right away rather than by fade, and time scale 0 freezes all deltaTime-based logic,
    /// including the continue countdown.
    /// </summary>
    public void OnPause()
    {

        if (!GameManager.Instance.allowPause) return;

        GameManager.Instance.gameIsPaused = true;
        pauseGroup.interactable = true;
        pauseGroup.blocksRaycasts = true;
        pauseGroup.alpha = 1.0f;

        pausePanel.BringInPanel();

        Time.timeScale = 0.0f;
    }

    /// <summary>
    /// Full return to the menu from pause: restores the menu, unpauses with time scale 1, resets
    /// the combo, sets the Menu state, and clears penguins, the special, coins and difficulty.
    /// </summary>
    public void OnGameEndFromPause()
    {
        BringInMainMenu();
        GameManager.Instance.currentMenuState = GameManager.MenuState.Main;
        gameHudPanel.HideComboCounter();
        pauseGroup.interactable = false;
        pauseGroup.blocksRaycasts = false;
        pauseGroup.alpha = 0.0f;
        pausePanel.ClosePanel();

        GameManager.Instance.gameIsPaused = false;

        gameHudPanel.ClosePanel();
        Time.timeScale = 1.0f;
        menuGroup.interactable = true;
        menuGroup.blocksRaycasts = true;
        menuGroup.DOFade(1.0f, 0.3f);

        GameManager.Instance.combo = 0;
        GameManager.Instance.SetState(GameManager.State.Menu, false);
        SpawnManager.Instance.RemoveAllPenguins();
        SpawnManager.Instance.ResetSpecial();
        CoinSpawner.Instance.RemoveAllCoins();
        DifficultyManager.Instance.ResetDifficulty();
    }

    public void OnResume()
    {
        
        pauseGroup.interactable = false;
        pauseGroup.blocksRaycasts = false;
        pauseGroup.DOFade(0.0f, 0.3f);

        pausePanel.ClosePanel();

        GameManager.Instance.gameIsPaused = false;

        Time.timeScale = 1.0f;
    }

    /// <summary>
    /// Drains the countdown at 0.2 per second of scaled time, so a full bar lasts 5 seconds (1 /
    /// 0.2). At zero it calls OnGameCompleted, which clears isCountdown, so the call happens only
    /// once.
    /// </summary>
    void Update()
    {
        if (isCountdown)
        {
            currentContinueCD -= Time.deltaTime * 0.2f;
            continueSlideTimer.value = currentContinueCD;

            if (currentContinueCD <= 0.0f)
            {
                OnGameCompleted();
            }
        }
    }

    /// <summary>
    /// With replays left, it shows the continue offer with that count and starts the countdown.
    /// Otherwise it shows the end panel directly and resets the countdown state and slider.
    /// </summary>
    public void OnGameEnd()
    {
        gameHudPanel.ClosePanel();
        if (GameManager.Instance.currentReplay > 0)
        {
            canContinueGroup.DOFade(1.0f, 0.3f);
            canContinueGroup.interactable = true;
            canContinueGroup.blocksRaycasts = true;
            continuePanel.BringInPanel(GameManager.Instance.currentReplay);
            isCountdown = true;
        }
        else
        {
            endPanel.BringInPanel();
            isCountdown = false;
            currentContinueCD = 1.0f;
            continueSlideTimer.value = currentContinueCD;
        }
    }

    /// <summary>
    /// Reached when the countdown runs out: closes the continue offer, shows the end panel and
    /// resets the countdown.
    /// </summary>
    public void OnGameCompleted()
    {
        canContinueGroup.DOFade(0.0f, 0.3f);
        canContinueGroup.interactable = false;
        canContinueGroup.blocksRaycasts = false;
        continuePanel.ClosePanel();
        endPanel.BringInPanel();
        isCountdown = false;
        currentContinueCD = 1.0f;
        continueSlideTimer.value = currentContinueCD;
    }

    /// <summary>
    /// Leaves the end panel for the main menu, sets the Menu state and clears penguins and coins.
    /// </summary>
    public void OnMenu()
    {
        GameManager.Instance.currentMenuState = GameManager.MenuState.Main;
        BringInMainMenu();
        endPanel.ClosePanel();

        menuGroup.interactable = true;
        menuGroup.blocksRaycasts = true;
        menuGroup.DOFade(1.0f, 0.3f);

        GameManager.Instance.SetState(GameManager.State.Menu, false);
        SpawnManager.Instance.RemoveAllPenguins();
        CoinSpawner.Instance.RemoveAllCoins();

    }

    /// <summary>
    /// Resets difficulty and power-ups before entering Play again, then clears the penguins and
    /// coins left from the last run.
    /// </summary>
    public void OnReplay()
    {
        endPanel.ClosePanel();
        gameHudPanel.BringInPanel();
        DifficultyManager.Instance.ResetDifficulty();
        GameManager.Instance.ResetPowerups();
        GameManager.Instance.SetState(GameManager.State.Play, false);
        SpawnManager.Instance.RemoveAllPenguins();
        CoinSpawner.Instance.RemoveAllCoins();
        
    }

    /// <summary>
    /// Moves the pointer icon to the input position and makes it visible by setting alpha to 1
    /// while keeping its colour; OnInputUp sets alpha to 0 to hide it without deactivating it.
    /// </summary>
    public void OnInputPosition(Vector3 mousePos)
    {
        pointPositionIcon.transform.position = mousePos;
        pointerImage.color = new Color(pointerImage.color.r,
                                    pointerImage.color.g,
                                    pointerImage.color.b, 1.0f);
    }

    public void OnInputUp()
    {
        pointerImage.color = new Color(pointerImage.color.r,
                                pointerImage.color.g,
                                pointerImage.color.b, 0.0f);
    }

    /// <summary>
    /// Deletes all ObscuredPrefs data, including the "fte" flag read by CheckFTE.
    /// </summary>
    public void DebugReset()
    {
        ObscuredPrefs.DeleteAll();
    }

    /// <summary>
    /// Reads the stored "fte" value, where 1 means on and missing means 0, into the toggle and
    /// returns it.
    /// </summary>
    public bool CheckFTE()
    {
        fte.isOn = ObscuredPrefs.GetInt("fte", 0) == 1 ? true : false;
        
        return fte.isOn;
    }

    /// <summary>
    /// Saves the toggle state back as 1 or 0 and copies it into GameManager.isFTE so the next run
    /// uses it.
    /// </summary>
    public void FlipFTE()
    {
        int val = fte.isOn ? 1 : 0;
        ObscuredPrefs.SetInt("fte", val);

        GameManager.Instance.isFTE = fte.isOn;
    }
}
