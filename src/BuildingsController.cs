/*
 * Holds the environment the level is built in; the mountains raise the road.
 */
using UnityEngine;

public class BuildingsController : MonoBehaviour
{
    public class Environment
    {
        public enum EnvironmentType
        {
            City,
            Mountains
        }
    }

    public Environment.EnvironmentType environmentType;

    public static bool IsMountains { get; private set; }

    private void Awake()
    {
        IsMountains = environmentType == Environment.EnvironmentType.Mountains;
    }
}
