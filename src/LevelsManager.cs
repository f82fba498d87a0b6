using UnityEngine;

/// <summary>
/// The level map. Each child is the button of the level at its position: 0 the tutorial, 1–5 the
/// levels. A level starts only when it is at most InicializeLevel.OpenedLvl.
/// </summary>
public class LevelsManager : MonoBehaviour
{
    public static int levelID;

    void Start()
    {
        foreach (Transform t in transform)
        {
            UIEventListener.Get(t.gameObject).onClick += LevelButton;
        }
    }

    void LevelButton(GameObject go)
    {
        int id = go.transform.GetSiblingIndex();
        if (id > InicializeLevel.OpenedLvl)
            return;
        InicializeLevel.Instance.click.Play();
        levelID = id;
        Application.LoadLevel(1);
    }
}
