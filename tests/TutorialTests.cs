/*
 * Plays the tutorial level, which the constructor opens from the level map before each test. It
 * checks the cursor a click sets, the eight instruction steps through to the win, and the double
 * clicks the tutorial ignores. Progress is read from the Tutorial component on the Player, through
 * its index and points.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    readonly Tutorial tutorial;

    public TutorialTests()
    {
        Do("click Play", "click Level0");
        tutorial = Get<Tutorial>("Player");
    }

    [Fact]
    public void AClickSetsTheCursor()
    {
        // Each clicked object sets its own cursor sprite, while the Wall sets none, an empty name.
        foreach (var (name, cursor) in new[] { ("Floor", "Move"), ("P3", "Door"), ("Shed", "Take"), ("Wall", "") })
        {
            Do("click " + name);
            Assert.Equal(cursor, Sprite("Cursor"));
        }
    }

    // A replay of the tutorial, once won, opens no more levels.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheEightStepsPlayToTheEnd(bool replay)
    {
        if (replay)
            (InicializeLevel.OpenedLvl, InicializeLevel.Rates) = (2, new byte[] { 3, 0, 0, 0, 0, 0 });
        Assert.True(Active("Pointer0"));
        Assert.False(Active("Pointer1"));
        Assert.Equal(tutorial.instructions[0], Text("Help"));
        Do("dblclick Shed", "wait 2");
        Assert.Equal(1, tutorial.index);
        Assert.True(Active("KEYS"));

        // To the phone by the cheapest route, hidden while passing the front door pair.
        Do("dblclick Phone", "wait 1");
        Assert.False(Get<SpriteRenderer>("Player").enabled);
        Do("wait 5");
        Assert.Equal("Phone", PointAt(tutorial.points, "Player"));
        Assert.True(Active("Pointer2"));

        // The Floor clicks, the first at 10, 10, and the KEYS selection take the steps up to index
        // 6, ending in the Yard.
        Do("dblclick Floor 10 10", "wait 6", "dblclick Floor", "wait 1", "click KEYS", "dblclick Floor", "wait 1", "dblclick Floor", "wait 1");
        Assert.Equal("Yard", PointAt(tutorial.points, "Player"));
        Assert.Equal(6, tutorial.index);
        Do("wait 3");
        // The camera has caught up with its target, within the 1e-5 tolerance of Vector3 ==.
        Assert.True(GameObject.Find("MainCamera").transform.position == MovementCamera.Instance.target);

        Do("dblclick Gate", "wait 3");
        // The Gate prank plays its Animation and uses up the KEYS, but the level isn't over until
        // the player is back in the Yard.
        Assert.True(Active("Animation"));
        Assert.False(Active("KEYS"));
        Assert.False(Active("EndPanel"));

        Do("dblclick Yard", "wait 2");
        Assert.Equal("100%", Text("ProgressText"));
        Assert.Equal("Level complete!", Text("Title"));
        Assert.Equal("Pranks 100%: 1 of 1", Text("Rating"));
        Assert.Equal((2, 1, 1, 3), (InicializeLevel.OpenedLvl, InicializeLevel.BonusTips, (int)InicializeLevel.Jokes[0], (int)InicializeLevel.Rates[0]));
    }

    [Fact]
    public void ADoubleClickElsewhereOrWhileWalkingDoesNothing()
    {
        // A double click on the Gate at step 0, or on the far Floor, leaves the step unchanged,
        // and of two Shed double clicks the second lands while he walks and is ignored.
        Do("dblclick Gate", "dblclick Floor 500 500", "wait 1");
        Assert.Equal(0, tutorial.index);
        Do("dblclick Shed", "dblclick Shed", "wait 2");
        Assert.Equal(1, tutorial.index);
    }
}
