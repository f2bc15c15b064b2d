/*
 * Shows a loading bar that fills over loadingInterval seconds while GameScene loads in the
 * background with activation held back. Once the bar is full and loadingReady is set, the scene is
 * allowed to activate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	public Slider loadingSlider;
	public TextMeshProUGUI loadingQuirks;

	AsyncOperation ao;

	public float loadingValue = 0f;
	public bool loadingReady = true;

	public float loadingInterval = 2f;

	// Use this for initialization
	void Start () {
		StartCoroutine(AsynchronousLoad("GameScene"));
	}
	
	// Update is called once per frame
	void Update () {

		// With the default interval of 2, the bar fills in 2 seconds.
		loadingValue += Time.deltaTime * 1f / loadingInterval;
		loadingSlider.value = loadingValue;

		if(loadingValue >= 1f) {
			if(loadingReady)
				ao.allowSceneActivation = true;
		}
		
	}

	IEnumerator AsynchronousLoad (string scene) {
		yield return null;

		ao = SceneManager.LoadSceneAsync(scene);
		ao.allowSceneActivation = false;

		while (!ao.isDone) {

        	if(ao.progress >= 0.9f) {
        		loadingReady = true;
        	}

        	yield return null;
    	}
    }	
}
