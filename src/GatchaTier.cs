/*
 * Stores one of three tier values, Basic, Ice or Gold, for each object.
 */
using UnityEngine;

public class GatchaTier : MonoBehaviour {
	public enum Tier {
		Basic,
		Ice,
		Gold
	}

	public Tier CurrentTier;

}
