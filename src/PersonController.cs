/*
 * The running person: moves forward while time runs, counts the way run into the run's distance, moves
 * one stripe aside or one level up or down on a swipe, and sorts what it runs into: an obstacle ends the
 * run, an alcohol bottle is a gem, a power-up item starts that power-up; a taken item disappears.
 */
using UnityEngine;

/// <summary>
/// Each frame the person first takes that frame's swipe from InputController, then steps forward
/// along z by ForwardMovingSpeed times the frame time and hands the truncated total to
/// StatsController.Distance. Stripe and Level change by at most one per frame and stay in -1..1,
/// and the position is rebuilt from the x and y saved in Awake, so offsets never pile up.
/// InputController.Instance and StatsController.Instance must exist by the first Update. Trigger
/// hits go through the Obstacle checks in a fixed order, and the first match wins.
/// </summary>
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
    private Vector3 stationaryPosition;

    public float Alcohol { get; private set; }
    public float ForwardMovingSpeed { get; private set; }

    // -1, 0 or 1: left to right, and down, level or up
    public int Stripe { get; private set; }
    public int Level { get; private set; }

    // where the person runs in the middle stripe on its own level
    public Vector3 StationaryPosition
    {
        get { return new Vector3(stationaryPosition.x, stationaryPosition.y, transform.position.z); }
    }

    public bool IsWormHole
    {
        get
        {
            // Reads the PowerUp component on this object on each call, so it turns false once that
            // power-up removes itself at its end.
            PowerUp powerUp = GetComponent<PowerUp>();
            return powerUp != null && powerUp.powerUpType == PowerUp.PowerUpType.WormHole;
        }
    }

    private void Awake()
    {
        Instance = this;
        // The setter is private and used only here, so the speed stays at forwardMinMovingSpeed.
        ForwardMovingSpeed = forwardMinMovingSpeed;
        stationaryPosition = transform.position;
    }

    private void Start()
    {
        // A stored 1 gives the forward view; any other value, or none, gives the view from behind.
        PersonView = PlayerPrefs.GetInt("Camera", 0) == 1 ? ViewType.LookForward : ViewType.FollowBehind;
    }

    private void Update()
    {
        Steer();

        float step = ForwardMovingSpeed * Time.deltaTime;
        transform.position += new Vector3(0, 0, step);
        // The float total keeps fractions across frames; the cast truncates, so 12.9 shows as 12.
        distance += step;
        StatsController.Instance.Distance = (int)distance;
    }

    private void Steer()
    {
        if (InputController.Instance.IsInput(InputController.InputType.SwipeLeft))
            Stripe = Mathf.Clamp(Stripe - 1, -1, 1);
        else if (InputController.Instance.IsInput(InputController.InputType.SwipeRight))
            Stripe = Mathf.Clamp(Stripe + 1, -1, 1);
        else if (InputController.Instance.IsInput(InputController.InputType.SwipeUp))
            Level = Mathf.Clamp(Level + 1, -1, 1);
        else if (InputController.Instance.IsInput(InputController.InputType.SwipeDown))
            Level = Mathf.Clamp(Level - 1, -1, 1);
        else
            return;

        // Example: Stripe 1, Level -1, stripeWidth 2 and movingDownAltitude 1.5 put the person 2
        // right of and 1.5 below the saved spot, with z unchanged.
        float altitude = Level > 0 ? movingUpAltitude : (Level < 0 ? -movingDownAltitude : 0);
        transform.position = new Vector3(stationaryPosition.x + Stripe * stripeWidth, stationaryPosition.y + altitude, transform.position.z);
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
            // Ten bottles fill it; an eleventh still counts in BottlesCount but leaves Alcohol at
            // 100.
            Alcohol = Mathf.Min(Alcohol + AlcoholPerBottle, MaxAlcohol);
            Destroy(item);
        }
        else if (item.GetComponent<Obstacle>() != null && Obstacle.IsPowerUp(item))
        {
            StartPowerUp(GetPowerUpType(item));
            Destroy(item);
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

        // Any power-up item that none of the three checks matches gives GoldenStaff.
        return PowerUp.PowerUpType.GoldenStaff;
    }

    private void StartPowerUp(PowerUp.PowerUpType type)
    {
        // A second pickup reuses the running component, so Begin restarts it with the new type
        // instead of adding another.
        PowerUp powerUp = GetComponent<PowerUp>();
        if (powerUp == null)
            powerUp = gameObject.AddComponent<PowerUp>();

        powerUp.Begin(type);
    }
}
