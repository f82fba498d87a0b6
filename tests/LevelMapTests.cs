/*
 * Plays the title menu and level map through the Play helpers, scripted clicks and single frames,
 * then checks what each scene leaves active. It covers which levels open the game scene and that
 * one manager outlives scene loads. It also checks that saved progress and settings return after a
 * restart with Program.Start, and that the viewport camera tracks its two marker objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelMapTests : Play
{
    [Fact]
    public void AnOpenLevelStartsTheGameSceneWithItsHouse()
    {
        Do("click Play", "click Level1");
        Assert.Equal(1, LevelsManager.levelID);
        Assert.True(Active("MainCamera"));
        Assert.False(Active("Menu"));
        Assert.Single(Object.FindObjectsOfType<NeighborController>());
        Assert.Empty(Object.FindObjectsOfType<Tutorial>());
    }

    [Fact]
    public void ALockedLevelDoesNothingAndTheTutorialIsAlwaysOpen()
    {
        // OpenedLvl starts at 1, as the defaults test shows, so Level3 is locked and the map stays
        // up, while Level0 is still accepted.
        Do("click Play", "click Level3");
        Assert.True(Active("LevelMap"));
        Assert.False(Active("MainCamera"));
        Do("click Level0");
        Assert.Equal(0, LevelsManager.levelID);
        Assert.True(Active("TutorialHouse(Clone)"));
    }

    [Fact]
    public void OneManagerLivesOnAcrossSceneLoads()
    {
        Do("click Play", "click Level1");
        // Reloading the menu scene brings its own manager, yet after one frame exactly one must be
        // found, and it must be the static Instance.
        Application.LoadLevel(0);
        Engine.Frame();
        InicializeLevel[] managers = Object.FindObjectsOfType<InicializeLevel>();
        Assert.Single(managers);
        Assert.Same(managers[0], InicializeLevel.Instance);
    }

    [Fact]
    public void ProgressAndSettingsHaveDefaultsAndSurviveARestart()
    {
        Assert.True(InicializeLevel.IsSound && InicializeLevel.IsMusic);
        // Each saved array holds one byte per level, 0 to 5, and all are zero on a fresh start.
        Assert.All(new[] { InicializeLevel.Jokes, InicializeLevel.Times, InicializeLevel.Rates }, saved => Assert.Equal(new byte[6], saved));
        Assert.Equal((0, 1), (InicializeLevel.BonusTips, InicializeLevel.OpenedLvl));
        Do("click Settings", "click Sound");
        InicializeLevel.Times = new byte[] { 0, 40, 0, 0, 0, 0 };
        InicializeLevel.OpenedLvl = 3;
        Program.Start();
        Assert.False(InicializeLevel.IsSound);
        Assert.Equal(40, InicializeLevel.Times[1]);
        Assert.Equal(3, InicializeLevel.OpenedLvl);
    }

    [Fact]
    public void ViewportFollowsItsMarkersAndHidingTopLeftTurnsItOff()
    {
        Do("click Play", "click Level1");
        Camera viewport = Get<Camera>("Viewport");
        // The rect starts from the markers' places: left 0.1, bottom 0.2 and top 0.2 + 0.6 = 0.8.
        Assert.Equal(new Rect(0.1f, 0.2f, 0.5f, 0.6f), viewport.rect);
        // Moving only BottomRight shifts the right and bottom edges, to 0.1 + 0.8 = 0.9 and 0.4,
        // while the top stays at 0.4 + 0.4 = 0.8 and the left at 0.1.
        GameObject.Find("BottomRight").transform.position = new Vector3(900, 200);
        Engine.Frame();
        Assert.Equal(new Rect(0.1f, 0.4f, 0.8f, 0.4f), viewport.rect);
        // The orthographic size follows the new rect height of 0.4.
        Assert.Equal(0.4f, viewport.orthographicSize, 3);
        GameObject.Find("TopLeft").SetActive(false);
        Engine.Frame();
        Assert.False(viewport.enabled);
    }
}
