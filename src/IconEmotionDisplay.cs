/*
 * Shows emotion speech bubbles and close-call icons as children of a UI panel. They are reached
 * through a singleton that is found or created lazily, and Awake replaces it with the scene
 * instance.
 */
using UnityEngine;
using Emotion = PenguinEmotion.Emotion;

public partial class IconEmotionDisplay : MonoBehaviour {

	public GameObject iconPanel;
	public GameObject closeCallIcon;

	public GameObject speechBubble;
	

	public static IconEmotionDisplay instance = null;
	public static IconEmotionDisplay Instance {
		get {
			if(instance == null) {
				var go = GameObject.Find("IconEmotionDisplay");

				if(go == null) {
					go = new GameObject("IconEmotionDisplay");
					instance = go.AddComponent<IconEmotionDisplay>();
				}
				else {
					instance = go.GetComponent<IconEmotionDisplay>();
				}
			}
			return instance;
		}
	}

	public Emotion wantedEmotion;

	void Awake()
	{
		instance = this;
	}


	public bool DisplayEmotion(GameObject pen, SpeechBubble.SpeechEmotion emo)
	{
		// The range is 0 to 9, so a bubble appears on about one call in ten, and the return value
		// says whether it did.
		var r = Random.Range(0, 10);
		if(r == 1){
			var go = Instantiate(speechBubble);
			var sb = go.GetComponent<SpeechBubble>();
			
			if(emo == SpeechBubble.SpeechEmotion.Anger){
				// About half of the anger bubbles that are shown become question marks instead.
				var rr = Random.Range(0, 2);
				if(rr == 1){
					emo = SpeechBubble.SpeechEmotion.QuestionMark;
				}	
			}

			sb.RunSpeech(pen, emo);
			go.transform.SetParent(iconPanel.transform);
			return true;
		}
		return false;

	}

	public void OnShowIconFromGame(Vector3 pos) 
	{
		// The icon is placed at the screen position of the world point.
		Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
		var go = Instantiate(closeCallIcon);
		go.transform.SetParent(iconPanel.transform);
		go.transform.position = screenPos;
	}
}
