/*
 * Plays a particle system on request and deactivates its own GameObject once that playback has
 * stopped.
 */
using UnityEngine;

public class HitParticle : MonoBehaviour {

	public ParticleSystem hit;
	public bool isPlaying;

	// Update is called once per frame
	void Update () {

		if(isPlaying && !hit.isPlaying) {
			isPlaying = false;
			this.gameObject.SetActive(false);
		}
		
	}

	public void PlaySystem()
	{
		if(hit != null) {
			hit.Play();
			isPlaying = true;
		}
	}
}
