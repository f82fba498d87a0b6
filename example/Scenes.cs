// The scenes and Resources that Unity's editor would hold, built in code: scene 0 the menu, scene 1
// the game, and the houses under the Resources paths of InicializeLevel.levels. Positions are plain
// numbers; there is no art. The names are the ones a user clicks (README).
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
    /// <summary>
    /// The Resources paths of the houses, also handed to the manager as its level list. Only
    /// "Tutorial" builds the tutorial house; the other five all build the same neighbour's house.
    /// </summary>
    public static readonly string[] Levels = { "Tutorial", "Level1", "Level2", "Level3", "Level4", "Level5" };

    // Door pairs between rooms: the yard and the hallway, the hallway and the living room, the
    // bathroom and the kitchen.
    static readonly int[,] doors = { { 3, 4 }, { 22, 49 }, { 23, 24 }, { 57, 56 } };

    /// <summary>
    /// Scene numbers map to builders that Engine.LoadLevel calls, and each level path maps to a
    /// house builder for Resources. A repeat call replaces the entries. The foreach variable is
    /// fresh on each pass, so each lambda keeps its own level name.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes[0] = Menu;
        Engine.Scenes[1] = Game;
        foreach (string level in Levels)
            Resources.Register(level, () => House(level == "Tutorial"));
    }

    /// <summary>
    /// The parent is set before localPosition, so x and y are relative to the parent, or world
    /// coordinates when the parent is null. For example, point 13 under the house root sits at
    /// (100, -100).
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    static T Make<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component, new() =>
        Make(name, parent, x, y).AddComponent<T>();

    /// <summary>
    /// Made inactive, so the engine neither wakes nor starts its behaviours until it or a parent is
    /// activated. The LevelsManager on LevelMap, for example, stays idle until the map is shown.
    /// </summary>
    static GameObject Hidden(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.SetActive(false);
        return go;
    }

    // The inspector's wiring of a [SerializeField] private field.
    static void Wire(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// Upper-cases only the first letter: "game_1" gives "Game_1" and "youTube" gives "YouTube". An
    /// empty string throws.
    /// </summary>
    static string Capital(string s) => char.ToUpper(s[0]) + s.Substring(1);

    /// <summary>
    /// Scene 0. Each of the menu's private fields is wired to a child named after the field with a
    /// capital first letter. That object name is the one the user types in a click command.
    /// </summary>
    static void Menu()
    {
        InicializeLevel manager = Make<InicializeLevel>("Manager", null);
        manager.mixer = new UnityEngine.Audio.AudioMixer();
        manager.click = Make<AudioSource>("Click", manager.transform);
        manager.start = Make<AudioSource>("StartSound", manager.transform);
        manager.levels = Levels;

        StartMenuManager menu = Make<StartMenuManager>("Menu", null);
        foreach (string button in "play help settings exit game_1 game_2 site facebook twitter youTube google story otherGames".Split(' '))
            Wire(menu, button, Make(Capital(button), menu.transform));

        // The map's children Level0 to Level5 are made in order, so each child's sibling index
        // equals the level id that LevelsManager reads.
        GameObject levelMap = Hidden("LevelMap", menu.transform);
        levelMap.AddComponent<LevelsManager>();
        for (int i = 0; i < Levels.Length; i++)
            Make("Level" + i, levelMap.transform);
        Wire(menu, "levelsPanel", levelMap);

        foreach (string name in new[] { "helpPanel", "storyPanel", "settingsPanel" })
        {
            GameObject panel = Hidden(Capital(name), menu.transform);
            // The lambda captures this pass's panel, so each Close button closes its own panel.
            UIEventListener.Get(Make("Close", panel.transform)).onClick += go => menu.CloseButton(panel);
            Wire(menu, name, panel);
        }
        // Finds the SettingsPanel made in the loop above, so this has to come after that loop.
        Transform settings = menu.transform.Find("SettingsPanel");
        foreach (string name in new[] { "sound", "music" })
        {
            GameObject button = Make(Capital(name), settings);
            button.AddComponent<UISprite>();
            Make<UILabel>("Label", button.transform);
            Wire(menu, name, button);
        }
        GameObject languages = Make("Languages", settings);
        // One child is made per language column in the header of Localization.csv, so that file
        // has to be readable when the menu is built.
        foreach (string language in Localization.knownLanguages)
            Make(language, languages.transform);
        Wire(menu, "languages", languages);
    }

    /// <summary>
    /// Scene 1 holds only the cameras and the viewport. The main camera is tagged MainCamera,
    /// starts its audio source and gets a MovementCamera with the target (600, -300). The
    /// viewport's corners are at (100, 400) and (600, 100).
    /// </summary>
    static void Game()
    {
        GameObject main = Make("MainCamera", null);
        main.tag = "MainCamera";
        main.AddComponent<Camera>();
        main.AddComponent<AudioSource>().Play();
        main.AddComponent<MovementCamera>().target = new Vector3(600, -300);

        UIViewport viewport = Make<Camera>("Viewport", null).gameObject.AddComponent<UIViewport>();
        viewport.topLeft = Make("TopLeft", null, 100, 400).transform;
        viewport.bottomRight = Make("BottomRight", null, 600, 100).transform;
    }

    /// <summary>
    /// The first test that matches decides, so 57 falls in HALLWAY and 71 in BATHROOM. Otherwise
    /// 0–3 is NONE, 4–23 HALLWAY, 24–31 BATHROOM, 32–54 LIVING_ROOM, and 55–70 (but 57) KITCKEN.
    /// For example, 56 fails every test up to i &lt;= 54 and becomes KITCKEN.
    /// </summary>
    static Location Room(int i) =>
        i <= 3 ? Location.NONE : i <= 23 || i == 57 ? Location.HALLWAY : i <= 31 || i == 71 ? Location.BATHROOM
        : i <= 54 ? Location.LIVING_ROOM : Location.KITCKEN;

    /// <summary>
    /// These are the names GameObject.Find matches in a command. Every other point gets "P" plus
    /// its index, such as "P42".
    /// </summary>
    static string PointName(int i)
    {
        switch (i)
        {
            case 0: return "Yard";
            case 1: return "Gate";
            case 2: return "Shed";
            case 15: return "Phone";
            case 27: return "Toilet";
            case 33: return "TV";
            case 37: return "Radio";
            case 40: return "Chair";
            case 53: return "Rug";
            case 64: return "Beer";
            case 67: return "Fridge";
            case 69: return "Sink";
            default: return "P" + i;
        }
    }

    // One builder for both houses: the 72 points that the joining tables index, on a grid of 12 a
    // row, the player, the bag and the panels; then the tutorial's or the neighbour's own part.
    static GameObject House(bool tutorial)
    {
        Transform root = Make(tutorial ? "TutorialHouse" : "House", null).transform;
        Point[] points = new Point[72];
        for (int i = 0; i < points.Length; i++)
        {
            // Point i sits at column i % 12 and row i / 12. For example, i = 25 gives (100, -200).
            // Order equals the index, as the joining tables need.
            points[i] = Make<Point>(PointName(i), root, 100 * (i % 12), -100 * (i / 12));
            points[i].Order = i;
            points[i].location = Room(i);
            points[i].gameObject.AddComponent<Animator>();
        }
        // Each pair is joined both ways. For {3, 4}, point 3's output is point 4's transform and
        // point 4's is point 3's. The colliders are what PlayerController switches off while it
        // passes through.
        for (int d = 0; d < doors.GetLength(0); d++)
        {
            for (int k = 0; k < 2; k++)
            {
                Point door = points[doors[d, k]];
                door.IsDoor = true;
                door.gameObject.AddComponent<Door>().output = points[doors[d, 1 - k]].transform;
                door.gameObject.AddComponent<BoxCollider2D>();
            }
        }
        // The yard, point 0, is the only exit.
        points[0].IsExit = true;

        GameObject player = Make("Player", root);
        player.AddComponent<Animator>();
        player.AddComponent<SpriteRenderer>();
        Transform sounds = Make("Sounds", root).transform;
        Transform ui = Make("UI", root).transform;
        // The bag starts hidden, and Inventory's BagOpen shows it.
        Make<Inventory>("BagButton", ui).bag = Hidden("Bag", ui);
        UISprite progress = Make<UISprite>("Progress", ui);
        // UISprite starts at fill 1, so progress is reset to empty.
        progress.fillAmount = 0;
        UILabel percent = Make<UILabel>("ProgressText", ui);
        Transform end = Hidden("EndPanel", ui).transform;
        UILabel title = Make<UILabel>("Title", end);
        UILabel rating = Make<UILabel>("Rating", end);
        UILabel bonus = Make<UILabel>("BonusTips", end);

        // The tutorial house gets a Tutorial script on the player and returns before any neighbour
        // or PlayerController is made.
        if (tutorial)
        {
            Tutorial t = player.AddComponent<Tutorial>();
            t.sounds = "Use Door Win Step".Split(' ').Select(s => Make<AudioSource>(s, sounds)).ToList();
            t.help = Make<UILabel>("Help", ui);
            t.cursor = Make<UISprite>("Cursor", ui);
            t.joke = Make<UISprite>("Joke", ui);
            t.endPanel = end.gameObject;
            t.title = title;
            t.raiting = rating;
            t.bonusTips = bonus;
            t.progressAmount = progress;
            t.percentProgress = percent;
            Transform floor = Make("Floor", root).transform;
            floor.gameObject.tag = "Floor";
            Make("Wall", root, 0, 100).tag = "Wall";
            // Each step's object: the shed with the keys, the phone behind the front door, the floor
            // by the yard (steps 2–5), the gate that the keys open, the yard to leave by.
            int[] steps = { 2, 15, -1, -1, -1, -1, 1, 0 };
            // A step of -1 puts its pointer under Floor, and any other step puts it under that
            // point. Step 0 goes under point 2, the Shed. The eight pointers line up with the
            // eight instructions.
            t.pointers = steps.Select((s, i) => Make("Pointer" + i, s < 0 ? floor : points[s].transform).transform).ToArray();
            t.instructions = new[] {
                "Double-click the shed to take what lies in it",
                "Double-click the phone: doors take you through",
                "Double-click the floor by the yard to walk back",
                "A click shows the cursor: Move, Door or Take. Double-click the floor to go on",
                "Click the bag button to open the bag. Double-click the floor to go on",
                "Click the keys in the bag to hold them. Double-click the floor to go on",
                "Double-click the gate to open it with the keys",
                "Double-click the yard to leave" };
            points[2].present.Add(Items.KEYS);
            points[1].need.Add(Items.KEYS);
            // A hidden child named Animation on the gate, the name PlayerController looks up once
            // a prank is done.
            Hidden("Animation", points[1].transform);
            return root.gameObject;
        }

        // At (0, -300) in the root, the same spot as point 36.
        NeighborController n = Make<NeighborController>("Neighbor", root, 0, -300);
        n.gameObject.AddComponent<Animator>();
        n.gameObject.AddComponent<SpriteRenderer>();
        PlayerController p = player.AddComponent<PlayerController>();
        p.neighbor = n;
        // The player object stays at the root origin, which is point 0's position, so this start
        // point matches where it stands.
        p.current = points[0];
        // PlayerController finds these AudioSources by object name, for example FindSound("Door").
        p.sounds = ("Radio_on Chair GrabBeer Move PapperFlip TV_on TV_off Fridge VineOpen Phone Door Door_Close Fall Fall_2 " +
            "Angry Angry_2 VineJoke Pins PhoneJoke Cloud WinLevel LoseLevel").Split(' ').Select(s => Make<AudioSource>(s, sounds)).ToList();
        n.player = p;
        n.endPanel = end.gameObject;
        n.title = title;
        n.raiting = rating;
        n.bonusTips = bonus;
        n.progressAmount = progress;
        n.percentProgress = percent;
        n.timerAmount = Make<UISprite>("Timer", ui);
        n.percentTimer = Make<UILabel>("TimerText", ui);
        n.think = Make<UISprite>("Think", ui);
        n.levelTime = Make<UILabel>("LevelTime", end);
        n.trophy = Make<UISprite>("Trophy", end);
        n.jokeContainer = Make("Jokes", ui).transform;
        for (int i = 0; i < 4; i++)
            Make<UISprite>("Joke" + i, n.jokeContainer);
        points[15].gameObject.AddComponent<UISprite>().spriteName = "phone";
        points[37].gameObject.AddComponent<UISprite>().spriteName = "radio";
        // Under the radio and the sink, PlayerController switches on this child once the prank is
        // done and leaves no item there.
        Hidden("Animation", points[37].transform);
        Hidden("Animation", points[69].transform);

        // Every item lies in the shed; each prank point needs its own. The rug is on his way
        // between the chair and the kitchen: the banana peel left there is the trap.
        points[2].present.AddRange(new[] { Items.BANANA_PEEL, Items.NAILS, Items.FORK, Items.LAXATIVE, Items.EGG, Items.TURN_SCREW, Items.KEYS });
        // The rug is neither Handmade nor given an Animation child, so a finished peel prank
        // leaves a child named BANANA_PEEL under the rug. The sink's prank instead switches on its
        // Animation.
        points[53].need.Add(Items.BANANA_PEEL);
        points[69].need.Add(Items.TURN_SCREW);
        // The two arrays pair up by index: Chair needs NAILS, TV needs FORK, Beer needs LAXATIVE,
        // Fridge needs EGG and Phone needs KEYS. Each of these is Handmade, so nothing is left
        // lying on it.
        int[] byHand = { 40, 33, 64, 67, 15 };
        Items[] items = { Items.NAILS, Items.FORK, Items.LAXATIVE, Items.EGG, Items.KEYS };
        for (int i = 0; i < byHand.Length; i++)
        {
            points[byHand[i]].need.Add(items[i]);
            points[byHand[i]].Handmade = true;
        }
        return root.gameObject;
    }
}
