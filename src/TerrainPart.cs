/*
 * One part of the endless road; the obstacle placed on it is its child. From its Start a part takes its
 * place along the road from its position and places an obstacle from ItemsProperties that fits the level's
 * environment, picked by Frequency. Once the person has passed it, it moves to the front of the road with
 * the next IndexNumber, drops its old obstacle and places a new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TerrainPart : MonoBehaviour
{
    public float length;
    public int partsCount;

    private Obstacle obstacle;

    public int IndexNumber { get; set; }

    private void Start()
    {
        IndexNumber = Mathf.RoundToInt(transform.localPosition.z / length);
        PlaceObstacle();
    }

    private void Update()
    {
        if (PersonController.Instance.transform.position.z < transform.position.z + length)
            return;

        transform.localPosition += new Vector3(0, 0, length * partsCount);
        IndexNumber += partsCount;
        Destroy(obstacle.gameObject);
        PlaceObstacle();
    }

    private void PlaceObstacle()
    {
        obstacle = Instantiate(PickObstacle()) as Obstacle;
        obstacle.transform.parent = transform;
        obstacle.gameObject.SetActiveRecursively(true);

        obstacle.Stripe = obstacle.Width == Obstacle.ObstacleWidth.OneStripe ? Random.Range(-1, 2) : 0;
        obstacle.Height = obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.None ? Random.Range(-1, 2) : 0;
        obstacle.FreeStripes = new List<int>();
        if (obstacle.Width == Obstacle.ObstacleWidth.OneStripe)
        {
            obstacle.FreeStripes.AddRange(new[] { -1, 0, 1 });
            obstacle.FreeStripes.Remove(Mathf.RoundToInt(obstacle.Stripe));
        }
        else if (obstacle.AvoidWay == Obstacle.ObstacleAvoidWay.Aside)
            obstacle.FreeStripes.Add(Random.Range(-1, 2));

        obstacle.InitObstacle(null);
    }

    private static Obstacle PickObstacle()
    {
        var environment = BuildingsController.IsMountains ? BuildingsController.Environment.EnvironmentType.Mountains :
                                                            BuildingsController.Environment.EnvironmentType.City;
        List<Obstacle> fitting = ItemsProperties.Instance.obstacles.FindAll(o => o.environmentTypes.Contains(environment));

        float frequencies = 0;
        foreach (Obstacle candidate in fitting)
            frequencies += candidate.Frequency;

        float pick = Random.Range(0, frequencies);
        foreach (Obstacle candidate in fitting)
        {
            pick -= candidate.Frequency;
            if (pick < 0)
                return candidate;
        }

        return fitting[fitting.Count - 1];
    }
}
