/*
 * The game scene's prefabs, kept under an inactive holder so only their copies wake: the pooled
 * penguin, shadow, coin, hit and snow puff; the display and chest penguins; the three chests; the
 * speech bubble and close-call icons.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using static SceneParts;

public static partial class GameScene
{
	/// <summary>
	/// Set once by BuildPrefabs and read by the other parts: penguinPrefab, shadowPrefab,
	/// coinPrefab, hitPrefab and snowPuffPrefab go to the ObjectPooler in BuildManagers,
	/// displayPenguin becomes the camera's charObject in BuildWorld, and chestPenguin is handed to
	/// every chest by Chest.
	/// </summary>
	static GameObject penguinPrefab, shadowPrefab, coinPrefab, hitPrefab, snowPuffPrefab;
	/// <summary>
	/// speechBubble and closeCallIcon are built in BuildIcons and passed to IconEmotionDisplay in
	/// BuildUI, so the UI part must run after this one.
	/// </summary>
	static GameObject displayPenguin, chestPenguin, speechBubble, closeCallIcon;
	/// <summary>
	/// Holds one placeholder texture per PenguinEmotion.Emotion name, in enum order. Body reads
	/// indexes 0 to 12, so the enum needs at least thirteen names.
	/// </summary>
	static Texture[] eyes;

	static void BuildPrefabs()
	{
		// Every Add, Particles and Img call in this file parents to prefabs, so the holder must
		// exist before anything else here is made.
		prefabs = Inactive(Obj("Prefabs")).transform;
		var names = System.Enum.GetNames(typeof(PenguinEmotion.Emotion));
		eyes = new Texture[names.Length];
		// Each texture is a 1x1 blank carrying only the enum name, so a face can be told apart by
		// texture name alone.
		for (int i = 0; i < names.Length; i++)
			eyes[i] = new Texture2D(1, 1) { name = names[i] };

		// Penguin calls Body, which reads eyes, so the textures must be filled first.
		penguinPrefab = Penguin();

		shadowPrefab = Add<SpriteRenderer>("Shadow", prefabs).gameObject;
		shadowPrefab.tag = "Shadow";
		var shadow = shadowPrefab.AddComponent<PenguinShadow>();
		// The shadow's shadowObject and target both point back at its own GameObject, not at a
		// penguin.
		shadow.shadowObject = shadow.target = shadowPrefab;

		var coin = Add<Coin>("Coin", prefabs);
		coin.gameObject.tag = "Coin";
		Sphere(coin.gameObject, 0.8f, true);
		// coinParent is a mesh child of the coin, and the idle particles sit on the coin as well.
		coin.coinParent = Mesh("coinParent", coin.transform).gameObject;
		coin.idle = Particles("idle", coin.transform, 1, true).gameObject;
		coin.collect = Particles("collect", coin.transform, 0.5f);
		coinPrefab = coin.gameObject;

		var hit = Add<HitParticle>("Hit", prefabs);
		hit.gameObject.tag = "Hit";
		hit.hit = Particles(hit.gameObject, 1);
		hitPrefab = hit.gameObject;

		snowPuffPrefab = Particles("SnowPuff", prefabs, 0.5f).gameObject;
		snowPuffPrefab.tag = "SnowPuff";

		var display = Add<PenguinDisplay>("PenguinDisplay", prefabs);
		// The out arguments fill the display's penguinEmotion and its parent field, which is the
		// Suits holder that Body creates.
		var model = Body(display.transform, out display.penguinEmotion, out display.parent);
		// The display penguin's controller has only a "Selected" state, and its SimpleRotate sits
		// on the model, not on the root.
		display.animator = Animate(model, new RuntimeAnimatorController().AddState("Selected"));
		display.rotator = model.AddComponent<SimpleRotate>();
		display.penguinNormal = model.GetComponentInChildren<MeshRenderer>(true);
		displayPenguin = display.gameObject;

		var chest = Add<PenguinGatcha>("PenguinGatcha", prefabs);
		// The chest penguin gets a controller with no states, and the penguin model is not kept in
		// a field of its own.
		chest.animator = Animate(Body(chest.transform, out chest.penguinEmotion, out chest.parent), new RuntimeAnimatorController());
		chestPenguin = chest.gameObject;

		// Runs last, and fills speechBubble and closeCallIcon.
		BuildIcons();
	}

	/// <summary>
	/// The pooled penguin (tag Player): Rigidbody, Penguin, PenguinCollider, a small solid checkCol,
	/// a physCol off until dead, a larger trigger child for close calls, the model with its Animator
	/// and PenguinSnowPuff, and the suit parents (parent, fxParent with a Suit per type).
	/// </summary>
	static GameObject Penguin()
	{
		var pen = Add<Penguin>("Penguin", prefabs);
		var root = pen.gameObject;
		root.tag = "Player";
		pen.rb = root.AddComponent<Rigidbody>();
		pen.rb.useGravity = false;
		// Gravity is off and rotation is frozen on every axis, so physics forces never tip the
		// penguin over.
		pen.rb.constraints = RigidbodyConstraints.FreezeRotation;
		root.AddComponent<PenguinCollider>().penguin = pen;
		var check = Sphere(root, 0.4f);
		check.center = new Vector3(0, 0.5f, 0);
		// physCol (radius 0.5) is slightly larger than checkCol (0.4), and it shares checkCol's
		// centre at half a unit up.
		var phys = Sphere(root, 0.5f);
		phys.center = check.center;
		phys.enabled = false;
		pen.checkCol = check;
		pen.physCol = phys;
		// The close-call sphere, with radius 1.5, is placed on its own child at the same centre as
		// checkCol.
		Sphere(Obj("closeCallTrigger", root.transform, check.center), 1.5f, true);
		pen.shadowForObj = root;

		var model = Body(root.transform, out pen.penguinEmotion, out pen.parent);
		// Both suit and parent refer to the same Suits holder returned by Body.
		pen.suit = pen.parent;
		pen.penguinNormal = model.GetComponentInChildren<MeshRenderer>(true);
		// The Fall state carries a fresh PenguinBehavior instance. Walk, Lag and Dead carry none.
		pen.animator = Animate(model, new RuntimeAnimatorController().AddState("Walk").AddState("Lag")
			.AddState("Fall", ScriptableObject.CreateInstance<PenguinBehavior>()).AddState("Dead"));
		model.AddComponent<PenguinSnowPuff>().penguin = pen;
		pen.rotator = model.AddComponent<SimpleRotate>();
		pen.rotator.Speed = 20;

		pen.fxParent = Obj("fxParent", root.transform);
		// Builds one Suit child per PenguinSuit.Type, each with its own TrailRenderer and running
		// particles. Only the Normal suit is stored as currentSuit.
		foreach (PenguinSuit.Type t in System.Enum.GetValues(typeof(PenguinSuit.Type)))
		{
			var s = Add<Suit>(t.ToString(), pen.fxParent.transform);
			s.trail = s.gameObject.AddComponent<TrailRenderer>();
			s.running = Particles(s.gameObject, 1, true);
			if (t == PenguinSuit.Type.Normal)
				pen.currentSuit = s;
		}
		// Copies the trail and running particles from the Normal suit, so the penguin starts with
		// them.
		pen.trail = pen.currentSuit.trail;
		pen.running = pen.currentSuit.running;
		return root;
	}

	/// <summary>A penguin model: a blank body, eyes under PenguinEmotion, and a suit parent with an inactive child per suit type.</summary>
	static GameObject Body(Transform parent, out PenguinEmotion emotion, out GameObject suits)
	{
		var model = Obj("Model", parent);
		// The body mesh is raised by 0.5, which matches the collider centre used in Penguin.
		Mesh("Body", model.transform, new Vector3(0, 0.5f, 0));
		var e = emotion = model.AddComponent<PenguinEmotion>();
		// The two eyes mirror each other at x ±0.15, at height 0.8 and 0.3 forward.
		e.eyeMeshOne = Mesh("eyeOne", model.transform, new Vector3(-0.15f, 0.8f, 0.3f));
		e.eyeMeshTwo = Mesh("eyeTwo", model.transform, new Vector3(0.15f, 0.8f, 0.3f));
		e.eyeOne = e.eyeMeshOne.gameObject;
		e.eyeTwo = e.eyeMeshTwo.gameObject;
		// These indexes assume PenguinEmotion.Emotion lists the faces in this order. Each texture
		// is named after its enum entry, so reordering the enum would hand a field a texture named
		// for a different face.
		e.normal = eyes[0]; e.dead = eyes[1]; e.evil = eyes[2]; e.flat = eyes[3]; e.heart = eyes[4];
		e.money = eyes[5]; e.narrow = eyes[6]; e.sad = eyes[7]; e.silly = eyes[8]; e.sleep = eyes[9];
		e.smile = eyes[10]; e.tear = eyes[11]; e.yeah = eyes[12];
		suits = Obj("Suits", model.transform);
		foreach (PenguinSuit.Type t in System.Enum.GetValues(typeof(PenguinSuit.Type)))
			Inactive(Mesh(t.ToString(), suits.transform).gameObject);
		return model;
	}

	static Animator Animate(GameObject go, RuntimeAnimatorController controller)
	{
		var a = go.AddComponent<Animator>();
		a.runtimeAnimatorController = controller;
		return a;
	}

	static GameObject Chest(string name, GatchaOpening.Tier tier, string title, string subTitle)
	{
		var c = Scaled(Add<GatchaOpening>(name, prefabs), 0);
		c.CurrentTier = tier;
		c.chestTitle = title;
		c.chestSubTitle = subTitle;
		// Each chest spawns chestPenguin, so Chest only works once BuildPrefabs has set that
		// field. BuildWorld makes these calls.
		c.penguinPrefab = chestPenguin;
		c.renderer = Mesh("Chest", c.transform);
		c.animator = Animate(c.gameObject, new RuntimeAnimatorController().AddState("Open"));
		// The penguin spawn point sits half a unit above the chest.
		c.spawnPoint = Obj("spawnPoint", c.transform, new Vector3(0, 0.5f, 0));
		c.rayObject = Obj("rayObject", c.transform).transform;
		return c.gameObject;
	}

	/// <summary>The speech bubble with its five Run* icons (hidden until shown) and the close-call icon.</summary>
	static void BuildIcons()
	{
		var sb = Scaled(Img("SpeechBubble", prefabs, 0, 0, 120, 120), 0).gameObject.AddComponent<SpeechBubble>();
		sb.image = sb.GetComponent<Image>();
		var t = sb.transform;
		// Every icon is made inactive by Icon. Exclaim and dots pass 0 to Dot, while question,
		// anger and music pass 1.
		sb.exclaim = Icon<RunExclaim>("exclaim", t);
		sb.exclaim.imageOne = Dot("imageOne", sb.exclaim, 0);
		sb.exclaim.imageTwo = Dot("imageTwo", sb.exclaim, 0);
		sb.question = Icon<RunQuestion>("question", t);
		sb.question.imageOne = Dot("imageOne", sb.question, 1);
		sb.anger = Icon<RunAnger>("anger", t);
		sb.anger.imageOne = Dot("imageOne", sb.anger, 1);
		sb.music = Icon<RunMusic>("music", t);
		sb.music.imageOne = Dot("imageOne", sb.music, 1);
		// Only the music icon's dot gets a DOTweenPath.
		sb.music.imageOne.gameObject.AddComponent<DOTweenPath>();
		sb.dots = Icon<RunDots>("dots", t);
		sb.dots.imageOne = Dot("imageOne", sb.dots, 0);
		sb.dots.imageTwo = Dot("imageTwo", sb.dots, 0);
		sb.dots.imageThree = Dot("imageThree", sb.dots, 0);
		speechBubble = sb.gameObject;

		var cc = Scaled(Img("CloseCallIcon", prefabs, 0, 0, 160, 80), 0);
		cc.gameObject.AddComponent<CloseCall>().image = cc;
		// At 300 wide, the label is wider than its 160-wide icon, so it reaches past both sides.
		Tmp("CloseCallText", cc.transform, "CLOSE CALL! +5", 0, 0, 300, 80);
		closeCallIcon = cc.gameObject;
	}

	static T Icon<T>(string name, Transform parent) where T : Component
	{
		// Builds a 100x100 UI object, deactivates it, and then adds T, so the component starts on
		// an inactive object.
		return Inactive(UI(name, parent, 0, 0, 100, 100).gameObject).AddComponent<T>();
	}

	static Image Dot(string name, Component parent, float scale)
	{
		// Builds a 30x30 image under the given component's transform and passes scale on to
		// Scaled.
		return Scaled(Img(name, parent.transform, 0, 0, 30, 30), scale);
	}
}
