/*
 * Checks that MapBlip icons are placed across the MiniMap's width in proportion to their target's
 * x, measured between the start and end children of the MapSize object. Each icon keeps its own
 * local y.
 */
using UnityEngine;
using Xunit;

public class MiniMapTests : EngineTest
{
    /// <summary>The stage's MapSize object: its first child marks the level's start, its second the end.</summary>
    static void Level(float startX, float endX)
    {
        GameObject size = Scenes.Make("MapSize", null, go => go.tag = "MapSize");
        Scenes.Make("Start", size.transform, go => go.transform.position = new Vector3(startX, 0));
        Scenes.Make("End", size.transform, go => go.transform.position = new Vector3(endX, 0));
    }

    static RectTransform Map(float width) =>
        (RectTransform)Scenes.Make("MiniMap", null, go =>
        {
            go.transform.position = new Vector3(300, 50);
            ((RectTransform)go.transform).sizeDelta = new Vector2(width, 40);
        }, typeof(RectTransform), typeof(MiniMap)).transform;

    static RectTransform Blip(RectTransform map, GameObject target) =>
        (RectTransform)Scenes.Make("Blip", map, go =>
        {
            go.transform.localPosition = new Vector3(0, 7);
            go.GetComponent<MapBlip>().target = target;
        }, typeof(RectTransform), typeof(MapBlip)).transform;

    [Fact]
    public void IconsMoveWithTheirTargetsAcrossTheLevel()
    {
        // Cleared before the map is built, so no earlier value is in place.
        MiniMap.Instance = null;
        Level(-20, 180);
        RectTransform map = Map(400);
        GameObject player = Scenes.Make("Player", null, go => go.transform.position = new Vector3(-20, 1));
        GameObject boss = Scenes.Make("Boss", null, go => go.transform.position = new Vector3(180, 6));
        RectTransform playerIcon = Blip(map, player), bossIcon = Blip(map, boss);

        // The level spans 200 units across a 400-wide map, so 2 map units per world unit. x -20
        // gives -200 and 180 gives 200, and with the map at x 300 the player's icon sits at world
        // x 100.
        Host.Frame();
        Assert.Equal(-200f, playerIcon.localPosition.x, 3);
        Assert.Equal(200f, bossIcon.localPosition.x, 3);
        Assert.Equal(100f, playerIcon.position.x, 3);

        // x 80 is 100 units into the level, its middle, so the icon is at 0. x 30 is 50 units in,
        // which is 100 map units from the left edge, so -100.
        player.transform.position = new Vector3(80, 3);
        Host.Frame();
        Assert.Equal(0f, playerIcon.localPosition.x, 3);
        player.transform.position = new Vector3(30, 3);
        Host.Frame();
        Assert.Equal(-100f, playerIcon.localPosition.x, 3);
        Assert.Equal(7f, playerIcon.localPosition.y);
        Assert.Empty(Host.exceptions);
    }
}
