/*
 * While Run is set, spins this object around its up axis; it can be stopped smoothly or instantly.
 */
using UnityEngine;
using DG.Tweening;

public class SimpleRotate : MonoBehaviour {

    public bool Run;
    public float Speed;

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Run)
        {
            // Speed is in degrees per frame, not per second, so the spin rate follows the frame
            // rate.
            transform.Rotate(Vector3.up, Speed);
        }
	}

    public void StopRotation()
    {
        Run = false;
        // Eases back to zero local rotation over 0.5 s, whereas QuickStop snaps there at once.
        transform.DOLocalRotate(Vector3.zero, 0.5f);
    }

    public void QuickStop()
    {
        Run = false;
        transform.localRotation = Quaternion.identity;
    }
}
