/*
 * Routes input each frame. First-time-play start taps and tutorial dialog clicks go to GameManager
 * and GameUI. Touches that hit a rigidbody tagged Player become drag events on that Penguin. Mouse
 * input is forwarded to GameUI only in the Playing state. Each finger's Penguin is kept in a
 * dictionary from the touch's Began phase until it Ends or is Canceled.
 */
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviour {

	public enum State {
		Menu,
		Playing
	}
	public static InputManager instance = null;
	public static InputManager Instance {
		get {
			if(instance == null) {
				var go = GameObject.Find("InputManager");

				if(go == null) {
					go = new GameObject("InputManager");
					instance = go.AddComponent<InputManager>();
				}
				else {
					instance = go.GetComponent<InputManager>();
				}
			}
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}

	public State currentState;

	// Use this for initialization
	void Start () {
		
	}

	public void SetState(State state)
	{
		currentState = state;
	}



	public bool allowInput = true;

	/// <summary>
	/// Keyed by fingerId so that each finger keeps dragging the penguin it first touched, even with
	/// several fingers down.
	/// </summary>
	Dictionary<int, Penguin> TouchToPenguins = new Dictionary<int, Penguin> ();

	// Update is called once per frame
	void Update () {
		if(GameManager.Instance.IsFirstTimePlaying() && GameManager.Instance.ftpAllowInput) {
			if(Input.touches.Length > 0 || Input.GetMouseButtonUp(0)) {
				GameUI.Instance.OnStartGame();
			}
		}

		if(GameManager.Instance.isFTE || GameManager.Instance.firstTimePlaying) {
			if(GameManager.Instance.currentFTEState == GameManager.FTEState.Dialog) {
				if(Input.GetMouseButtonUp(0)) {
					GameManager.Instance.IncrementFTEDialog();
				}
			}
			
		}

	 	foreach (Touch t in Input.touches)
		{
			Ray ray = Camera.main.ScreenPointToRay(t.position);
			RaycastHit hit;
		    switch (t.phase)
		    {
		        case TouchPhase.Began:
		            // Only hits within 100 units that have a rigidbody count.
		            if (Physics.Raycast(ray, out hit, 100f) && hit.rigidbody != null)
					{
						if (hit.transform.tag == "Player") 
						{
							Penguin penguin = hit.transform.GetComponent<Penguin>();
							TouchToPenguins [t.fingerId] = penguin;
							penguin.OnDown (t.position);
						}
					}
		        break;

		        case TouchPhase.Moved:
		            if (TouchToPenguins.ContainsKey(t.fingerId)) {
						TouchToPenguins[t.fingerId].OnDrag (t.position);            
					}
		        break;

		        case TouchPhase.Ended:
		        case TouchPhase.Canceled:
		            // Removing an untracked finger does nothing, because Dictionary.Remove just
		            // returns false.
		            TouchToPenguins.Remove(t.fingerId);
		        break;
		    }
		}

		if(currentState == InputManager.State.Playing) {
			if(Input.GetMouseButton(0)) {
				GameUI.Instance.OnInputPosition(Input.mousePosition);
			}

			if(Input.GetMouseButtonUp(0)) {
				GameUI.Instance.OnInputUp();
			}
		}
		else {
			// Outside the Playing state, input-up is sent to GameUI every frame.
			GameUI.Instance.OnInputUp();
		}

		// During the NoCrash tutorial state, each mouse release advances the ending dialog.
		if(GameManager.Instance.currentFTEState == GameManager.FTEState.NoCrash) {
			if(Input.GetMouseButtonUp(0)) {
				GameManager.Instance.IncrementEndFTEDialog();
			}
		}
	}
}
