/*
 * Every frame, turns this object so its forward axis faces the active camera.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour 
{
	// Use this for initialization
	private void Start () 
    {
	    
	}

    // Update is called once per frame
	private void Update () 
    {
        transform.LookAt(GameController.ActiveCamera.transform);
	}
}
