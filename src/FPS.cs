/*
 * Keeps an exponential moving average of unscaled frame time, moving 10% toward each new frame.
 */
using UnityEngine;

public class FPS : MonoBehaviour
{
	private float deltaTime = 0.0f;

	void Update()
	{
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}
}
