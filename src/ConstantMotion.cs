/*
 * Moves its object by position every second while enabled.
 */
using UnityEngine;

public class ConstantMotion : MonoBehaviour
{
    public Vector3 position;

    private void Update()
    {
        transform.localPosition += position * Time.deltaTime;
    }
}
