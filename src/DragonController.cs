/*
 * A dragon obstacle: the stripe it blocks and, for one crossing the road, the X it starts from.
 */
using UnityEngine;

public class DragonController : MonoBehaviour
{
    public int stripe;
    public float acrossStartX;
}
