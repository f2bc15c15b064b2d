/*
 * Tests the shop screens: chest opening, the character carousel, in-app purchase and restore,
 * popups, and rules on chest weights, duplicate unlocks and coin checks. mid and step define
 * horizontal swipes across the screen centre. Chest checks the displayed chest name and cost.
 * OpenChest asserts that the wallet is charged as soon as the chest is clicked, then waits out the
 * opening. FakeStore.Paid switches purchases to succeed and is reset in a finally block so a
 * failure cannot leave it set.
 */
using System;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
	static readonly Vector2 mid = new Vector2(540, 960);
	static readonly Vector2 step = new Vector2(300, 0);

	static int Coins => Play.Game.coinCountMain;

	static void Chest(string name, string cost) => Assert.Equal((name, cost), (Play.Text("chestName"), Play.Text("chestOpenCost")));

	/// <summary>
	/// The wallet must already be charged at the click, before the 5-unit wait.
	/// </summary>
	static void OpenChest(int walletAfter)
	{
		Play.Click("chestButton");
		Assert.Equal(walletAfter, Coins);
		Play.Wait(5);
	}

	/// <summary>
	/// Opens the carousel and swipes one suit to the left; Job17 treats that suit as locked.
	/// </summary>
	static void ToLockedSuit()
	{
		Play.Click("charButton");
		Play.Wait(1.5f);
		Play.Swipe(mid, mid - step);
		Play.Wait(2);
	}

	/// <summary>
	/// Index 0 is the common starter suit, and owned suits offer the on/off toggle.
	/// </summary>
	static void OnFirstSuit()
	{
		Assert.Equal((0, "MR. WOBBLE", "COMMON"), (GameUI.Instance.camItemHandle.currentSelectedChar, Play.Text("descriptionText"), Play.Text("rarityText")));
		Assert.True(Play.CanPress("iapButtonToggle"));
	}

	// Job 15
	[Fact]
	public void Job15_ChestsSwipeAndOpen_NewSuitWorn_DuplicatePaysHalfBack_DragSpins()
	{
		Play.Fresh(coins: 1000);
		Play.Click("gatchaButton");
		Play.Wait(1.5f);
		Chest("BASIC CHEST", "100");
		// Swiping right moves from the basic chest to the ice chest to the gold chest.
		Play.Swipe(mid, mid + step);
		Play.Wait(1);
		Chest("ICE CHEST", "200");
		Play.Swipe(mid, mid + step);
		Play.Wait(1);
		Chest("GOLD CHEST", "400");
		// Opening the gold chest from 1000 coins leaves 600.
		OpenChest(600);
		var ci = GameUI.Instance.camItemHandle;
		var suit = ci.suitFromChest;
		var data = PenguinData.Instance.PenguinInfo(suit);
		Assert.True(Play.Shows(data.name) && Play.Shows(data.rarity.ToString()));
		Assert.Contains(suit, PenguinSuit.Instance.unlockedSuits);
		Assert.Contains(suit, PenguinSuit.Instance.enabledSuits);
		// ObscuredPrefs store 1 under the suit's name when it is unlocked and under the name plus
		// "e" when it is enabled.
		Assert.Equal((1, 1), (ObscuredPrefs.GetInt(suit.ToString()), ObscuredPrefs.GetInt(suit + "e")));

		var penguin = ci.currentPenguinGatcha.transform;
		float y = penguin.localEulerAngles.y;
		// false keeps the touch held, so the drag spins the penguin. A 300 px drag should turn it
		// by -300°, one degree per pixel. IEEERemainder wraps the difference into [-180, 180] so
		// the wrap at 0/360 does not fail the check. For example, y = 10 expects 70.
		Play.Swipe(mid, mid + step, false);
		Play.Wait(0.5f);
		Assert.InRange(Math.IEEERemainder(y - 300 - penguin.localEulerAngles.y, 360), -3, 3);
		// Ends the held touch from the drag above.
		Input.SimulateRelease();
		Play.Click("gatchaBack");
		Play.Wait(1);
		Assert.True(Play.CanPress("playButton"));

		// With every suit unlocked, any chest draw is a duplicate.
		foreach (PenguinSuit.Type t in Enum.GetValues(typeof(PenguinSuit.Type)))
			PenguinSuit.Instance.UnlockType(t);
		Play.Click("gatchaButton");
		Play.Wait(1.5f);
		Play.Swipe(mid, mid - step);
		Play.Wait(1);
		Chest("GOLD CHEST", "400");
		// 600 − 400 = 200 at the click. The duplicate then refunds half the price, 200, giving
		// 400.
		OpenChest(200);
		Assert.Equal(400, Coins);
		Assert.True(Play.Shows("YOU HAVE THIS WOBBLER ALREADY") && Play.Shows("+200"));
		Play.NoErrors();
	}

	// Job 16
	[Fact]
	public void Job16_CharactersSwipe_OwnedSuitSwitchesForPlay_LockedShowsPriceAndBuy()
	{
		Play.Fresh();
		var suits = PenguinSuit.Instance;
		suits.UnlockType(PenguinSuit.Type.Tux);
		Play.Click("charButton");
		Play.Wait(1.5f);
		// The carousel holds 19 suit entries.
		Assert.Equal(19, GameUI.Instance.camItemHandle.charObjects.Count);
		OnFirstSuit();
		Assert.Equal(Tunables.Instance.commonTabColor, GameUI.Instance.iapPanel.iapRarityObject.GetComponent<Image>().color);
		// Owned suits hide the buy button.
		Assert.False(Play.CanPress("iapButtonObject"));
		// Enabling the starter suit stores "Normale" as 1.
		Play.Click("iapButtonToggle");
		Assert.True(suits.IsEnabledType(PenguinSuit.Type.Normal));
		Assert.Equal(1, ObscuredPrefs.GetInt("Normale"));
		// Across 200 draws, only the two enabled suits, Normal and Tux, appear.
		var worn = Enumerable.Range(0, 200).Select(_ => suits.GetRandomUnlockedSuit()).Distinct().OrderBy(t => t);
		Assert.Equal(new[] { PenguinSuit.Type.Normal, PenguinSuit.Type.Tux }, worn);
		// Disabling Normal leaves Tux as the only suit drawn.
		Play.Click("iapButtonToggle");
		Assert.Equal("OFF", Play.Text("iapButtonToggleText"));
		Assert.Equal(0, ObscuredPrefs.GetInt("Normale"));
		Assert.All(Enumerable.Range(0, 200), _ => Assert.Equal(PenguinSuit.Type.Tux, suits.GetRandomUnlockedSuit()));

		Play.Swipe(mid, mid - step);
		Play.Wait(2);
		var shown = (PenguinSuit.Type)GameUI.Instance.camItemHandle.currentSelectedChar;
		// The suit after Tux is locked, so it shows a price and a buy button instead of the
		// toggle.
		Assert.True(shown > PenguinSuit.Type.Tux);
		Assert.Equal(PenguinData.Instance.PenguinInfo(shown).name, Play.Text("descriptionText"));
		Assert.Equal("0.99", Play.Text("costText"));
		Assert.True(Play.CanPress("iapButtonObject"));
		Assert.False(Play.CanPress("iapButtonToggle"));
		// Swiping back leaves the carousel moving; coming back starts clean on the first suit.
		Play.Swipe(mid, mid + step * 0.3f);
		Play.Wait(2);
		Play.Click("iapHomeButton");
		Play.Wait(1);
		Assert.True(Play.CanPress("charButton"));
		Play.Click("charButton");
		Play.Wait(1.5f);
		OnFirstSuit();
		Play.Click("iapButtonToggle");
		// Both suits are enabled again once Normal is switched back on.
		Assert.Equal(new[] { PenguinSuit.Type.Normal, PenguinSuit.Type.Tux }, suits.enabledSuits.OrderBy(t => t));
		Play.NoErrors();
	}

	// Job 17
	[Fact]
	public void Job17_BuySuit_UnpaidShowsFailurePopup_PaidUnlocks()
	{
		Play.Fresh();
		ToLockedSuit();
		var suit = (PenguinSuit.Type)GameUI.Instance.camItemHandle.currentSelectedChar;
		// With the store unpaid, the purchase fails with a popup and stores nothing.
		Play.Click("iapButtonObject");
		Play.Wait(1.5f);
		Assert.True(Play.Shows("UNFORTUNATELY THE PURCHASE HAS FAILED."));
		Assert.False(PenguinSuit.Instance.IsUnlocked(suit));
		Assert.Equal(0, ObscuredPrefs.GetInt(suit.ToString()));
		Play.Click("okDisplay");
		Play.Wait(1);
		try
		{
			FakeStore.Paid = true;
			Play.Click("iapButtonObject");
			Play.Wait(1);
		}
		finally { FakeStore.Paid = false; }
		Assert.True(PenguinSuit.Instance.IsUnlocked(suit));
		Assert.Equal(1, ObscuredPrefs.GetInt(suit.ToString()));
		// Once the suit is owned, its buy button disappears.
		Assert.False(Play.CanPress("iapButtonObject"));
		Assert.False(Play.Shows("FAILED"));
		Play.NoErrors();
	}

	// Job 18
	[Fact]
	public void Job18_RestoreFromSettings_BlockerThenPopup()
	{
		Play.Fresh();
		Play.Click("settingsButton");
		Play.Wait(1.5f);
		Play.Click("RestoreButton");
		Play.Wait(0.3f);
		var blocker = GameUI.Instance.blocker;
		// While the restore runs, the blocker covers the screen and catches input.
		Assert.True(blocker.alpha > 0.9f && blocker.blocksRaycasts);
		Assert.False(Play.Shows("RESTORED"));
		Play.Wait(1.5f);
		Assert.True(Play.Shows("UNFORTUNATLY TRANSACTIONS CANNOT BE RESTORED AT THIS TIME."));
		// The popup arrives with the blocker cleared.
		Assert.True(blocker.alpha < 0.01f && !blocker.blocksRaycasts);
		Play.Click("okDisplay");
		Play.Wait(1);
		// The platform is switched to Android for one click and set back to iPhone in finally.
		// Both platforms must give the same message.
		Application.platform = RuntimePlatform.Android;
		try { Play.Click("RestoreButton"); }
		finally { Application.platform = RuntimePlatform.IPhonePlayer; }
		Play.Wait(1.5f);
		Assert.True(Play.Shows("UNFORTUNATLY TRANSACTIONS CANNOT BE RESTORED AT THIS TIME."));
		Assert.True(blocker.alpha < 0.01f && !blocker.blocksRaycasts);
		Play.NoErrors();
	}

	// Job 22
	[Fact]
	public void Job22_PopupClosesWithOk()
	{
		Play.Fresh();
		Play.Click("gatchaButton");
		Play.Wait(1.5f);
		// A fresh wallet cannot afford the chest, so a popup appears.
		Play.Click("chestButton");
		Play.Wait(1.5f);
		Assert.True(Play.Shows("MORE COINS ARE NEEDED!"));
		Play.Click("okDisplay");
		Play.Wait(1);
		Assert.False(Play.Shows("MORE COINS ARE NEEDED!"));
		Assert.False(Play.CanPress("okDisplay"));
		// Closing the popup re-enables input, so the same popup can appear again.
		Assert.True(InputManager.Instance.allowInput);
		Play.Click("chestButton");
		Play.Wait(1.5f);
		Assert.True(Play.CanPress("okDisplay"));
		Play.NoErrors();
	}

	// Job 15 rule
	[Fact]
	public void Rule_ChestWeights_EachTierDrawsSuitsByWeight_WeightZeroNever()
	{
		Play.Fresh();
		var data = PenguinData.Instance;
		const int n = 30000;
		foreach (GatchaOpening.Tier tier in Enum.GetValues(typeof(GatchaOpening.Tier)))
		{
			// Picks the weight field that matches the tier. Any tier other than Basic or Ice uses
			// the gold weight.
			Func<PenguinData.Data, float> w = tier == GatchaOpening.Tier.Basic ? d => d.normalChestWeight
				: tier == GatchaOpening.Tier.Ice ? d => d.iceChestWeight : d => d.goldChestWeight;
			float total = data.SuitData.Sum(w);
			var drawn = Enumerable.Range(0, n).Select(_ => data.GetChestPenguin(tier)).ToList();
			foreach (var d in data.SuitData)
			{
				// Each suit's share of 30000 draws must fall within ±20% of its weight over the
				// total. For example, 2 of 40 expects 0.05, so 0.04 to 0.06 passes. A weight of 0
				// gives the range [0, 0], so a single draw of that suit fails.
				float share = drawn.Count(t => t == d.suitType) / (float)n, expected = w(d) / total;
				Assert.InRange(share, expected * 0.8f, expected * 1.2f);
			}
			Assert.DoesNotContain(PenguinSuit.Type.Normal, drawn);
			Assert.DoesNotContain(PenguinSuit.Type.None, drawn);
		}
		Play.NoErrors();
	}

	// Job 15 rule
	[Fact]
	public void Rule_UnlockOwnedSuit_ReportsDuplicate_AddsNothing()
	{
		Play.Fresh();
		var suits = PenguinSuit.Instance;
		// UnlockType returns false for a new suit and true when the suit is already owned.
		Assert.False(suits.UnlockType(PenguinSuit.Type.Tux));
		Assert.True(suits.UnlockType(PenguinSuit.Type.Tux));
		// Tux appears exactly once in each list, and is gone from the locked list.
		Assert.Single(suits.unlockedSuits, PenguinSuit.Type.Tux);
		Assert.Single(suits.enabledSuits, PenguinSuit.Type.Tux);
		Assert.DoesNotContain(PenguinSuit.Type.Tux, suits.lockedSuits);
		Play.NoErrors();
	}

	// Job 15 rule
	[Fact]
	public void Rule_TooFewCoins_PurchaseRefused_WalletUnchanged()
	{
		Play.Fresh(coins: 50);
		// Both the check and the purchase refuse, and the wallet and the stored coins stay at 50.
		Assert.False(Play.Game.CanPurchase(100));
		Assert.False(Play.Game.Purchase(100));
		Assert.Equal((50, 50), (Coins, ObscuredPrefs.GetInt("coin")));
		Play.NoErrors();
	}

	// Job 17 and 22 rules
	[Fact]
	public void Rule_FailedPurchaseShowsPopup_AnotherPopupWhileUpIsDropped()
	{
		Play.Fresh();
		ProcessProducts.Instance.OnFailedPurchase();
		Play.Wait(1.5f);
		Assert.True(Play.Shows("UNFORTUNATELY THE PURCHASE HAS FAILED."));
		// A popup requested while another is showing is dropped, and the first one stays.
		GameUI.Instance.popUpPanel.BringInPopup("SECOND", "AGAIN");
		Play.Wait(1.5f);
		Assert.False(Play.Shows("SECOND") || Play.Shows("AGAIN"));
		Assert.True(Play.Shows("UNFORTUNATELY THE PURCHASE HAS FAILED."));
		Play.NoErrors();
	}
}
