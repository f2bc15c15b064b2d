using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LoadTestScene : MonoBehaviour {

	public void Load()
	{
		SceneManager.LoadScene("IAP Demo");
	}

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
