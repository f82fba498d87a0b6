/*
 * Drives the start menu: it loads a top banner ad unless ads are disabled, binds the menu buttons
 * to click handlers, and reopens the level panel when returning from a level. The sound and music
 * on/off state lives in static flags on InicializeLevel. The handlers flip those flags and then
 * push them into its audio mixer, so the choice outlasts a reload of this scene. Most handlers
 * first play the shared click sound, then show a panel, open an external page or quit.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class StartMenuManager : MonoBehaviour {
    /// <summary>
    /// Inspector references; Start gives each button object its click handler.
    /// </summary>
    [SerializeField] [Header("		Start panel")] private GameObject levelsPanel;
    [SerializeField] private GameObject play;
    [SerializeField] private GameObject help;
    [SerializeField] private GameObject settings;
    [SerializeField] private GameObject exit;
    [SerializeField] private GameObject game_1;
    [SerializeField] private GameObject game_2;

    [SerializeField] [Header("		Social networks")] private GameObject site;
    [SerializeField] private GameObject facebook;
    [SerializeField] private GameObject twitter;
    [SerializeField] private GameObject youTube;
    [SerializeField] private GameObject google;

    [SerializeField] [Header("		Other...")] private GameObject helpPanel;
    [SerializeField] private GameObject storyPanel;
    [SerializeField] private GameObject story;
    [SerializeField] private GameObject otherGames;

    [SerializeField] [Header("		Settings panel")] private GameObject settingsPanel;
    [SerializeField] private GameObject sound;
    [SerializeField] private GameObject music;
    [SerializeField] private GameObject languages;
    // The one banner shown; a new load of the menu destroys the old one before making its own.
    static BannerView bannerView;
    
	/// <summary>
	/// With DisableADS set, no banner is requested; otherwise each load of this menu replaces the
	/// previous banner.
	/// </summary>
	void Awake () {
        if (!InicializeLevel.DisableADS) {
        RequestBanner();
        }
	}

    void Start() {
        // NGUI's UIEventListener.Get returns the object's listener, adding one if absent, and each
        // handler receives the clicked object.
        UIEventListener.Get(play).onClick += PlayButton;
        UIEventListener.Get(help).onClick += HelpButton;
        UIEventListener.Get(settings).onClick += SettingsButton;
        UIEventListener.Get(exit).onClick += ExitButton;
        UIEventListener.Get(game_1).onClick += Game_1_Button;
        UIEventListener.Get(game_2).onClick += Game_2_Button;

        UIEventListener.Get(site).onClick += SiteButton;
        UIEventListener.Get(facebook).onClick += FacebookButton;
        UIEventListener.Get(twitter).onClick += TwitterButton;
        UIEventListener.Get(youTube).onClick += YouTubeButton;
        UIEventListener.Get(google).onClick += GoogleButton;

        UIEventListener.Get(story).onClick += StoryButton;
        UIEventListener.Get(otherGames).onClick += OtherGamesButton;

        UIEventListener.Get(sound).onClick += SoundButton;
        UIEventListener.Get(music).onClick += MusicButton;

        // All language buttons share one handler; SetLanguage tells them apart by their position
        // among these children.
        foreach (Transform t in languages.transform) {
            UIEventListener.Get(t.gameObject).onClick += SetLanguage;
        }

        // Returning from a level sets IsLevelMap, so the level panel opens at once; clearing it
        // makes a later menu load show the start panel.
        if (InicializeLevel.IsLevelMap) {
            levelsPanel.SetActive(true);
            InicializeLevel.IsLevelMap = false;
        }
        // Applies the saved sound and music flags to the mixer even though the settings panel and
        // its buttons are not shown yet.
        CheckVolumeToStart();
    }

    private void RequestBanner() {
        string adUnitId = "ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX";
        if (bannerView != null) {
            bannerView.Destroy();
        }
        // SmartBanner sizes the ad to the screen width, anchored to the top edge.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    private void PlayButton(GameObject go) {
        // Each link handler follows one pattern: first the click sound, then Application.OpenURL
        // passes the page to the system.
        InicializeLevel.Instance.click.Play();
        levelsPanel.SetActive(true);
    }

    private void HelpButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        helpPanel.SetActive(true);
    }

    private void SettingsButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        settingsPanel.SetActive(true);
        // Opening the panel refreshes the sound and music buttons so they match the current flags.
        CheckVolume();
    }

    private void ExitButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        // Application.Quit has no effect when running in the editor.
        Application.Quit();
    }

    private void SiteButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("http://studio.example");
    }
    private void FacebookButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }
    private void TwitterButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://twitter.com/ExampleStudio");
    }
    private void YouTubeButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://www.youtube.com/channel/CHANNEL_ID");
    }
    private void GoogleButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://plus.google.com/u/0/PROFILE_ID");
    }
    private void StoryButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        storyPanel.SetActive(true);
    }
    private void OtherGamesButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
    }

    private void Game_1_Button(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.thecranks");
    }

    private void Game_2_Button(GameObject go) {
        InicializeLevel.Instance.click.Play();
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.two_players_zombie_tic_tac_toe&hl=ru");
    }

    private void SoundButton(GameObject go) {
        // Flips the flag first, then writes 0 when on or -80 when off to the exposed Sound
        // parameter and recolors the clicked button; unlike most handlers it plays no click sound.
        InicializeLevel.IsSound = !InicializeLevel.IsSound;
        if (InicializeLevel.IsSound) {
            InicializeLevel.Instance.mixer.SetFloat("Sound", 0f);
            go.GetComponent<UISprite>().spriteName = "button_green 1";
            go.GetComponentInChildren<UILabel>().text = "On";
        } else {
            InicializeLevel.Instance.mixer.SetFloat("Sound", -80f);
            go.GetComponent<UISprite>().spriteName = "button_red 1";
            go.GetComponentInChildren<UILabel>().text = "Off";
        }
    }

    private void MusicButton(GameObject go) {
        // Same toggle as SoundButton, applied to the Music parameter.
        InicializeLevel.IsMusic = !InicializeLevel.IsMusic;
        if (InicializeLevel.IsMusic) {
            InicializeLevel.Instance.mixer.SetFloat("Music", 0f);
            go.GetComponent<UISprite>().spriteName = "button_green 1";
            go.GetComponentInChildren<UILabel>().text = "On";
        } else {
            InicializeLevel.Instance.mixer.SetFloat("Music", -80f);
            go.GetComponent<UISprite>().spriteName = "button_red 1";
            go.GetComponentInChildren<UILabel>().text = "Off";
        }
    }


    /// <summary>
    /// Not bound in Start; it hides whatever object it receives rather than a fixed panel.
    /// </summary>
    public void CloseButton(GameObject go) {
        InicializeLevel.Instance.click.Play();
        go.SetActive(false);
    }

    private void SetLanguage(GameObject go) {
        InicializeLevel.Instance.click.Play();
        // The child index is the key into knownLanguages: the third child, index 2, selects
        // knownLanguages[2]. The children must stay in the same order as the known languages, and
        // a child past the end of that list throws.
        Localization.language = Localization.knownLanguages[go.transform.GetSiblingIndex()];
    }

    /// <summary>
    /// Only sets the mixer; unlike CheckVolume it leaves the button sprites and labels alone.
    /// </summary>
    private void CheckVolumeToStart() {
        if (InicializeLevel.IsSound) {
            InicializeLevel.Instance.mixer.SetFloat("Sound", 0f);
        } else {
            InicializeLevel.Instance.mixer.SetFloat("Sound", -80f);
        }

        if (InicializeLevel.IsMusic) {
            InicializeLevel.Instance.mixer.SetFloat("Music", 0f);
        } else {
            InicializeLevel.Instance.mixer.SetFloat("Music", -80f);
        }
    }

    /// <summary>
    /// Reads the flags without changing them, then makes both mixer parameters and both buttons
    /// match, green with On or red with Off.
    /// </summary>
    private void CheckVolume() {
        if (InicializeLevel.IsSound) {
            InicializeLevel.Instance.mixer.SetFloat("Sound", 0f);
            sound.GetComponent<UISprite>().spriteName = "button_green 1";
            sound.GetComponentInChildren<UILabel>().text = "On";
        } else {
            InicializeLevel.Instance.mixer.SetFloat("Sound", -80f);
            sound.GetComponent<UISprite>().spriteName = "button_red 1";
            sound.GetComponentInChildren<UILabel>().text = "Off";
        }

        if (InicializeLevel.IsMusic) {
            InicializeLevel.Instance.mixer.SetFloat("Music", 0f);
            music.GetComponent<UISprite>().spriteName = "button_green 1";
            music.GetComponentInChildren<UILabel>().text = "On";
        } else {
            InicializeLevel.Instance.mixer.SetFloat("Music", -80f);
            music.GetComponent<UISprite>().spriteName = "button_red 1";
            music.GetComponentInChildren<UILabel>().text = "Off";
        }
    }
}
