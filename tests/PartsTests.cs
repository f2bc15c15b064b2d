/*
 * Exercises single parts of the game through Play and the engine stubs. It checks the IAP demo's
 * store setup, a declined buy, a restore and a paid buy, read back from the Debug log, then
 * speech-bubble icons and eye textures, and which effect behaviours appear across the menu screens
 * and a round. It also covers the material factory, the arrow-key wheel controller and an
 * image-effect base class. The IAP test swaps the shared Debug.logWriter and FakeStore.Paid and
 * restores both in finally, and most tests end with Play.NoErrors so that any engine error fails
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PartsTests
{
	// Job 25
	[Fact]
	public void Job25_IAPDemoSetsUpStoreFromCatalog_BuyDeclined_Restores_Tux2Fulfilled()
	{
		// Debug output goes into a StringWriter so the purchase messages can be searched, and
		// finally restores the old writer for later tests.
		var old = Debug.logWriter;
		var log = new StringWriter();
		Debug.logWriter = log;
		try
		{
			Play.Fresh();
			Play.Click("IAPDemoButton");
			Play.Wait(1);
			Assert.Equal("IAP Demo", SceneManager.GetActiveScene().name);
			// The controller is read by reflection from a private static field of Purchaser, so
			// renaming that field or making it an instance field breaks this line.
			var store = (IStoreController)typeof(CompleteProject.Purchaser).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			// The store's products must match the default catalog's valid products in the same
			// order.
			Assert.Equal(ProductCatalog.LoadDefaultCatalog().allValidProducts.Select(p => p.id), store.products.all.Select(p => p.definition.id));
			Play.Click("BuyButton");
			Play.Wait(0.5f);
			Assert.Contains("'com.dralavia.wobble.tux', PurchaseFailureReason: PaymentDeclined", log.ToString());
			Play.Click("RestoreButton");
			Play.Wait(1);
			Assert.Contains("RestorePurchases continuing: ", log.ToString());
			// Paid is switched on before the second buy, which must then log success instead of
			// the decline seen above, and finally clears it again.
			FakeStore.Paid = true;
			Play.Click("Tux2Button");
			Play.Wait(0.5f);
			Assert.Contains("You Got Money!", log.ToString());
			Play.NoErrors();
		}
		finally
		{
			FakeStore.Paid = false;
			Debug.logWriter = old;
		}
	}

	// Job 27
	[Fact]
	public void Job27_SpeechBubblesRunTheirIcons_EyesShowTheEmotion()
	{
		Play.Fresh();
		var pen = Play.Penguins().Last();
		// Each emotion is retried until DisplayEmotion returns true, and the test fails after
		// about 100 refusals.
		foreach (SpeechBubble.SpeechEmotion emo in Enum.GetValues(typeof(SpeechBubble.SpeechEmotion)))
			for (int i = 0; !IconEmotionDisplay.Instance.DisplayEmotion(pen.gameObject, emo); i++)
				Assert.True(i < 100);
		// Five bubbles are expected, each with exactly one child image named imageOne, and all
		// must hang under iconPanel.
		var ones = Engine.All<SpeechBubble>().Select(b => b.GetComponentsInChildren<Image>().Single(i => i.name == "imageOne").transform).ToArray();
		Assert.Equal(5, ones.Length);
		Assert.All(Engine.All<SpeechBubble>(), b => Assert.Equal("iconPanel", b.transform.parent.name));
		// Each icon's starting scale and rotation are kept, and over 60 frames every one of the
		// five must differ from it at least once, which shows its animation runs.
		var before = ones.Select(t => (t.localScale, t.localEulerAngles)).ToArray();
		var moved = new HashSet<Transform>();
		for (int f = 0; f < 60; f++)
		{
			Engine.RunFrame();
			moved.UnionWith(ones.Where((t, i) => (t.localScale, t.localEulerAngles) != before[i]));
		}
		Assert.Equal(5, moved.Count);
		Play.Wait(3);
		// Three seconds later every bubble must have gone.
		Assert.Empty(Engine.All<SpeechBubble>());
		var eyes = pen.penguinEmotion;
		foreach (PenguinEmotion.Emotion e in Enum.GetValues(typeof(PenguinEmotion.Emotion)))
		{
			eyes.SetEmotion(e);
			// Both eye materials must carry a main texture named exactly as the emotion value.
			Assert.Equal(e + " " + e, eyes.eyeMeshOne.material.mainTexture.name + " " + eyes.eyeMeshTwo.material.mainTexture.name);
		}
		Play.NoErrors();
	}

	// Job 28
	[Fact]
	public void Job28_EffectsRunInMenuRoundChestsAndCharacters()
	{
		// Each of these effect types must be seen alive at some point of the walk through the menu
		// screens and a round.
		var types = new[] { typeof(Wobble), typeof(UIScaleWobble), typeof(RandomWobble), typeof(SleepZ), typeof(ResetColor), typeof(RenderGlobals), typeof(SimpleRotate), typeof(HitParticle), typeof(Suit), typeof(FPS) };
		var seen = new HashSet<Type>();
		// Samples the live MonoBehaviour types every half second, so a span that is not a multiple
		// of 0.5 rounds up to the next half-second step.
		void Watch(float seconds)
		{
			for (; seconds > 0; seconds -= 0.5f)
			{
				Play.Wait(0.5f);
				seen.UnionWith(Engine.All<MonoBehaviour>().Select(m => m.GetType()).Intersect(types));
			}
		}
		Play.Fresh(coins: 100);
		// Each pair waits the given seconds on the current screen, then presses the named button,
		// and the last press starts a round.
		foreach (var (button, seconds) in new[] { ("gatchaButton", 2), ("chestButton", 2), ("gatchaBack", 6), ("charButton", 2), ("iapHomeButton", 2), ("playButton", 2) })
		{
			Watch(seconds);
			Play.Click(button);
		}
		// Watches for up to 60 half-second steps, 30 seconds, or until the round is over, then two
		// seconds more.
		for (int i = 0; i < 60 && Play.Game.currentState != GameManager.State.Over; i++)
			Watch(0.5f);
		Watch(2);
		// Both lists are sorted by name so order does not matter, and any listed type never seen
		// fails the test.
		Assert.Equal(types.OrderBy(t => t.Name), seen.OrderBy(t => t.Name));
		Play.NoErrors();
	}

	// Job 29
	[Fact]
	public void Job29_MaterialFactoryKeepsOnePerShader_UnknownThrows_DisposeDestroys()
	{
		var f = new MaterialFactory();
		var std = f.Get("Standard");
		// The same shader name returns the same cached material.
		Assert.Same(std, f.Get("Standard"));
		Assert.Equal("Standard", std.shader.name);
		var blit = f.Get("Hidden/BlitCopy");
		Assert.Equal("PostFX - BlitCopy", blit.name);
		Assert.NotSame(std, blit);
		// An unknown shader throws both times it is asked for, so a failed lookup keeps failing.
		Assert.Throws<ArgumentException>(() => f.Get("Hidden/Nope"));
		Assert.Throws<ArgumentException>(() => f.Get("Hidden/Nope"));
		f.Dispose();
		// Dispose destroys the cached materials, and Unity's overloaded == makes a destroyed
		// object compare equal to null.
		Assert.True(std == null && blit == null);
		// After Dispose the cache no longer holds the old material, so Get builds a new one.
		Assert.NotSame(std, f.Get("Standard"));
	}

	// Job 29
	[Fact]
	public void Job29_WheelSpinsWithArrowKeysAndFeedsItsMotionAmount()
	{
		Engine.Reset();
		var go = new GameObject("Wheel");
		var rb = go.AddComponent<Rigidbody>();
		rb.useGravity = false;
		var wheel = go.AddComponent<ExampleWheelController>();
		wheel.acceleration = 20;
		wheel.motionVectorRenderer = go.AddComponent<MeshRenderer>();
		// Reads what the controller writes into the renderer's material, and .material makes the
		// renderer's own copy on first read.
		float Amount() => wheel.motionVectorRenderer.material.GetFloat("_MotionAmount");
		Input.SimulateKey(KeyCode.UpArrow, true);
		// One second of UpArrow at acceleration 20 gives an x spin near -20 and a motion amount
		// near 0.2, one hundredth of its size with the sign flipped.
		Engine.Run(1);
		Assert.InRange(rb.angularVelocity.x, -21f, -19f);
		Assert.InRange(Amount(), 0.19f, 0.21f);
		Assert.NotEqual(Quaternion.identity, go.transform.rotation);
		// Five more seconds would reach -120 at that rate, but the spin tops out near -100 and the
		// amount clamps at 0.25.
		Engine.Run(5);
		Assert.InRange(rb.angularVelocity.x, -101f, -100f);
		Assert.Equal(0.25f, Amount());
		Input.SimulateKey(KeyCode.UpArrow, false);
		Input.SimulateKey(KeyCode.DownArrow, true);
		// Seven seconds of DownArrow turn the spin past +25 and clamp the amount at -0.25.
		Engine.Run(7);
		Assert.True(rb.angularVelocity.x > 25);
		Assert.Equal(-0.25f, Amount());
		Play.NoErrors();
	}

	/// <summary>
	/// Opens IEBase's protected shader, material and camera to the test, and Use sets the shader
	/// before reading the material.
	/// </summary>
	class Effect : BrateLor.Shaders.ImageEffects.IEBase
	{
		public Material Use(Shader s) { shader = s; return material; }
		public Camera Cam => camera;
	}

	// Job 29
	[Fact]
	public void Job29_ImageEffectBuildsOneHiddenMaterial_FindsItsCamera_DisablingDestroysIt()
	{
		Engine.Reset();
		var go = new GameObject("Effect");
		var cam = go.AddComponent<Camera>();
		var fx = go.AddComponent<Effect>();
		var shader = Shader.Find("Hidden/BlitCopy");
		var m = fx.Use(shader);
		// Asking again with the same shader returns the same material, not a new one.
		Assert.Same(m, fx.Use(shader));
		Assert.Same(shader, m.shader);
		Assert.Equal(HideFlags.HideAndDontSave, m.hideFlags);
		Assert.Same(cam, fx.Cam);
		// Disabling the component destroys its material, so the old reference equals null and the
		// next Use builds another.
		fx.enabled = false;
		Assert.True(m == null);
		Assert.NotSame(m, fx.Use(shader));
		Play.NoErrors();
	}
}
