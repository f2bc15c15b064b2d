/*
 * Every frame, in edit mode as well as play mode, writes SpecLight's forward direction to the
 * global shader vector _SpecDir, so shaders that read it follow that object's rotation.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
#pragma warning disable 618

[ExecuteInEditMode]
public class RenderGlobals : MonoBehaviour
{
    public GameObject SpecLight;

    // Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // SpecLight must be assigned, because it is read every frame.
        Shader.SetGlobalVector ("_SpecDir", SpecLight.transform.forward);
	}
}
