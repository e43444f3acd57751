/*
 * Moves a value over time: an abstract motion takes AbstractVector from one vector to another along a
 * square-root curve (fast, then slowing down), after a delay, tells its end and removes itself.
 */
using UnityEngine;

public class Motion : MonoBehaviour
{
    public enum MotionType
    {
        Abstract
    }

    public enum BehaviourType
    {
        FromTo
    }

    public enum FunctionType
    {
        SquareRoot
    }

    public delegate void MotionEventHandler(Motion motion);

    public event MotionEventHandler OnMotionEnd;

    private float time;
    private float delay;
    private Vector3 from;
    private Vector3 to;
    private float elapsed;

    public Vector3 AbstractVector { get; private set; }

    public static Motion AddMotion(GameObject gameObject, MotionType motionType, BehaviourType behaviourType, FunctionType functionType,
                                   float time, float delay, Vector3 from, Vector3 to, bool loop, bool destroyOnEnd)
    {
        var motion = gameObject.AddComponent<Motion>();
        motion.time = time;
        motion.delay = delay;
        motion.from = from;
        motion.to = to;
        motion.AbstractVector = from;
        return motion;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = Mathf.Min(Mathf.Max(elapsed - delay, 0) / time, 1);
        AbstractVector = from + (to - from) * Mathf.Sqrt(t);

        if (t < 1)
            return;

        if (OnMotionEnd != null)
            OnMotionEnd(this);

        Destroy(this);
    }
}
