/*
 * The fire of a dragon, kept at the height of the road it burns on.
 */
using UnityEngine;

public class DragonsFireController : MonoBehaviour
{
    public void SetRoadHeight(float height)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, height, transform.localPosition.z);
    }
}
