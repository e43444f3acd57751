/*
 * The running person: moves forward while time runs, counts the way run into the run's distance, and
 * sorts what it runs into: an obstacle ends the run, an alcohol bottle is a gem, a power-up item starts
 * that power-up.
 */
using UnityEngine;

public class PersonController : MonoBehaviour
{
    public enum ViewType
    {
        FollowBehind,
        LookForward
    }

    public enum PlayerVehicle
    {
        None = -1,
        TheFatDragon,
        HoverBoard,
        StolenCape,
        UFOFromPluto
    }

    private const float AlcoholPerBottle = 10;
    private const float MaxAlcohol = 100;

    public static PersonController Instance;
    public static ViewType PersonView;

    public float forwardMinMovingSpeed;
    public float stripeWidth;
    public float movingUpAltitude;
    public float movingDownAltitude;
    public Camera followBehindCamera;
    public Camera lookForwardCamera;

    private float distance;

    public float Alcohol { get; private set; }
    public float ForwardMovingSpeed { get; private set; }

    public Vector3 StationaryPosition
    {
        get { return transform.position; }
    }

    public bool IsWormHole
    {
        get
        {
            PowerUp powerUp = GetComponent<PowerUp>();
            return powerUp != null && powerUp.powerUpType == PowerUp.PowerUpType.WormHole;
        }
    }

    private void Awake()
    {
        Instance = this;
        ForwardMovingSpeed = forwardMinMovingSpeed;
    }

    private void Start()
    {
        PersonView = PlayerPrefs.GetInt("Camera", 0) == 1 ? ViewType.LookForward : ViewType.FollowBehind;
    }

    private void Update()
    {
        float step = ForwardMovingSpeed * Time.deltaTime;
        transform.position += new Vector3(0, 0, step);
        distance += step;
        StatsController.Instance.Distance = (int)distance;
    }

    private void OnTriggerEnter(Collider other)
    {
        GameObject item = other.gameObject;

        if (Obstacle.IsObstacleRecursively(item))
        {
            GameController.Instance.GameOver();
        }
        else if (Obstacle.IsAlcohol(item))
        {
            StatsController.Instance.BottlesCount++;
            Alcohol = Mathf.Min(Alcohol + AlcoholPerBottle, MaxAlcohol);
        }
        else if (item.GetComponent<Obstacle>() != null && Obstacle.IsPowerUp(item))
        {
            StartPowerUp(GetPowerUpType(item));
        }
    }

    private static PowerUp.PowerUpType GetPowerUpType(GameObject item)
    {
        if (Obstacle.IsClaw(item))
            return PowerUp.PowerUpType.TigerClaw;
        if (Obstacle.IsPortal(item))
            return PowerUp.PowerUpType.WormHole;
        if (Obstacle.IsWineBooster(item))
            return PowerUp.PowerUpType.WineBooster;

        return PowerUp.PowerUpType.GoldenStaff;
    }

    private void StartPowerUp(PowerUp.PowerUpType type)
    {
        PowerUp powerUp = GetComponent<PowerUp>();
        if (powerUp == null)
            powerUp = gameObject.AddComponent<PowerUp>();

        powerUp.Begin(type);
    }
}
