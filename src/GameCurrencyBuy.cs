using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;

public class GameCurrencyBuy : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
		
	}
}
