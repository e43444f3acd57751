/*
 * A dragon obstacle: the stripe it blocks and, for one crossing the road, the X it starts from and how
 * near the person comes before its ConstantMotion starts it across.
 */
using UnityEngine;

public class DragonController : MonoBehaviour
{
    public int stripe;
    public float acrossStartX;
    public float acrossStartDistance;

    private void Update()
    {
        ConstantMotion motion = GetComponent<ConstantMotion>();
        if (motion != null && !motion.enabled &&
            transform.position.z - PersonController.Instance.transform.position.z < acrossStartDistance)
        {
            motion.enabled = true;
        }
    }
}
