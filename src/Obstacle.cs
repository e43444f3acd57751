/*
 * Defines a level piece, either an obstacle or a pickup, by its kind, its height band, its width,
 * how the runner avoids it, and some designer-set tuning values. InitObstacle places the piece
 * inside its parent using Stripe, Height and PersonController's lane width and altitudes. It then
 * does setup that depends on the kind: it opens a gap in an aside arc, records a dragon's lane,
 * sets the fire's road height, or prepares a sideways dragon's motion. Static helpers sort
 * GameObjects into obstacles, power-ups or single kinds, going by the Type on their Obstacle
 * component.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class Obstacle : MonoBehaviour
{
    /// <summary>
    /// Unity stores enum fields by their integer value, so inserting a member mid-list shifts the
    /// meaning of values already saved on prefabs for every member after it.
    /// </summary>
    public enum ObstacleType
    {
        Obstacle,
        Arc,
        Dragon, DragonRight, DragonLeft,
        Portal, Alcohol, Claw,
        Bonus,
        Bridge,
        WineBooster, GoldenStaff,
        ArcLanterns,
        DragonsFire,
		PortalEnd,
        ArcLeft, ArcMiddle, ArcRight,
        
    };
    
    public enum ObstaclePosition { OnGround, CharacterLevel};
    public enum ObstacleWidth { OneStripe, AllStripes };
    /// <summary>
    /// Of these, InitObstacle only reacts to Aside, and only for Arc.
    /// </summary>
    public enum ObstacleAvoidWay { Aside, Up, Down, UpDown, None };


    public ObstacleType Type;
    public ObstaclePosition Position;
    public ObstacleWidth Width;
    public ObstacleAvoidWay AvoidWay;

    public float lenght;

    public float Frequency;

    public List<BuildingsController.Environment.EnvironmentType> environmentTypes;

    /// <summary>
    /// Lane offset. InitObstacle multiplies it by the stripe width for x, and dragons round it to
    /// an integer lane expected in -1..1.
    /// </summary>
    public float Stripe
    { get; set; }

    /// <summary>
    /// Counts of player altitude steps. A positive value scales movingUpAltitude, while zero or
    /// negative scales movingDownAltitude, so the sign sets the direction.
    /// </summary>
    public float Height
    { get; set; }

    /// <summary>
    /// Lanes left open by this piece. Aside arcs read only the first entry, and dragons overwrite
    /// the whole list during init.
    /// </summary>
    public List<int> FreeStripes
    { get; set; }
  

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Requires a parent transform. Returns the parent TerrainPart's index, or -1 when the parent
    /// has no TerrainPart.
    /// </summary>
    public int IndexNumber
    {
        get
        {
            TerrainPart terrainPart = transform.parent.GetComponent<TerrainPart>();
            if (terrainPart != null)
            {
                return terrainPart.IndexNumber;
            }

            return -1;
        }
    }

    #region statics
    public static bool IsObstacleRecursively(GameObject gObj)
    {
        return ObstacleRecursively(gObj) != null;
    }
    /// <summary>
    /// Walks up the hierarchy and returns the first object whose Type counts as an obstacle. It
    /// stops with null on reaching a root, without testing the root itself, so an obstacle with no
    /// parent is never found.
    /// </summary>
    public static Obstacle ObstacleRecursively(GameObject gObj)
    {
        if (gObj.transform.parent == null)
        {
            return null;
        }

        if (IsObstacle(gObj))
            return gObj.GetComponent<Obstacle>();


        return ObstacleRecursively(gObj.transform.parent.gameObject);
    }

    /// <summary>
    /// Eleven kinds count as obstacles: the plain one, the four arc variants, the three dragon
    /// variants, Bridge, ArcLanterns and DragonsFire. Pickups and portal ends are excluded.
    /// </summary>
    public static bool IsObstacleType(ObstacleType type)
    {
        return (type == ObstacleType.Obstacle ||
                type == ObstacleType.Arc ||
                type == ObstacleType.ArcLeft || 
                type == ObstacleType.ArcRight ||
                type == ObstacleType.ArcMiddle ||
                type == ObstacleType.Dragon ||
                type == ObstacleType.DragonRight ||
                type == ObstacleType.DragonLeft ||
                type == ObstacleType.Bridge ||
                type == ObstacleType.ArcLanterns ||
                type == ObstacleType.DragonsFire);
    }

    /// <summary>
    /// Objects without an Obstacle component report false rather than failing.
    /// </summary>
    public static bool IsObstacle(GameObject gObj)
    {
        var obstacle = gObj.GetComponent<Obstacle>();
        if (obstacle == null)
            return false;

        
        return IsObstacleType(obstacle.Type);
    }

    /// <summary>
    /// Only Claw, Portal, WineBooster and GoldenStaff are power-ups. Alcohol, Bonus and PortalEnd
    /// are neither power-ups nor obstacles.
    /// </summary>
    public static bool IsPowerUpType(ObstacleType type)
    {
        return type == ObstacleType.Claw || type == ObstacleType.Portal || type == ObstacleType.WineBooster || type == ObstacleType.GoldenStaff;
    }

    /// <summary>
    /// Unlike IsObstacle, this reads the component without a null check, so the object must carry
    /// an Obstacle.
    /// </summary>
    public static bool IsPowerUp(GameObject gObj)
    {
        return IsPowerUpType(gObj.GetComponent<Obstacle>().Type);
    }

    /// <summary>
    /// Exact-kind match used by the IsAlcohol, IsPortal, IsWineBooster, IsGoldenStaff and IsClaw
    /// helpers below, with false when the component is absent.
    /// </summary>
    private static bool IsObstacleType(GameObject gObj, ObstacleType type)
    {
        var obstacle = gObj.GetComponent<Obstacle>();
        if (obstacle == null)
            return false;

        return obstacle.Type == type;
    }

    public static bool IsAlcohol(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.Alcohol);
    }

    public static bool IsPortal(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.Portal);
    }
    
    public static bool IsWineBooster(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.WineBooster);
    }
    
    public static bool IsGoldenStaff(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.GoldenStaff);
    }
    
    public static bool IsClaw(GameObject gObj)
    {
        return IsObstacleType(gObj, ObstacleType.Claw);
    }
    #endregion

    /// <summary>
    /// Sideways dragon speed scaled to the minimum forward speed: 20 at a minimum of 40, 40 at a
    /// minimum of 80.
    /// </summary>
    private float DragonAsideDefaultMovingSpeed
    {
        get
        {
            return 20f * (PersonController.Instance.forwardMinMovingSpeed / 40f);
        }
    }


    /// <summary>
    /// Stripe, Height, Position and Type must already be set and the object parented, because the
    /// position is local and CharacterLevel pieces convert the player's station point into the
    /// parent's space.
    /// </summary>
    public void InitObstacle(object initObject)
    {

        // Example: Stripe 1 gives x of one stripe width. Height 1 with movingUpAltitude 3 on a
        // CharacterLevel piece whose station point lies at local y 2 gives y = 1*3 + 2 = 5.
        // Alcohol during a wormhole drops to height 0 plus the level offset.
        transform.localPosition = new Vector3(Stripe * PersonController.Instance.stripeWidth,
                                             (
                                            (PersonController.Instance.IsWormHole && Type == ObstacleType.Alcohol) ? 0 :
                                              Height) * System.Math.Abs((Height > 0) ?
                                                                        PersonController.Instance.movingUpAltitude :
                                                                        PersonController.Instance.movingDownAltitude
                                                                          )
                                                    + ((Position == ObstaclePosition.OnGround) ? 0 :
                                                        transform.parent.InverseTransformPoint(PersonController.Instance.StationaryPosition).y),
                                              0f
                                                );
        transform.localRotation = Quaternion.identity;

        switch (Type)
        {
            case Obstacle.ObstacleType.Arc:

                // Only arcs dodged sideways need a gap. Other arcs keep every part.
                if (AvoidWay != ObstacleAvoidWay.Aside)
                    break;


                // Free lane -1 hides box1 and plane01, lane 0 hides box2 and plane02, and lane 1
                // hides box3 and plane03. This needs a non-empty FreeStripes and a ModelHolder
                // child.
                int numberOfEmpty = FreeStripes[0];
                transform.FindChild("ModelHolder").FindChild(string.Format("box{0}", numberOfEmpty + 2)).gameObject.active = false;
                transform.FindChild("ModelHolder").FindChild(string.Format("plane0{0}", numberOfEmpty + 2)).gameObject.active = false;
                break;

            case Obstacle.ObstacleType.Dragon:

                // Stripe 0.6 rounds to lane 1, leaving FreeStripes {-1, 0}. A lane outside -1..1
                // removes nothing, so all three lanes stay listed.
                GetComponent<DragonController>().stripe = Mathf.RoundToInt(Stripe);
                FreeStripes = new List<int>() { -1, 0, 1 };
                FreeStripes.Remove(Mathf.RoundToInt(Stripe));

                break;
                
            case Obstacle.ObstacleType.DragonsFire:
                // Pieces of this kind with no fire controller skip the setup silently.
                DragonsFireController fireController = GetComponent<DragonsFireController>();
                if (fireController == null)
                    break;
                
                // Picks one of two road heights depending on whether the mountain environment is
                // active.
                fireController.SetRoadHeight(BuildingsController.IsMountains ? 2.35f : 0.5f);
                break;

            case Obstacle.ObstacleType.DragonRight:

                // Replaces the lane-based x with the dragon's crossing start, keeping the height
                // computed above.
                transform.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX,
                                                     transform.localPosition.y,
                                                     transform.localPosition.z);
                GetComponent<ConstantMotion>().enabled = false;
                // The vector points toward negative x and scales with the current forward speed.
                // With a minimum of 40 and a current speed of 60 it is (-20*60/40, 0, 0) = (-30,
                // 0, 0). The component is left disabled here.
                GetComponent<ConstantMotion>().position = new Vector3(-DragonAsideDefaultMovingSpeed, 0, 0) *
                                                          PersonController.Instance.ForwardMovingSpeed /
                                                          PersonController.Instance.forwardMinMovingSpeed;
                break;


            case Obstacle.ObstacleType.DragonLeft:

                transform.localPosition = new Vector3(GetComponent<DragonController>().acrossStartX,
                                                      transform.localPosition.y,
                                                      transform.localPosition.z);
                GetComponent<ConstantMotion>().enabled = false;
                // Mirror of DragonRight: the same magnitude, but pointing toward positive x.
                GetComponent<ConstantMotion>().position = new Vector3(DragonAsideDefaultMovingSpeed, 0, 0) *
                                                          PersonController.Instance.ForwardMovingSpeed /
                                                          PersonController.Instance.forwardMinMovingSpeed;
                break;

            case Obstacle.ObstacleType.Portal:
                break;

            case Obstacle.ObstacleType.Alcohol:
                break;

            case Obstacle.ObstacleType.Claw:
                break;

            default:
                break;
        }


    }

    /// <summary>
    /// Sets x from an integer lane, at 9.5 units per lane, and returns the lane. A non-null
    /// argument must be a boxed int, or the unboxing cast throws.
    /// </summary>
    private int InitPositionByStripe(object indexObj)
    {
        int newStripe;
        if (indexObj == null)
        {
            // The integer overload of Random.Range excludes the upper bound, so this yields -1, 0
            // or 1.
            newStripe = Random.Range(-1, 2);
        }
        else 
        {
            newStripe = (int)indexObj;
        }

        // Lane -1 gives x = -9.5 and lane 1 gives x = 9.5. The y and z values are kept.
        transform.localPosition = new Vector3(newStripe * 9.5f,
                                            transform.localPosition.y,
                                            transform.localPosition.z);

        return newStripe;
    }

}
