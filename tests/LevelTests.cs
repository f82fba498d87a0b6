/*
 * Starts single levels through the Play helpers and plays them with scripted clicks and waits in
 * game seconds. It then checks the neighbour's route, the pathfinding and the pranks, along with
 * what a win or a loss writes to the saved progress in InicializeLevel. Tests set saved values
 * either before Level starts a level or right after it, and the expected results rest on those
 * values.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void LevelStartShowsItsJokeIconsAndCountsDownThenOvertime()
    {
        NeighborController n = Level(1);
        // This saved best time of 10 for level 1 must survive the late finish below.
        InicializeLevel.Times = new byte[] { 0, 10, 0, 0, 0, 0 };
        Assert.True(Active("Joke0"));
        Assert.False(Active("Joke1"));
        // The timer reads 0:49 right after the start; 55 seconds later the countdown has run out
        // and the timer holds at 0:00.
        Assert.Equal("0:49", Text("TimerText"));
        Do("wait 55");
        Assert.Equal("0:00", Text("TimerText"));

        // A prank after the countdown: no medal, and only what is better is saved.
        Get<Point>("Chair").IsJoked = true;
        Do("wait 40");
        Assert.Equal("Level complete!", Text("Title"));
        Assert.False(Get<UISprite>("Trophy").enabled);
        Assert.True(n.player.FindSound("WinLevel").isPlaying);
        // A win without a medal opens no level and gives no bonus tip, so OpenedLvl stays at its
        // default of 1.
        Assert.Equal((1, 0), (InicializeLevel.OpenedLvl, InicializeLevel.BonusTips));
        // The saved time of 10 stays, while the prank count rises from 0 to 1 because that is
        // better.
        Assert.Equal((10, 1), ((int)InicializeLevel.Times[1], (int)InicializeLevel.Jokes[1]));
    }

    // Each think sprite, with the point where he stands when he turns to it.
    [Theory]
    [InlineData(1, "chair@P36 beer@Chair chair@Beer")]
    [InlineData(2, "chair@P36 beer@Chair chair@Beer toilet@Chair beer@Toilet chair@Beer")]
    [InlineData(3, "chair@P36 fridge@Chair vine@Fridge chair@Fridge")]
    [InlineData(4, "chair@P36 fridge@Chair phone@Fridge chair@Phone")]
    [InlineData(5, "chair@P36 fridge@Chair toilet@Fridge chair@Toilet")]
    public void TheNeighbourWalksTheRoutineOfEachLevel(int level, string routine)
    {
        NeighborController n = Level(level);
        List<string> seen = new List<string>();
        // The loop runs for at most 70 game seconds, that is 70 / Engine.Step frames, and stops
        // early once it has seen as many entries as the routine lists, three for level 1.
        for (int frame = 0; frame < 70 / Engine.Step && seen.Count < routine.Split(' ').Length; frame++)
        {
            // An entry is added only when the Think sprite differs from the one that starts the
            // last entry, so each turn is recorded once, with the point he stands on in that
            // frame.
            string think = Sprite("Think") + "@";
            if (seen.Count == 0 || !seen[seen.Count - 1].StartsWith(think))
                seen.Add(think + PointAt(n.points, "Neighbor"));
            Engine.Frame();
        }
        Assert.Equal(routine, string.Join(" ", seen));
    }

    [Fact]
    public void TheDearEdgeIsTakenOnlyWhereNoCheaperWayGoesRound()
    {
        NeighborController n = Level(1);
        Engine.Frame();
        // Paths are searched from point 49. Point 55 lies on the dear edge, which the route to
        // point 5 avoids and the route to point 57 must use, and the route to the source itself is
        // empty.
        n.searchPath.AlgorithmRun(n.points[49]);
        Assert.DoesNotContain(n.points[55], n.searchPath.MinPath(n.points[5]));
        Assert.Contains(n.points[55], n.searchPath.MinPath(n.points[57]));
        Assert.Empty(n.searchPath.MinPath(n.points[49]));
    }

    [Fact]
    public void TheNeighbourWaitsWhileADoorIsBusy()
    {
        NeighborController n = Level(4);
        Do("wait 14");
        // The disabled P57 collider stands for the busy door: five seconds later he still waits at
        // P56, and once the collider is enabled again he reaches the Phone within 12 seconds.
        Get<BoxCollider2D>("P57").enabled = false;
        Do("wait 5");
        Assert.Equal("P56", PointAt(n.points, "Neighbor"));
        Get<BoxCollider2D>("P57").enabled = true;
        Do("wait 12");
        Assert.Equal("Phone", PointAt(n.points, "Neighbor"));
    }

    // On a replay of a level already won, the medal opens no more levels.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ATrapThePlayerLeavesOnHisWayWinsTheLevel(bool replay)
    {
        // On a replay, level 2 is already open and level 1 is rated 1. Both cases must end at the
        // same saved values, so a first win opens level 2 and a replay leaves it as it is.
        if (replay)
            (InicializeLevel.OpenedLvl, InicializeLevel.Rates) = (2, new byte[] { 0, 1, 0, 0, 0, 0 });
        Level(1);
        // The peel is taken from the Shed and laid on the Rug, where it stays as the Rug's one
        // child, and walking off to P22 then lets the level play out to a win.
        Do("dblclick Shed", "wait 2", "click BANANA_PEEL", "dblclick Rug", "wait 11");
        Assert.Equal(1, GameObject.Find("Rug").transform.childCount);
        Do("dblclick P22", "wait 10");
        Assert.Equal("Level complete!", Text("Title"));
        Assert.Equal("medal_gold", Sprite("Trophy"));
        Assert.Equal("Bonus tips +1", Text("BonusTips"));
        // The gold medal gives a rating of 3, one bonus tip and one prank for level 1.
        Assert.Equal((2, 1, 1, 3), (InicializeLevel.OpenedLvl, InicializeLevel.BonusTips, (int)InicializeLevel.Jokes[1], (int)InicializeLevel.Rates[1]));
        Assert.Contains("interstitial ca-app-pub-0000000000000000/0000000000 shown", Output);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ThePlayerUsesOnlyTheSelectedItemThatThePointNeeds()
    {
        Level(1);
        // The FORK is selected but the Phone needs the KEYS, so the first try leaves the Phone
        // unpranked; it works once the KEYS are selected and the player comes back by way of P14.
        Do("dblclick Shed", "wait 2", "click FORK", "dblclick Phone", "wait 10");
        Assert.False(Get<Point>("Phone").IsJoked);
        Do("click KEYS", "dblclick P14", "wait 1", "dblclick Phone", "wait 2");
        Assert.True(Get<Point>("Phone").IsJoked);
        // The used KEYS leave nothing under the Phone and are hidden, while the unused FORK stays
        // active.
        Assert.Equal(0, GameObject.Find("Phone").transform.childCount);
        Assert.True(Active("FORK"));
        Assert.False(Active("KEYS"));
    }

    // Each prank as the player leaves it, counted once on the progress bar.
    [Theory]
    [InlineData(1, "TV")]
    [InlineData(1, "Chair")]
    [InlineData(1, "Sink")]
    [InlineData(1, "Rug")]
    [InlineData(2, "Beer")]
    [InlineData(3, "Fridge")]
    [InlineData(5, "Fridge")]
    [InlineData(4, "Phone")]
    public void EachPrankIsCountedOnce(int level, string point)
    {
        NeighborController n = Level(level);
        Point p = Get<Point>(point);
        // The Rug counts as pranked when a BANANA_PEEL sits under it and the other points through
        // IsJoked, while the Sink also needs its Animation child shown.
        if (point == "Rug")
            new GameObject("BANANA_PEEL").transform.parent = p.transform;
        else
            p.IsJoked = true;
        if (point == "Sink")
            p.transform.Find("Animation").gameObject.SetActive(true);
        Do("wait 60");
        int max = InicializeLevel.Instance.MaxJokes[level];
        // Progress is one prank out of the level's maximum, rounded, so a maximum of 3 reads 33%.
        Assert.Equal(Mathf.RoundToInt(100f / max) + "%", Text("ProgressText"));
        // The game pauses only where that single prank completes the level.
        Assert.Equal(max == 1, Time.timeScale == 0);
        Assert.Equal(3f, n.kTime);
    }

    [Fact]
    public void ThePlayerSeenInHisRoomLosesTheLevel()
    {
        NeighborController n = Level(1);
        // Caught in his room at P48, the player is scared and hidden, and the level ends in defeat
        // with no time saved.
        Do("dblclick P48", "wait 25");
        Assert.True(n.player.fear);
        Assert.False(Get<SpriteRenderer>("Player").enabled);
        Assert.Equal("Defeat!", Text("Title"));
        Assert.Equal("Pranks 0%: 0 of 1", Text("Rating"));
        Assert.Equal(0, InicializeLevel.Times[1]);
        Assert.Equal(0, Time.timeScale);
    }
}
