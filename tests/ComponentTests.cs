// Jobs 15-16: the obstacles and the small components, laid out in a running level 1 as the scripts look them up.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ComponentTests
{
    private static Obstacle Place(Obstacle.ObstacleType type, float stripe, float height, Obstacle.ObstaclePosition position = Obstacle.ObstaclePosition.OnGround)
    {
        var part = new GameObject("TerrainPart");
        part.AddComponent<TerrainPart>().IndexNumber = 7;
        part.transform.position = new Vector3(0, 0, 100);
        var item = new GameObject(type.ToString());
        item.transform.parent = part.transform;
        var obstacle = item.AddComponent<Obstacle>();
        obstacle.Type = type;
        obstacle.Stripe = stripe;
        obstacle.Height = height;
        obstacle.Position = position;
        return obstacle;
    }

    private static GameObject Child(string name, Transform parent)
    {
        var child = new GameObject(name);
        child.transform.parent = parent;
        return child;
    }

    [Fact]
    public void ObstaclesArePlacedByStripeAndHeightAndKnowTheirType()
    {
        var game = new GameSession();
        game.StartRun();
        Obstacle high = Place(Obstacle.ObstacleType.Obstacle, 1, 1, Obstacle.ObstaclePosition.CharacterLevel);
        GameObject model = Child("ModelHolder", high.transform);
        high.InitObstacle(null);
        Assert.Equal(new Vector3(9.5f, 4 + 1.5f, 0), high.transform.localPosition);
        Obstacle low = Place(Obstacle.ObstacleType.Bridge, -1, -1);
        low.InitObstacle(null);
        Assert.Equal(new Vector3(-9.5f, -2, 0), low.transform.localPosition);
        Assert.Equal(7, low.IndexNumber);

        Obstacle bottle = Place(Obstacle.ObstacleType.Alcohol, 0, 1);
        PersonController.Instance.gameObject.AddComponent<PowerUp>().Begin(PowerUp.PowerUpType.WormHole);
        bottle.InitObstacle(null);
        Assert.Equal(0, bottle.transform.localPosition.y);

        Obstacle fire = Place(Obstacle.ObstacleType.DragonsFire, 0, 0);
        DragonsFireController fireController = fire.gameObject.AddComponent<DragonsFireController>();
        fire.InitObstacle(null);
        Assert.Equal(0.5f, fireController.RoadHeight);
        var buildings = new GameObject("Buildings") { active = false };
        buildings.AddComponent<BuildingsController>().environmentType = BuildingsController.Environment.EnvironmentType.Mountains;
        buildings.active = true;
        game.Do("wait 0.03");
        fire.InitObstacle(null);
        Assert.Equal(2.35f, fireController.RoadHeight);

        Obstacle claw = Place(Obstacle.ObstacleType.Claw, 0, 0);
        Assert.True(Obstacle.IsObstacleRecursively(model));
        Assert.False(Obstacle.IsObstacleRecursively(bottle.gameObject));
        Assert.True(Obstacle.IsPowerUp(claw.gameObject) && Obstacle.IsClaw(claw.gameObject));
        Assert.False(Obstacle.IsPowerUp(bottle.gameObject));
        Assert.True(Obstacle.IsAlcohol(bottle.gameObject));
        Assert.False(Obstacle.IsPortal(bottle.gameObject) || Obstacle.IsWineBooster(claw.gameObject) || Obstacle.IsGoldenStaff(claw.gameObject));
    }

    [Fact]
    public void InitObstacleOpensTheAsideArcAndSetsUpDragons()
    {
        new GameSession().StartRun();
        Obstacle arc = Place(Obstacle.ObstacleType.Arc, 0, 0);
        arc.AvoidWay = Obstacle.ObstacleAvoidWay.Aside;
        arc.FreeStripes = new List<int> { 1 };
        GameObject holder = Child("ModelHolder", arc.transform);
        foreach (string part in new[] { "box1", "plane01", "box2", "plane02", "box3", "plane03" })
            Child(part, holder.transform);
        arc.InitObstacle(null);
        Assert.False(holder.transform.FindChild("box3").gameObject.active || holder.transform.FindChild("plane03").gameObject.active);
        Assert.True(holder.transform.FindChild("box2").gameObject.active && holder.transform.FindChild("plane01").gameObject.active);

        Obstacle dragon = Place(Obstacle.ObstacleType.Dragon, -1, 0);
        DragonController dragonController = dragon.gameObject.AddComponent<DragonController>();
        dragon.InitObstacle(null);
        Assert.Equal(-1, dragonController.stripe);
        Assert.Equal(new List<int> { 0, 1 }, dragon.FreeStripes);

        foreach (var side in new[] { new { Type = Obstacle.ObstacleType.DragonLeft, Speed = 20f }, new { Type = Obstacle.ObstacleType.DragonRight, Speed = -20f } })
        {
            Obstacle across = Place(side.Type, 0, 0);
            across.gameObject.AddComponent<DragonController>().acrossStartX = -30;
            ConstantMotion motion = across.gameObject.AddComponent<ConstantMotion>();
            across.InitObstacle(null);
            Assert.Equal(-30, across.transform.localPosition.x);
            Assert.False(motion.enabled);
            Assert.Equal(new Vector3(side.Speed, 0, 0), motion.position);
        }
    }

    [Fact]
    public void ItemsGrassAndCameraFacingComponentsDoTheirPart()
    {
        var game = new GameSession();
        game.StartRun();
        ItemsProperties items = new GameObject("Items").AddComponent<ItemsProperties>();
        Assert.Same(items, ItemsProperties.Instance);

        var terrain = new GameObject("Terrain");
        var grassController = terrain.AddComponent<GrassTerrainController>();
        grassController.grass = Child("Grass", terrain.transform).transform;
        grassController.grass.gameObject.AddComponent<Renderer>();
        grassController.offsetCoefficient = 0.1f;
        var sign = new GameObject("Sign");
        sign.transform.position = new Vector3(3, 1.5f, 60);
        sign.AddComponent<LookAtCamera>();
        game.Do("wait 0.03");

        terrain.transform.position = new Vector3(5, 0, 20);
        grassController.grass.rotation = Quaternion.LookRotation(new Vector3(1, 0, 0));
        game.Do("wait 0.03");
        Assert.Equal(new Vector2(0.5f, 2), grassController.grass.renderer.material.mainTextureOffset);
        Assert.Equal(Quaternion.identity, grassController.grass.rotation);

        Vector3 toCamera = GameController.ActiveCamera.transform.position - sign.transform.position;
        Vector3 facing = sign.transform.forward;
        Assert.Equal(1, (facing.x * toCamera.x + facing.y * toCamera.y + facing.z * toCamera.z) / toCamera.magnitude, 4);
    }
}
