/*
 * The game scene, built in code as the scene file did: the managers, the camera with its menu
 * props, the crossing with its four lanes, the data and the music. The prefabs are in
 * GameScene.Prefabs.cs, the UI in GameScene.UI.cs. Art is a blank placeholder.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Purchasing;
using static SceneParts;

public static partial class GameScene
{
	// Shared between the parts while Build runs.
	static Transform prefabs;
	/// <summary>
	/// Filled during Build and read by later steps: camItems and environment by BuildUI, products
	/// and tunables by Character in the UI part.
	/// </summary>
	static CameraItemHandle camItems;
	static GameObject environment;
	static ProcessProducts products;
	static Tunables tunables;

	public static void Build()
	{
		// BuildPrefabs must come first, because BuildWorld needs displayPenguin and chestPenguin
		// and BuildManagers pools the prefabs. BuildWorld and BuildManagers in turn fill the
		// fields that BuildUI reads.
		BuildPrefabs();
		BuildWorld();
		BuildManagers();
		BuildUI();
	}

	static void BuildWorld()
	{
		// Straight down on the crossing, turned 45 degrees so the four lanes run to the corners.
		var cam = MainCamera(new Vector3(0, 30, 0), new Vector3(90, 45, 0), 20);
		var ci = camItems = cam.gameObject.AddComponent<CameraItemHandle>();
		var ct = cam.transform;
		// Uses the height given by CameraItemHandle's own charDisplayHeight field.
		ci.charParent = Obj("charParent", ct, new Vector3(0, ci.charDisplayHeight, 0));
		ci.charObject = displayPenguin;
		ci.Zzz = Obj("Zzz", ct, new Vector3(1, 3, 5));
		var z = ci.Zzz.AddComponent<SleepZ>();
		z.ZOne = Mesh("ZOne", ci.Zzz.transform).gameObject;
		z.ZTwo = Mesh("ZTwo", ci.Zzz.transform).gameObject;
		z.ZThree = Mesh("ZThree", ci.Zzz.transform).gameObject;
		// The backdrops sit 25 units along the camera's forward axis. charBG starts fully
		// transparent and all three start inactive.
		var bg = Add<SpriteRenderer>("charBG", ct, new Vector3(0, 0, 25));
		bg.color = new Color(1, 1, 1, 0);
		ci.charBG = Inactive(bg.gameObject);
		ci.settingBG = Inactive(Mesh("settingBG", ct, new Vector3(0, 0, 25)).gameObject);
		ci.gatchaBG = Inactive(Mesh("gatchaBG", ct, new Vector3(0, 0, 25)).gameObject);
		ci.circleRay = Scaled(Mesh("circleRay", ct, new Vector3(0, 2, 8)), 0).gameObject;
		var spin = Add<SimpleRotate>("circleRotate", ct, new Vector3(0, 2, 9));
		spin.Run = true;
		spin.Speed = 1;
		ci.circleRotate = Inactive(spin.gameObject);
		ci.settingsCharParent = Obj("settingsCharParent", ct, new Vector3(0, -6, 5)).transform;
		// Places five slots at x -8, -4, 0, 4 and 8 under settingsCharParent.
		for (int i = 0; i < 5; i++)
			Obj("settingChar" + i, ci.settingsCharParent, new Vector3(-8 + 4 * i, 0, 0));
		ci.gatchaParents = new List<GameObject>();
		// Places three chest slots at x -6, 0 and 6, each 10 ahead of the camera.
		for (int i = 0; i < 3; i++)
			ci.gatchaParents.Add(Obj("gatchaParent" + i, ct, new Vector3(-6 + 6 * i, 0, 10)));
		ci.gatchaBoxOpen = Obj("gatchaBoxOpen", ct, new Vector3(0, -2, 10));
		ci.penguinFlyTo = Obj("penguinFlyTo", ct, new Vector3(0, 2, 6));
		ci.gatchaBoxBasic = Chest("gatchaBoxBasic", GatchaOpening.Tier.Basic, "BASIC CHEST", "MOSTLY COMMON WOBBLERS");
		ci.gatchaBoxIce = Chest("gatchaBoxIce", GatchaOpening.Tier.Ice, "ICE CHEST", "BETTER ODDS OF RARE WOBBLERS");
		ci.gatchaBoxGold = Chest("gatchaBoxGold", GatchaOpening.Tier.Gold, "GOLD CHEST", "THE RAREST WOBBLERS");

		var light = Obj("Directional Light", null, new Vector3(0, 10, 0));
		light.transform.eulerAngles = new Vector3(50, -30, 0);
		// The light object is assigned as its own RenderGlobals.SpecLight.
		light.AddComponent<RenderGlobals>().SpecLight = light;

		environment = Obj("Environment");
		Mesh("Road", environment.transform);
		Mesh("Sidewalks", environment.transform);

		// Lanes 14 units out, facing the crossing, in TrackType order; opposite lanes 2 apart.
		var spawner = Add<SpawnManager>("SpawnManager");
		// The list order is the lane order. For example, ZD at (1, 0, 14) with yaw 180 faces -z,
		// back toward the centre.
		spawner.SpawnPoints = new List<GameObject>
		{
			Lane("ZD", spawner.transform, new Vector3(1, 0, 14), 180),
			Lane("ZU", spawner.transform, new Vector3(-1, 0, -14), 0),
			Lane("XR", spawner.transform, new Vector3(-14, 0, 1), 90),
			Lane("XL", spawner.transform, new Vector3(14, 0, -1), 270),
		};

		// Coins appear on the four sidewalk corners (children of CoinSpawner).
		var coins = Add<CoinSpawner>("CoinSpawner");
		coins.CoinObject = coinPrefab;
		for (int i = 0; i < 4; i++)
			Obj("CoinSpawn" + i, coins.transform, new Vector3(i < 2 ? 4 : -4, 0.5f, i % 2 == 0 ? 4 : -4));
	}

	static GameObject Lane(string name, Transform parent, Vector3 pos, float yaw)
	{
		var go = Obj(name, parent, pos);
		// Yaw is set as a local angle, so it is measured against SpawnManager's rotation.
		go.transform.localEulerAngles = new Vector3(0, yaw, 0);
		return go;
	}

	static void BuildManagers()
	{
		var gm = Add<GameManager>("GameManager");
		gm.gameSnowEffect = Particles("GameSnow", null, 5, true).gameObject;
		// Both snow systems are made, but the menu snow starts inactive.
		gm.menuSnowEffect = Inactive(Particles("MenuSnow", null, 5, true).gameObject);
		gm.flyToTarget = Obj("flyToTarget", null, new Vector3(1.5f, 1, 16));
		gm.audioPlayer = Audio();

		Add<AdManager>("AdManager");
		Add<DifficultyManager>("DifficultyManager");
		Add<InputManager>("InputManager");
		Add<PowerUpManager>("PowerUpManager");
		Add<VibrationManager>("VibrationManager");

		var tun = tunables = Add<Tunables>("Tunables");
		tun.commonTabColor = new Color(0.55f, 0.75f, 0.95f);
		tun.rareTabColor = new Color(0.45f, 0.85f, 0.45f);
		tun.superTabColor = new Color(1f, 0.8f, 0.2f);
		// Sets the rarity tab colours that Character reads through GetRarityTabColor.
		tun.otherGatchaBoxScaleSize = 0.5f;

		var suits = Add<PenguinSuit>("PenguinSuit");
		// The suit data lives on the same object as PenguinSuit.
		Suits(suits.gameObject.AddComponent<PenguinData>());

		var iap = Obj("IAP Listener");
		var listener = iap.AddComponent<IAPListener>();
		products = iap.AddComponent<ProcessProducts>();
		// Purchase results go to the same ProcessProducts as the BUY button in the character
		// panel.
		listener.onPurchaseComplete.AddListener(products.OnPurchasedItem);
		listener.onPurchaseFailed.AddListener((p, r) => products.OnFailedPurchase());

		var pooler = Add<ObjectPooler>("ObjectPooler");
		// Holds 20 penguins, 20 shadows, 6 coins, 2 hits and 6 snow puffs. Pool sets shouldExpand
		// on every entry.
		pooler.itemsToPool = new List<ObjectPoolItem>
		{
			Pool(penguinPrefab, 20), Pool(shadowPrefab, 20), Pool(coinPrefab, 6), Pool(hitPrefab, 2), Pool(snowPuffPrefab, 6),
		};
	}

	static ObjectPoolItem Pool(GameObject prefab, int amount)
	{
		return new ObjectPoolItem { objectToPool = prefab, amountToPool = amount, shouldExpand = true };
	}

	/// <summary>One entry per suit in enum order; Normal never comes from a chest.</summary>
	static void Suits(PenguinData data)
	{
		// Each character is picked by the suit's enum value: index 0 gives '-', and a value
		// reading 'C' gives COMMON with weights 10, 6 and 2 for the normal, ice and gold chests.
		const string rarity = "-CCCCRUCUCURRUURRUC"; // by PenguinSuit.Type: Common, Uncommon, Rare, '-' not in chests
		data.SuitData = new List<PenguinData.Data>();
		foreach (PenguinSuit.Type t in System.Enum.GetValues(typeof(PenguinSuit.Type)))
		{
			// A value outside the string falls back to '-', which maps to COMMON rarity with no
			// chest weights set here.
			char r = (int)t >= 0 && (int)t < rarity.Length ? rarity[(int)t] : '-';
			// Normal is named MR. WOBBLE, and every other suit gets its enum name in upper case.
			var d = new PenguinData.Data { suitType = t, name = t == PenguinSuit.Type.Normal ? "MR. WOBBLE" : t.ToString().ToUpper() };
			d.rarity = r == 'U' ? PenguinData.Rarity.UNCOMMON : r == 'R' ? PenguinData.Rarity.RARE : PenguinData.Rarity.COMMON;
			if (r == 'C')
				{ d.normalChestWeight = 10; d.iceChestWeight = 6; d.goldChestWeight = 2; }
			else if (r == 'U')
				{ d.normalChestWeight = 4; d.iceChestWeight = 8; d.goldChestWeight = 6; }
			else if (r == 'R')
				{ d.normalChestWeight = 1; d.iceChestWeight = 3; d.goldChestWeight = 8; }
			data.SuitData.Add(d);
		}
	}

	/// <summary>Silent tracks of a minute, so one ends and the next starts; a mixer with the two levels.</summary>
	static AudioPlayer Audio()
	{
		var ap = Add<AudioPlayer>("AudioPlayer");
		// The AudioMixer is given the two level names, and MixVolume gets the same mixer.
		ap.masterMixer = new AudioMixer("musicVolume", "fxVolume");
		ap.gameObject.AddComponent<MixVolume>().mainMixer = ap.masterMixer;
		ap.menuMusic = new List<AudioSource> { Track(ap, "MenuMusic1", 60), Track(ap, "MenuMusic2", 60) };
		ap.gameMusic = new List<AudioSource> { Track(ap, "GameMusic1", 60), Track(ap, "GameMusic2", 60) };
		ap.title = Track(ap, "Title", 3);
		return ap;
	}

	static AudioSource Track(AudioPlayer ap, string name, int seconds)
	{
		var s = Add<AudioSource>(name, ap.transform);
		// AudioClip.Create takes a length in samples, so 60 seconds at 44100 Hz mono gives
		// 2,646,000 samples. The final false means the clip is not streamed.
		s.clip = AudioClip.Create(name, seconds * 44100, 1, 44100, false);
		return s;
	}
}
