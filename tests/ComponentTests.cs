// The obstacles as InitObstacle places them from the run's list, and the scene's small components.
using System.Linq;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    // Far enough ahead that the person does not come to it during the test.
    private static Obstacle PlaceFar(Obstacle.ObstacleType type)
    {
        return Host.Place(type, 200);
    }

    [Fact]
    public void ObstaclesArePlacedByStripeAndLevelAndKnowTheirType()
    {
        using var game = new GameSession();
        game.StartRun();
        GameSession.ClearRoad();
        game.Do("swipe right", "swipe up");
        // After a swipe right and a swipe up, placements land at x 9.5 on level 4, and the claw
        // sits 1.5 above its level, at 5.5.
        Assert.Equal(new Vector3(9.5f, 4, 0), PlaceFar(Obstacle.ObstacleType.Obstacle).transform.localPosition);
        Obstacle claw = PlaceFar(Obstacle.ObstacleType.Claw);
        Assert.Equal(new Vector3(9.5f, 4 + 1.5f, 0), claw.transform.localPosition);
        Assert.Equal(-1, claw.IndexNumber);

        // Two swipes down from level 4 give level -2, so the bottle, also 1.5 above its level, is
        // at -0.5; the portal then brings it to 1.5, level 0.
        game.Do("swipe down", "swipe down");
        Obstacle bottle = PlaceFar(Obstacle.ObstacleType.Alcohol);
        Assert.Equal(-2 + 1.5f, bottle.transform.localPosition.y);
        game.Do("hit Portal");
        Assert.Equal(1.5f, PlaceFar(Obstacle.ObstacleType.Alcohol).transform.localPosition.y);

        // The fire sits at 0.5 before any buildings exist and at 2.35 once active Mountains
        // buildings have had a wait of 0.03.
        Assert.Equal(0.5f, PlaceFar(Obstacle.ObstacleType.DragonsFire).transform.localPosition.y);
        // Made inactive so environmentType is set before the object is switched on.
        var buildings = new GameObject("Buildings") { active = false };
        buildings.AddComponent<BuildingsController>().environmentType = BuildingsController.Environment.EnvironmentType.Mountains;
        buildings.active = true;
        game.Do("wait 0.03");
        Assert.Equal(2.35f, PlaceFar(Obstacle.ObstacleType.DragonsFire).transform.localPosition.y);

        Obstacle arc = PlaceFar(Obstacle.ObstacleType.Arc);
        // IsObstacleRecursively accepts the arc's box1, two levels under the arc, but not the
        // bottle.
        Assert.True(Obstacle.IsObstacleRecursively(arc.transform.FindChild("ModelHolder").FindChild("box1").gameObject));
        Assert.False(Obstacle.IsObstacleRecursively(bottle.gameObject));
        Assert.True(Obstacle.IsPowerUp(claw.gameObject) && Obstacle.IsClaw(claw.gameObject));
        Assert.False(Obstacle.IsPowerUp(bottle.gameObject));
        Assert.True(Obstacle.IsAlcohol(bottle.gameObject));
        Assert.False(Obstacle.IsPortal(bottle.gameObject) || Obstacle.IsWineBooster(claw.gameObject) || Obstacle.IsGoldenStaff(claw.gameObject));
    }

    [Fact]
    public void InitObstacleOpensTheAsideArcAndSetsUpDragons()
    {
        using var game = new GameSession();
        game.StartRun();
        GameSession.ClearRoad();
        game.Do("swipe left");
        Transform holder = PlaceFar(Obstacle.ObstacleType.Arc).transform.FindChild("ModelHolder");
        Assert.False(holder.FindChild("box2").gameObject.active || holder.FindChild("plane02").gameObject.active);
        Assert.True(holder.FindChild("box1").gameObject.active && holder.FindChild("plane03").gameObject.active);

        Obstacle dragon = PlaceFar(Obstacle.ObstacleType.Dragon);
        // The dragon gets stripe -1, and FreeStripes holds the other two, 0 and 1.
        Assert.Equal(-1, dragon.GetComponent<DragonController>().stripe);
        Assert.Equal(new[] { 0, 1 }, dragon.FreeStripes);

        // DragonLeft starts at x -20 and DragonRight at 20; each ConstantMotion's position value
        // is the negation of its start x, and the component is placed disabled.
        foreach (var side in new[] { new { Type = Obstacle.ObstacleType.DragonLeft, X = -20f, Speed = 20f }, new { Type = Obstacle.ObstacleType.DragonRight, X = 20f, Speed = -20f } })
        {
            Obstacle across = PlaceFar(side.Type);
            Assert.Equal(side.X, across.transform.localPosition.x);
            Assert.False(across.GetComponent<ConstantMotion>().enabled);
            Assert.Equal(new Vector3(side.Speed, 0, 0), across.GetComponent<ConstantMotion>().position);
        }
    }

    [Fact]
    public void TheGroundGoesAlongAndTheItemsFaceTheCamera()
    {
        using var game = new GameSession();
        game.StartRun();
        GameSession.ClearRoad();
        // ItemsProperties.Instance is the scene's single ItemsProperties.
        Assert.Same(Engine.FindAll<ItemsProperties>().Single(), ItemsProperties.Instance);

        GrassTerrainController ground = Engine.FindAll<GrassTerrainController>().Single();
        // Turned away from identity first, so the later check shows the ground controller setting
        // the rotation back.
        ground.grass.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        game.Do("swipe left");
        Vector3 person = PersonController.Instance.transform.position;
        // The offset's y is 0.1 of the person's z, e.g. 3 at z 30, and its x is -0.95 after the
        // swipe left.
        Assert.Equal(new Vector2(-0.95f, 0.1f * person.z), ground.grass.renderer.material.mainTextureOffset);
        Assert.Equal(Quaternion.identity, ground.grass.rotation);

        Obstacle bottle = PlaceFar(Obstacle.ObstacleType.Alcohol);
        // After the wait the bottle's rotation equals LookRotation of the vector from the bottle
        // to the active camera.
        game.Do("wait 0.03");
        Assert.Equal(Quaternion.LookRotation(GameController.ActiveCamera.transform.position - bottle.transform.position), bottle.transform.rotation);
    }
}
