/*
 * Shapes the scenes repeat: plain and UI objects, texts, buttons, panels, blank art.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public static class SceneParts
{
	/// <summary>A plain object under parent (or a root) at a local position.</summary>
	public static GameObject Obj(string name, Transform parent = null, Vector3 pos = default(Vector3))
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		go.transform.localPosition = pos;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null, Vector3 pos = default(Vector3)) where T : Component
	{
		return Obj(name, parent, pos).AddComponent<T>();
	}

	public static GameObject Inactive(GameObject go)
	{
		go.SetActive(false);
		return go;
	}

	public static T Scaled<T>(T c, float s) where T : Component
	{
		c.transform.localScale = Vector3.one * s;
		return c;
	}

	public static Material Mat()
	{
		return new Material(Shader.Find("Standard"));
	}

	/// <summary>A blank mesh: an object with a MeshRenderer and its own placeholder material.</summary>
	public static MeshRenderer Mesh(string name, Transform parent, Vector3 pos = default(Vector3))
	{
		var r = Add<MeshRenderer>(name, parent, pos);
		r.sharedMaterial = Mat();
		return r;
	}

	/// <summary>A particle system on its own object; a looping one plays on awake.</summary>
	public static ParticleSystem Particles(string name, Transform parent, float duration, bool loop = false)
	{
		var ps = Particles(Obj(name, parent), duration, loop);
		var main = ps.main;
		main.playOnAwake = loop;
		return ps;
	}

	public static ParticleSystem Particles(GameObject go, float duration, bool loop = false)
	{
		var ps = go.AddComponent<ParticleSystem>();
		var main = ps.main;
		main.duration = duration;
		main.loop = loop;
		return ps;
	}

	public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
	{
		var c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	// ---------------------------------------------------------------- UI

	/// <summary>A UI object: RectTransform of size w x h at anchored position x, y of its parent.</summary>
	public static RectTransform UI(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		var rt = new GameObject(name, typeof(RectTransform)).GetComponent<RectTransform>();
		rt.SetParent(parent, false);
		rt.sizeDelta = new Vector2(w, h);
		rt.anchoredPosition = new Vector2(x, y);
		return rt;
	}

	public static Image Img(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100)
	{
		return UI(name, parent, x, y, w, h).gameObject.AddComponent<Image>();
	}

	public static TextMeshProUGUI Tmp(string name, Transform parent, string text, float x = 0, float y = 0, float w = 600, float h = 80)
	{
		var t = UI(name, parent, x, y, w, h).gameObject.AddComponent<TextMeshProUGUI>();
		t.text = text;
		return t;
	}

	public static Text Txt(string name, Transform parent, string text, float x = 0, float y = 0)
	{
		var t = UI(name, parent, x, y, 600, 80).gameObject.AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A button: an Image, a Button calling onClick and, with a label, a text child.</summary>
	public static Button Btn(string name, Transform parent, float x, float y, UnityAction onClick, string label = null, float scale = 1)
	{
		var img = Img(name, parent, x, y, 240, 120);
		var b = img.gameObject.AddComponent<Button>();
		b.targetGraphic = img;
		if (onClick != null)
			b.onClick.AddListener(onClick);
		if (label != null)
			Tmp(name + "Label", img.transform, label, 0, 0, 240, 120);
		img.transform.localScale = Vector3.one * scale;
		return b;
	}

	/// <summary>A full-screen CanvasGroup, shown or hidden (alpha, interactable, blocksRaycasts).</summary>
	public static CanvasGroup Group(string name, Transform parent, bool shown)
	{
		var g = UI(name, parent, 0, 0, 1080, 1920).gameObject.AddComponent<CanvasGroup>();
		g.alpha = shown ? 1 : 0;
		g.interactable = shown;
		g.blocksRaycasts = shown;
		return g;
	}

	/// <summary>The root of a scene's UI: a 1080 x 1920 overlay canvas centred on the screen.</summary>
	public static Canvas Canvas(string name)
	{
		var rt = UI(name, null, 0, 0, 1080, 1920);
		rt.position = new Vector3(540, 960, 0);
		var c = rt.gameObject.AddComponent<Canvas>();
		c.renderMode = RenderMode.ScreenSpaceOverlay;
		return c;
	}

	/// <summary>An orthographic camera tagged MainCamera.</summary>
	public static Camera MainCamera(Vector3 pos, Vector3 euler, float size)
	{
		var cam = Add<Camera>("Main Camera", null, pos);
		cam.gameObject.tag = "MainCamera";
		cam.transform.eulerAngles = euler;
		cam.orthographic = true;
		cam.orthographicSize = size;
		cam.gameObject.AddComponent<AudioListener>();
		return cam;
	}
}
