/*
 * The first scene: a loading bar that fills, then opens GameScene (see Loading).
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneParts;

public static class LoadingScene
{
	public static void Build()
	{
		MainCamera(new Vector3(0, 0, -10), Vector3.zero, 5);
		var canvas = Canvas("Canvas").transform;

		var slider = UI("loadingSlider", canvas, 0, -600, 800, 40).gameObject.AddComponent<Slider>();
		slider.minValue = 0;
		slider.maxValue = 1;
		slider.value = 0;
		slider.interactable = false;

		var loading = Add<Loading>("Loading");
		loading.loadingSlider = slider;
		loading.loadingQuirks = Tmp("loadingQuirks", canvas, "WAKING UP THE WOBBLERS...", 0, -520);
	}
}
