/*
 * Each frame sets the grass texture offset to offsetCoefficient times the x and z distance moved
 * since Start, so a coefficient of 0.1 after moving (5, 20) gives (0.5, 2), and restores the
 * grass's starting rotation.
 */
using UnityEngine;

public class GrassTerrainController : MonoBehaviour 
{
    public Transform grass;
    public float offsetCoefficient;

    private Vector3 startingPosition;
    private Quaternion grassStartingRotation;

	// Use this for initialization
	private void Start () 
    {
        startingPosition = transform.position;
        grassStartingRotation = grass.rotation;
	}
	
	// Update is called once per frame
	private void Update () 
    {
        var position = transform.position;

        grass.renderer.material.mainTextureOffset = offsetCoefficient * new Vector2(position.x - startingPosition.x, position.z - startingPosition.z);
        grass.rotation = grassStartingRotation;
	}
}
