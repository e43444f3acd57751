/*
 * Holds an editor-filled obstacle list behind a static Instance set in Awake, so other scripts can
 * read it from their Start; a later Awake replaces it.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemsProperties : MonoBehaviour 
{
    // the instance of the singleton
    public static ItemsProperties Instance { get; private set; }

    public List<Obstacle> obstacles; 

	void Awake () 
    {
        // assign the instance to this script
        Instance = this;
	}

    // Use this for initialization
	private void Start () 
    {
	    
	}

    // Update is called once per frame
	private void Update () 
    {
	    
	}
}
