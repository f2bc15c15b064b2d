/*
 * The game scene's UI: one canvas (its CanvasGroup is GameUI.topCanvas) holding every panel of
 * GameUI, each button wired to the method the game code offers it. Objects are named after the
 * field that holds them; a button with no field has a plain name. Panels that slide in sit under
 * an edge holder ("...Top", "...Left", "...Bottom") so their anchored positions count from it.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using DG.Tweening;
using static SceneParts;

public static partial class GameScene
{
	/// <summary>
	/// These are the shared ON and OFF colours for every ButtonToggle: the three settings switches
	/// and the suit wear switch.
	/// </summary>
	static readonly Color on = new Color(0.3f, 0.8f, 0.4f), off = new Color(0.6f, 0.6f, 0.6f);

	/// <summary>
	/// Runs last in Build because it reads camItems and environment from BuildWorld, tunables and
	/// products from BuildManagers, and speechBubble and closeCallIcon from BuildPrefabs.
	/// </summary>
	static void BuildUI()
	{
		var ui = Add<GameUI>("GameUI");
		ui.camItemHandle = camItems;
		ui.environment = environment;
		var canvas = Canvas("Canvas");
		ui.topCanvas = canvas.gameObject.AddComponent<CanvasGroup>();
		var c = canvas.transform;

		var icons = Add<IconEmotionDisplay>("IconEmotionDisplay");
		icons.iconPanel = UI("iconPanel", c, 0, 0, 1080, 1920).gameObject;
		icons.speechBubble = speechBubble;
		icons.closeCallIcon = closeCallIcon;

		// Menu must come before CoinFly, because CoinFly reads ui.menuPanel.coinMenu.
		Menu(ui, c);
		Hud(ui, c);
		Settings(ui, c);
		Character(ui, c);
		Gatcha(ui, c);
		Continue(ui, c);
		End(ui, c);
		Popup(ui, c);
		Tutorial(ui, c);
		CoinFly(ui, c);
		DebugPanel(ui, c);
		// The blocker is created after every panel, so as the canvas's last child it draws over
		// all of them.
		ui.blocker = Group("blocker", c, false);
		// An Image is a raycast target by default, which gives the blocker a graphic that can
		// catch touches while it is shown.
		ui.blocker.gameObject.AddComponent<Image>();
	}

	static void Menu(GameUI ui, Transform c)
	{
		ui.menuGroup = Group("menuGroup", c, true);
		var m = ui.menuPanel = ui.menuGroup.gameObject.AddComponent<MenuPanel>();
		var g = m.transform;

		// MenuTop sits at y 960, half of the 1920 height, which is the top edge. The same
		// transform is stored as both m.titleBar and ui.Title.
		m.titleBar = ui.Title = UI("titleBar", UI("MenuTop", g, 0, 960, 1080, 0), 0, 0, 900, 300);
		m.titleBarCanvas = m.titleBar.gameObject.AddComponent<CanvasGroup>();
		// The title's alpha starts at 0, so it is invisible until something raises it.
		m.titleBarCanvas.alpha = 0;
		var logo = Img("Logo", m.titleBar, 0, 0, 800, 250);
		logo.gameObject.AddComponent<RandomWobble>().image = logo;
		Tmp("TitleText", m.titleBar, "WOBBLE CITY");

		var left = UI("MenuLeft", g, -540, 700, 0, 0);
		// MenuLeft is at x -540, the left edge, so an x of -300 puts coinMenu at -840, past the
		// left side of the 1080-wide layout.
		m.coinMenu = UI("coinMenu", left, -300, 0, 300, 80);
		ui.coinMenuDisplay = Tmp("coinMenuDisplay", m.coinMenu, "0", 0, 0, 300);
		m.scoreMenu = UI("scoreMenu", left, -300, -100, 300, 80);
		ui.scoreMenuDisplay = Tmp("scoreMenuDisplay", m.scoreMenu, "0", 0, 0, 300);

		var b = ui.menuButtons = UI("menuButtons", g, 0, -400, 1080, 800);
		var play = Btn("playButton", b, 0, 200, ui.OnPlay, "PLAY", 0);
		m.playButton = play.transform;
		var flash = Img("Flash", m.playButton, 0, 0, 240, 120);
		flash.color = new Color(1, 1, 1, 0);
		// Clicking play also calls ResetColor.SetColor on a fully transparent white Flash image
		// over the button.
		play.onClick.AddListener(flash.gameObject.AddComponent<ResetColor>().SetColor);
		Img("PlayIcon", m.playButton, 0, 80, 60, 60).gameObject.AddComponent<UIScaleWobble>();

		var power = Btn("playPowerButton", b, 0, 380, ui.OnSpend, "POWER PLAY", 0);
		m.playPowerButton = power.transform;
		// ui.powerUpButton is the same object as playPowerButton and starts inactive, so POWER
		// PLAY is hidden at first.
		ui.powerUpButton = Inactive(power.gameObject);
		ui.powerUpCost = Tmp("powerUpCost", m.playPowerButton, "50", 0, -80, 240);
		// The X2 COINS and X2 SCORE labels share the same spot, 80 above the power button.
		m.doubleCoinsPower = Scaled(Tmp("doubleCoinsPower", m.playPowerButton, "X2 COINS", 0, 80, 240), 0).transform;
		m.doubleScorePower = Scaled(Tmp("doubleScorePower", m.playPowerButton, "X2 SCORE", 0, 80, 240), 0).transform;

		m.settingsButton = Btn("settingsButton", b, -300, 0, ui.OnSettings, "SETTINGS", 0).transform;
		m.gatchaButton = Btn("gatchaButton", b, 0, 0, ui.OnGatcha, "CHESTS", 0).transform;
		m.charButton = Btn("charButton", b, 300, 0, ui.OnCharacter, "WOBBLERS", 0).transform;
		m.gameAdButton = Btn("adButton", b, 0, -200, ui.OnGiftAd, "FREE COINS", 0);
		m.adButton = m.gameAdButton.transform;
		var adIcon = Img("AdIcon", m.adButton, -100, 0, 60, 60);
		adIcon.gameObject.AddComponent<Wobble>().rTrans = adIcon.rectTransform;
		m.bannerObject = UI("bannerObject", m.adButton, 0, 90, 240, 60).gameObject;
		m.timeTillNextCoins = Tmp("timeTillNextCoins", m.bannerObject.transform, "", 0, 0, 240, 60);
		m.bannerStatus = Tmp("bannerStatus", m.adButton, "READY!", 0, 90, 240, 60).gameObject;
		m.dAnim = m.bannerStatus.AddComponent<DOTweenAnimation>();
		m.dAnim.animationType = DG.Tweening.Core.DOTweenAnimationType.PunchScale;
		m.dAnim.endValueV3 = Vector3.one * 0.2f;
		// In DOTween a loop count of -1 repeats forever. With autoPlay off, the punch does not
		// start by itself.
		m.dAnim.loops = -1;
		m.dAnim.autoPlay = false;

		// The button is built with no action, and its only listener is LoadTestScene.Load on the
		// same object.
		var demo = Btn("IAPDemoButton", g, 0, -880, null, "IAP DEMO");
		demo.onClick.AddListener(demo.gameObject.AddComponent<LoadTestScene>().Load);
	}

	static void Hud(GameUI ui, Transform c)
	{
		var h = ui.gameHudPanel = UI("gameHudPanel", c, 0, 0, 1080, 1920).gameObject.AddComponent<GameHudPanel>();
		// HudTop marks the top edge at y 960, and TopBar sits 50 above it.
		h.TopBar = UI("TopBar", UI("HudTop", h.transform, 0, 960, 1080, 0), 0, 50, 1080, 100);
		ui.targetUI = Img("targetUI", h.TopBar, -460, 0, 60, 60).gameObject;
		ui.coinDisplay = Tmp("coinDisplay", h.TopBar, "0", -300, 0, 200);
		ui.scoreObject = UI("scoreObject", h.TopBar, 0, 0, 300, 100).gameObject;
		ui.scoreDisplay = Tmp("scoreDisplay", ui.scoreObject.transform, "0", 0, 0, 300);
		// The pause button has no field. It only calls ui.OnPause.
		Btn("PauseButton", h.TopBar, 440, 0, ui.OnPause, "II");
		h.comboObject = UI("comboObject", h.transform, 0, 500, 400, 150).gameObject;
		h.comboCanvas = h.comboObject.AddComponent<CanvasGroup>();
		h.comboText = Tmp("comboText", h.comboObject.transform, "", 0, 0, 400, 150);

		ui.pauseGroup = Group("pauseGroup", c, false);
		var p = ui.pausePanel = ui.pauseGroup.gameObject.AddComponent<PausePanel>();
		Tmp("PauseTitle", p.transform, "PAUSED", 0, 400);
		// RESUME and HOME are 200 apart on the pause panel.
		p.playTransform = Btn("playTransform", p.transform, 0, 100, ui.OnResume, "RESUME").transform;
		p.homeTransform = Btn("homeTransform", p.transform, 0, -100, ui.OnGameEndFromPause, "HOME").transform;
	}

	static void Settings(GameUI ui, Transform c)
	{
		var s = ui.settingsPanel = UI("settingsPanel", c, 0, 0, 1080, 1920).gameObject.AddComponent<SettingsPanel>();
		var t = s.settingsTransform = Scaled(UI("settingsTransform", s.transform, 0, 100, 900, 1200), 0);
		// The three switches are stacked 150 apart, at y 400, 250 and 100, inside
		// settingsTransform.
		ui.hapticsButton = Switch("hapticsButton", t, 400, ui.OnHaptics, "HAPTICS");
		ui.musicButton = Switch("musicButton", t, 250, ui.OnMusic, "MUSIC");
		ui.sfxButton = Switch("sfxButton", t, 100, ui.OnSFX, "SOUND");
		Btn("CreditsButton", t, -200, -100, s.OnCredits, "CREDITS");
		Btn("HelpButton", t, 200, -100, s.RunFTE, "HELP");
		var restore = Btn("RestoreButton", t, 0, -300, null, "RESTORE");
		// The RestoreIAP component lives on the button itself. Restore shows the blocker built in
		// BuildUI and later reports back through a popup.
		restore.onClick.AddListener(restore.gameObject.AddComponent<RestoreIAP>().Restore);
		s.settingsBack = Btn("settingsBack", s.transform, 0, -800, ui.OnBackFromSettings, "BACK", 0).transform;

		var ct = s.creditTransform = Scaled(UI("creditTransform", s.transform, 0, 100, 900, 1200), 0);
		var credits = Tmp("Credits", ct, "WOBBLE CITY\nTHANKS FOR PLAYING!", 0, 200, 800, 300);
		var secret = Btn("SecretButton", ct, 0, -100, null, "?");
		secret.onClick.AddListener(secret.gameObject.AddComponent<SecretForHoney>().OnTap);
		// GetComponent returns the SecretForHoney added two lines up, and gives it the credits
		// text.
		secret.GetComponent<SecretForHoney>().forText = credits;
		Btn("CreditsBackButton", ct, 0, -300, s.CloseCredits, "BACK");
	}

	/// <summary>A settings switch: a Button with a ButtonToggle showing ON or OFF, and a label beside it.</summary>
	static ButtonToggle Switch(string name, Transform parent, float y, UnityAction onClick, string label)
	{
		// The switch sits at x 200 and its label at x -200 on the same row.
		var b = Btn(name, parent, 200, y, onClick);
		var t = b.gameObject.AddComponent<ButtonToggle>();
		// The cast assumes Btn gives the button an Image as its targetGraphic. Any other graphic
		// would throw InvalidCastException here.
		t.image = (Image)b.targetGraphic;
		t.text = Tmp(name + "Text", b.transform, "ON", 0, 0, 240, 120);
		t.onColor = on;
		t.offColor = off;
		Tmp(name + "Label", parent, label, -200, y, 400);
		return t;
	}

	static void Character(GameUI ui, Transform c)
	{
		var p = ui.iapPanel = UI("iapPanel", c, 0, 0, 1080, 1920).gameObject.AddComponent<IAPPanel>();
		ui.characterGroup = p.gameObject.AddComponent<CanvasGroup>();
		var t = p.transform;
		p.homeButton = Btn("iapHomeButton", t, -400, 800, ui.OnBackToMain, "BACK").gameObject;
		// The rarity tag and description start as the first suit (Normal) shows them.
		var rarity = Img("iapRarityObject", t, 0, 650, 300, 80);
		// Reads the tunables set in BuildManagers, so this must run after that method.
		rarity.color = tunables.GetRarityTabColor(PenguinData.Rarity.COMMON);
		p.iapRarityObject = rarity.gameObject;
		p.rarityText = Tmp("rarityText", p.iapRarityObject.transform, "COMMON", 0, 0, 300);
		p.descriptionObject = UI("descriptionObject", t, 0, 550, 800, 100).gameObject;
		p.descriptionText = Tmp("descriptionText", p.descriptionObject.transform, "MR. WOBBLE", 0, 0, 800, 100);
		p.lockIcon = Img("lockIcon", t, 0, -550, 80, 80).gameObject;
		ui.characterLockDisplay = Txt("characterLockDisplay", t, "", 0, -450);

		// Buying a locked suit: the codeless button; its results go to ProcessProducts.
		var buy = Btn("iapButtonObject", t, 0, -700, null, "BUY");
		var iap = buy.gameObject.AddComponent<IAPButton>();
		iap.productId = "com.dralavia.wobble.tux";
		// Uses the same ProcessProducts handlers as the IAPListener in BuildManagers. The failure
		// lambda drops the product and the reason.
		iap.onPurchaseComplete.AddListener(products.OnPurchasedItem);
		iap.onPurchaseFailed.AddListener((product, reason) => products.OnFailedPurchase());
		p.iapButtonObject = buy.gameObject;
		p.costText = Tmp("costText", buy.transform, "", 0, -80, 240);

		// An owned suit: the switch that wears it in play or not.
		var holder = UI("iapToggleObject", t, 0, -700, 300, 120);
		// The holder shares the buy button's position, (0, -700). Its Toggle can't be clicked
		// itself, so changes come through the inner button calling p.ToggleCharacter.
		holder.gameObject.AddComponent<Toggle>().interactable = false;
		p.iapToggleObject = holder.gameObject;
		var wear = Btn("iapButtonToggle", holder, 0, 0, p.ToggleCharacter);
		p.iapButtonToggle = wear.gameObject.AddComponent<ButtonToggle>();
		p.iapButtonToggle.image = (Image)wear.targetGraphic;
		p.iapButtonToggle.text = Tmp("iapButtonToggleText", wear.transform, "ON", 0, 0, 240, 120);
		p.iapButtonToggle.onColor = on;
		p.iapButtonToggle.offColor = off;
	}

	static void Gatcha(GameUI ui, Transform c)
	{
		ui.gatchaGroup = Group("gatchaGroup", c, false);
		var p = ui.gatchaPanel = ui.gatchaGroup.gameObject.AddComponent<GatchaPanel>();
		var t = p.transform;
		var box = p.gatchaTransform = Scaled(UI("gatchaTransform", t, 0, -500, 700, 400), 0);
		p.chestName = Scaled(Tmp("chestName", box, "", 0, 150), 0);
		p.chestSubName = Scaled(Tmp("chestSubName", box, "", 0, 80), 0);
		var open = Btn("chestButton", box, 0, -80, ui.OnOpenGatcha, "OPEN", 0);
		// The OPEN button is stored both as the panel's chestButton and as ui.openGatchaButton.
		p.chestButton = ui.openGatchaButton = open.gameObject;
		p.chestOpenCost = Tmp("chestOpenCost", open.transform, "", 0, -80, 240);
		p.gatchaBack = Btn("gatchaBack", t, -400, 800, ui.OnBackToMainFromGatcha, "BACK", 0).transform;
		p.icon = UI("icon", t, 0, 200, 400, 200);
		p.Info = UI("Info", p.icon, 0, 0, 400, 200).gameObject;
		p.rarityBG = Img("rarityBG", p.Info.transform, 0, 50, 300, 80);
		p.rarity = Tmp("rarity", p.rarityBG.transform, "", 0, 0, 300);
		p.name = Tmp("name", p.Info.transform, "", 0, -50);
		// Uses the same left-edge layout as the menu's coin counter, ending at x -840.
		p.coinMenu = UI("gatchaCoinMenu", UI("GatchaLeft", t, -540, 700, 0, 0), -300, 0, 300, 80);
		p.wobbleCoinAmount = Tmp("wobbleCoinAmount", p.coinMenu, "0", 0, 0, 300);
	}

	static void Continue(GameUI ui, Transform c)
	{
		ui.canContinueGroup = Group("canContinueGroup", c, false);
		var p = ui.continuePanel = ui.canContinueGroup.gameObject.AddComponent<ContinuePanel>();
		var t = p.transform;
		p.bgPanel = Scaled(Img("bgPanel", t, 0, 0, 900, 900), 0).transform;
		p.continues = Tmp("continues", p.bgPanel, "", 0, 300);
		p.videoButton = Btn("videoButton", t, 0, 0, ui.OnContinueShowAd, "WATCH AD TO CONTINUE", 0).transform;
		p.closeButton = Btn("closeButton", t, 350, 350, ui.OnGameCompleted, "X", 0).transform;
		var slider = Scaled(UI("sliderObj", t, 0, -250, 700, 40), 0);
		p.sliderObj = slider;
		ui.continueSlideTimer = slider.gameObject.AddComponent<Slider>();
		ui.continueSlideTimer.minValue = 0;
		ui.continueSlideTimer.maxValue = 1;
		// The slider runs from 0 to 1 and starts full.
		ui.continueSlideTimer.value = 1;

		ui.watchedContinueGroup = Group("watchedContinueGroup", c, false);
		Btn("ContinueButton", ui.watchedContinueGroup.transform, 0, 0, ui.OnContinueFromContinueGroup, "TAP TO CONTINUE");
	}

	static void End(GameUI ui, Transform c)
	{
		var p = ui.endPanel = UI("endPanel", c, 0, 0, 1080, 1920).gameObject.AddComponent<EndPanel>();
		var t = p.transform;
		p.TopBar = UI("EndTopBar", UI("EndTop", t, 0, 960, 1080, 0), 0, 350, 1080, 250);
		p.coinEnd = Tmp("coinEnd", p.TopBar, "", 0, 0);
		p.scoreBanner = UI("scoreBanner", t, 0, 250, 900, 400);
		// The banner has x scale 0 and y and z scale 1, so it starts collapsed across its width
		// only.
		p.scoreBanner.localScale = new Vector3(0, 1, 1);
		// titleOne and titleTwo share one position, as do infoOne and infoTwo.
		p.titleOne = Tmp("titleOne", p.scoreBanner, "", 0, 100);
		p.titleTwo = Tmp("titleTwo", p.scoreBanner, "", 0, 100);
		p.infoOne = Tmp("infoOne", p.scoreBanner, "", 0, -50);
		p.infoTwo = Tmp("infoTwo", p.scoreBanner, "", 0, -50);
		p.replayButton = Btn("replayButton", t, 0, -250, ui.OnReplay, "REPLAY", 0).transform;
		p.homeButton = Btn("homeButton", t, -300, -450, ui.OnMenu, "HOME", 0).transform;
		// The SHARE button gets no action here.
		p.tweetButton = Btn("tweetButton", t, 300, -450, null, "SHARE", 0).transform;
		var watch = Btn("watchButton", t, 0, -650, ui.OnDoubleShowAd, "DOUBLE COINS", 0);
		// A click runs both ui.OnDoubleShowAd and p.DisableInteraction.
		watch.onClick.AddListener(p.DisableInteraction);
		p.watchButton = watch.transform;
	}

	static void Popup(GameUI ui, Transform c)
	{
		var p = ui.popUpPanel = UI("popUpPanel", c, 0, 0, 1080, 1920).gameObject.AddComponent<PopupPanel>();
		var t = p.transform;
		p.canvasGroup = ui.popGroup = p.gameObject.AddComponent<CanvasGroup>();
		p.canvasGroup.alpha = 0;
		// The popup starts invisible, ignores touches and blocks no raycasts, so it does not stop
		// the panels below it.
		p.canvasGroup.interactable = p.canvasGroup.blocksRaycasts = false;
		p.backgroundImage = Img("backgroundImage", t, 0, 0, 1080, 1920);
		p.backgroundImage.color = new Color(0, 0, 0, 0);
		p.popup = Scaled(Img("popup", t, 0, 0, 900, 700), 0).transform;
		p.tit = Tmp("tit", p.popup, "", 0, 250);
		// The same text is reachable as the panel's text and as ui.popMessage.
		p.text = ui.popMessage = Tmp("text", p.popup, "", 0, 50, 800, 300);
		p.coinDisplay = Scaled(UI("popupCoinDisplay", p.popup, 0, -150, 300, 80), 0);
		p.coinAmount = Tmp("coinAmount", p.coinDisplay, "", 0, 0, 300);
		p.okDisplay = Btn("okDisplay", p.popup, 0, -280, p.ClosePopup, "OK", 0).transform;
	}

	/// <summary>The tutorial's dialog bar, the hand that points at the penguin, and the touch pointer.</summary>
	static void Tutorial(GameUI ui, Transform c)
	{
		// FteBottom marks the bottom edge at y -960, and the bar sits 200 below it.
		ui.fteBottom = Img("fteBottom", UI("FteBottom", c, 0, -960, 1080, 0), 0, -200, 1000, 300).rectTransform;
		ui.fteText = Tmp("fteText", ui.fteBottom, "", 0, 0, 900, 250);
		ui.handCanvas = Group("handCanvas", c, true);
		ui.handTapObject = Img("handTapObject", ui.handCanvas.transform, 0, 0, 120, 120).transform;
		ui.pointerImage = Img("pointPositionIcon", c, 0, 0, 80, 80);
		// The pointer is fully transparent at the start.
		ui.pointerImage.color = new Color(1, 1, 1, 0);
		ui.pointPositionIcon = ui.pointerImage.gameObject;
	}

	/// <summary>The coins that burst out and fly to the menu counter after an ad pays.</summary>
	static void CoinFly(GameUI ui, Transform c)
	{
		var d = ui.coinSpawnDisplay = UI("coinSpawnDisplay", c, 0, 0, 1080, 1920).gameObject.AddComponent<CoinDisplay>();
		d.display = UI("display", d.transform, 0, 300, 400, 150).gameObject;
		d.coinValue = Tmp("coinValue", d.display.transform, "", 0, 0, 400, 150);
		// Shares the menu's coin counter object as the place where the coins fly to.
		d.coinMenu = ui.menuPanel.coinMenu;
		// Adds eight 60x60 coin images, named CoinUI0 to CoinUI7, with no field pointing to them.
		for (int i = 0; i < 8; i++)
			Img("CoinUI" + i, d.transform, 0, 0, 60, 60);
	}

	static void DebugPanel(GameUI ui, Transform c)
	{
		var p = UI("DebugPanel", c, 400, -650, 260, 500);
		p.gameObject.AddComponent<FPS>();
		var d = p.gameObject.AddComponent<DebugData>();
		d.gameDiff = Tmp("gameDiff", p, "", 0, 220, 260, 40);
		d.spawnInterval = Tmp("spawnInterval", p, "", 0, 180, 260, 40);
		d.spawnNormalInterval = Tmp("spawnNormalInterval", p, "", 0, 140, 260, 40);
		d.diffCounter = Tmp("diffCounter", p, "", 0, 100, 260, 40);
		d.gameTimer = Tmp("gameTimer", p, "", 0, 60, 260, 40);
		ui.playCount = Txt("playCount", p, "", 0, 20);
		// These two debug buttons pass 0.5 as the last Btn argument, where the other screens pass
		// 0.
		Btn("CoinsButton", p, 0, -40, ui.GetCoinsRich, "+1000", 0.5f);
		Btn("ResetButton", p, 0, -110, ui.DebugReset, "RESET", 0.5f);
		ui.fte = UI("fte", p, 0, -180, 120, 60).gameObject.AddComponent<Toggle>();
		ui.fte.isOn = false; // as GameManager.isFTE starts
		// The listener ignores the new isOn value and calls FlipFTE on every change.
		ui.fte.onValueChanged.AddListener(isOn => ui.FlipFTE());
	}
}
