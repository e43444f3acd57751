/*
 * The fire of a dragon, kept at the height of the road it burns on.
 */
using UnityEngine;

public class DragonsFireController : MonoBehaviour
{
    public float RoadHeight { get; private set; }

    public void SetRoadHeight(float height)
    {
        RoadHeight = height;
    }
}
