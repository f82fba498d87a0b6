/*
 * Persistent manager that exposes saved settings and progress as static properties, each reading
 * and writing one ObscuredPrefs key and falling back to a default when the key is absent. Awake
 * stores the newest copy in Instance and keeps it alive across scenes. When scene 0 loads again,
 * the extra copy is destroyed. When scene 1 loads, the object at the Resources path
 * levels[LevelsManager.levelID] is instantiated.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class InicializeLevel : MonoBehaviour
{
    public static InicializeLevel Instance;
    public UnityEngine.Audio.AudioMixer mixer;
    public AudioSource click;
    public AudioSource start;
    public string[] levels;
    public static bool IsSound
    {
        get
        {
            // With no stored key the getter returns true, so sound is on until a value is first
            // saved.
            if (ObscuredPrefs.HasKey("Sound"))
                return ObscuredPrefs.GetBool("Sound");
            return ObscuredPrefs.GetBool("Sound", true);
        }
        set
        {
            ObscuredPrefs.SetBool("Sound", value);
        }
    }

    public static bool IsMusic
    {
        get
        {
            if (ObscuredPrefs.HasKey("Music"))
                return ObscuredPrefs.GetBool("Music");
            return ObscuredPrefs.GetBool("Music", true);
        }
        set
        {
            ObscuredPrefs.SetBool("Music", value);
        }
    }

    public static byte[] Jokes
    {
        get
        {
            if (ObscuredPrefs.HasKey("Jokes"))
                return ObscuredPrefs.GetByteArray("Jokes");
            // Without a stored array the default is six zero bytes, matching the six entries of
            // MaxJokes.
            return ObscuredPrefs.GetByteArray("Jokes", 0, 6);
        }
        set
        {
            ObscuredPrefs.SetByteArray("Jokes", value);
        }
    }
    /// <summary>
    /// Six values indexed in parallel with the six-byte Jokes array; unlike Jokes, they are not
    /// persisted.
    /// </summary>
    public byte[] MaxJokes = new byte[6] { 1, 1, 2, 3, 3, 4 };

    public static byte[] Times
    {
        get
        {
            if (ObscuredPrefs.HasKey("Times"))
                return ObscuredPrefs.GetByteArray("Times");
            return ObscuredPrefs.GetByteArray("Times", 0, 6);
        }
        set
        {
            ObscuredPrefs.SetByteArray("Times", value);
        }
    }
    /// <summary>
    /// Six values indexed in parallel with Times and, like MaxJokes, kept only in memory.
    /// </summary>
    public byte[] MaxTimes = new byte[6] { 0, 50, 188, 88, 138, 175 };

    public static byte[] Rates
    {
        get
        {
            if (ObscuredPrefs.HasKey("Rates"))
                return ObscuredPrefs.GetByteArray("Rates");
            return ObscuredPrefs.GetByteArray("Rates", 0, 6);
        }
        set
        {
            ObscuredPrefs.SetByteArray("Rates", value);
        }
    }

    public static int BonusTips
    {
        get
        {
            if (ObscuredPrefs.HasKey("BonusTips"))
                return ObscuredPrefs.GetInt("BonusTips");
            return ObscuredPrefs.GetInt("BonusTips", 0);
        }
        set
        {
            ObscuredPrefs.SetInt("BonusTips", value);
        }
    }

    public static int OpenedLvl
    {
        get
        {
            if (ObscuredPrefs.HasKey("OpenedLvl"))
                return ObscuredPrefs.GetInt("OpenedLvl");
            // A fresh install reads as level 1 before anything is saved.
            return ObscuredPrefs.GetInt("OpenedLvl", 1);
        }
        set
        {
            ObscuredPrefs.SetInt("OpenedLvl", value);
        }
    }
    public static bool DisableADS
    {
        get
        {
            if (ObscuredPrefs.HasKey("DisableADS"))
                return ObscuredPrefs.GetBool("DisableADS");
            return ObscuredPrefs.GetBool("DisableADS", false);
        }
        set
        {
            ObscuredPrefs.SetBool("DisableADS", value);
        }
    }

    public static bool IsLevelMap = false;
    void Awake()
    {
        // Each new copy overwrites Instance, so it points at whichever copy ran Awake most
        // recently, and that copy is the one kept below.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    void OnLevelWasLoaded(int id)
    {
        // Reloading scene 0 spawns a second manager; the one that is not Instance is destroyed so a
        // single instance remains.
        if (id == 0)
        {
            InicializeLevel[] inits = FindObjectsOfType<InicializeLevel>();
            if (inits.Length > 1)
            {
                // Only one extra copy is removed, and the survivor is the one matching Instance.
                Destroy(inits[0] == Instance ? inits[1].gameObject : inits[0].gameObject);
            }
        }
        if (id == 1)
        {
            // levelID must be a valid index into levels, and that entry must be a Resources path
            // that loads an object.
            Instantiate(Resources.Load(levels[LevelsManager.levelID]));
        }
    }
}
