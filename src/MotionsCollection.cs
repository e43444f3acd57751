/*
 * A group of motions that tells once when all of them have ended.
 */
using System.Collections.Generic;

public class MotionsCollection
{
    public delegate void MotionsEventHandler();

    public event MotionsEventHandler OnMotionsEnd;

    private readonly List<Motion> motions = new List<Motion>();
    private int endedCount;

    public Motion this[int index]
    {
        get { return motions[index]; }
    }

    public void AddMotion(Motion motion)
    {
        motions.Add(motion);
        motion.OnMotionEnd += delegate
        {
            endedCount++;
            if (endedCount == motions.Count && OnMotionsEnd != null)
                OnMotionsEnd();
        };
    }
}
