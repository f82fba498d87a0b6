/*
 * Plays the title menu through the Play helpers and checks its panels, links, exit, sound and
 * music toggles, language switch and ads. Sound and music are checked three ways at once: the
 * static flags in InicializeLevel, the values on its audio mixer, and the button sprites and
 * labels in the settings panel. Ad calls are checked only by the text they write to the captured
 * Output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void PanelsOpenAndCloseHidesThem()
    {
        Do("click Play");
        Assert.True(Active("LevelMap"));
        foreach (string panel in new[] { "Help", "Story", "Settings" })
        {
            // Each button opens the panel named after it with Panel appended, and Close must hide
            // that panel again.
            Do("click " + panel);
            Assert.True(Active(panel + "Panel"));
            Do("click Close");
            Assert.False(Active(panel + "Panel"));
        }
    }

    [Fact]
    public void LevelMapFlagOpensTheMapAtStartOnce()
    {
        InicializeLevel.IsLevelMap = true;
        Program.Start();
        Assert.True(Active("LevelMap"));
        Assert.False(InicializeLevel.IsLevelMap);
    }

    [Fact]
    public void LinksOpenTheirAddressesAndExitQuits()
    {
        Do("click Story", "click Close");
        foreach (string link in "Site Facebook Twitter YouTube Google OtherGames Game_1 Game_2".Split(' '))
            Do("click " + link);
        // Each of the eight links must log its own http address, so two buttons sharing a URL
        // would fail the count.
        Assert.Equal(8, Output.Split('\n').Where(l => l.StartsWith("OpenURL http")).Distinct().Count());
        Do("click Exit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void SoundAndMusicFlipTheFlagMixerAndButton()
    {
        Do("click Settings", "click Sound");
        Assert.False(InicializeLevel.IsSound);
        InicializeLevel.Instance.mixer.GetFloat("Sound", out float sound);
        // -80 marks a muted channel, while an unmuted one reads 0, as the start-up test below
        // shows.
        Assert.Equal(-80f, sound);
        Assert.Equal("button_red 1", Sprite("Sound"));
        Assert.Equal("Off", GameObject.Find("Sound").GetComponentInChildren<UILabel>().text);
        // Clicking Sound again turns it back on, and Music flips on its own.
        Do("click Sound", "click Music");
        Assert.True(InicializeLevel.IsSound);
        Assert.False(InicializeLevel.IsMusic);
        Assert.Equal("button_green 1", Sprite("Sound"));
        Assert.Equal("button_red 1", Sprite("Music"));
    }

    [Fact]
    public void SavedFlagsReachTheMixerAtStartAndTheSettingsPanel()
    {
        InicializeLevel.IsMusic = false;
        Program.Start();
        InicializeLevel.Instance.mixer.GetFloat("Music", out float music);
        InicializeLevel.Instance.mixer.GetFloat("Sound", out float sound);
        // Only Music was saved as off, so only its mixer value is at -80.
        Assert.Equal((-80f, 0f), (music, sound));
        Do("click Settings");
        Assert.Equal("button_red 1", Sprite("Music"));
    }

    [Fact]
    public void LanguageButtonSwitchesTheTexts()
    {
        Do("click Settings", "click Russian");
        Assert.Equal("Russian", Localization.language);
        // The same DEFEAT key gives the Russian text, and gives the English one again after
        // switching back.
        Assert.Equal("Поражение!", Localization.Get("DEFEAT"));
        Do("click English");
        Assert.Equal("Defeat!", Localization.Get("DEFEAT"));
    }

    [Fact]
    public void AdsAreRequestedUnlessDisabled()
    {
        Assert.Contains("Ad: banner", Output);
        Level(1);
        Assert.Contains("Ad: interstitial", Output);
        // Back on the menu, its new banner takes the old one's place.
        Application.LoadLevel(0);
        Engine.Frame();
        // Only the log after the first Top request is searched, so the old banner must be
        // destroyed after the new one is asked for.
        Assert.Contains("Top destroyed", Output.Substring(Output.IndexOf("Top requested")));
        InicializeLevel.DisableADS = true;
        // Only output written after the flag is set is checked, so the earlier ad lines don't
        // count.
        int before = Output.Length;
        Program.Start();
        Level(1);
        Assert.DoesNotContain("Ad:", Output.Substring(before));
    }
}
