/*
 * Receives a completed purchase and handles it by product id; only "Tux2" is recognized, and it
 * just logs. Any other id logs a message, and a null product does nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;

public class Store : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void Fulfill(Product product)
    {
        if (product != null)
        {
            switch (product.definition.id)
            {
                case ("Tux2"):
                    Debug.Log("You Got Money!");
                    break;

                default:
                    Debug.Log(string.Format("Unrecognized productId \"{0}\"", product.definition.id));
                    break;
            }
        }
    }
}
