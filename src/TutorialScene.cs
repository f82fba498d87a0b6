/*
 * Runs a step-by-step tutorial for a player sprite that walks over a graph of scene points. Start
 * collects the Point objects sorted by Order and builds edges from the joining table. It passes
 * both to SearchPath and hooks click and double-click handlers on points, floors and the wall. An
 * accepted double-click calls WalkTo, which runs the path search and starts the MoveToTarget
 * coroutine. That coroutine walks or passes through doors, picks up or uses items, then advances
 * index. NextPointer moves the on-screen pointer to the next step, and finishing step 7 completes
 * the level. The canMove and changeMove flags keep a second walk from starting mid-walk.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static Tutorial Instance = null;
    /// <summary>
    /// Indexed by index in NextPointer, which runs from 0 to 7, so it needs at least eight keys.
    /// The same holds for pointers.
    /// </summary>
    public string[] instructions;
    public UILabel help;
    public Transform[] pointers;
    public GameObject endPanel;
    public UILabel title;
    public UILabel raiting;
    public UILabel bonusTips;



    Animator anim;
    Transform player;
    public List<Point> points;
    public List<Side> sides;
    public SearchPath searchPath;
    Vector2 playerPoint;
    /// <summary>
    /// Limits the inspector value to 1–10. kTime scales the maximum speed passed to SmoothDamp,
    /// e.g. 3 gives a cap of 30000.
    /// </summary>
    [Range(1, 10)]
    public float kTime = 3;

    Vector2 targetPoint;
    Vector2 currentPos;

    /// <summary>
    /// A two-row table in which column i becomes a Side between points[joining[0, i]] and
    /// points[joining[1, i]]. Indices refer to the list after sorting by Order, so the scene must
    /// hold more points than the largest index.
    /// </summary>
    int[,] joining = new int[,] {
      { 0, 1, 2, 3, 4, 4, 6, 8, 11, 12, 12, 14, 14, 15, 16, 17, 17, 19, 20, 21, 21, 23, 24,
        25, 26, 26, 28, 29, 22, 49, 48, 47, 46, 44, 44, 43, 42, 41, 40, 39, 38, 36, 36, 35,
        34, 32, 48, 50, 51, 52, 53, 54, 55, 56, 57, 56, 58, 59, 59, 61, 62, 63, 63, 65, 66,
        66, 68, 69, 71, 71 },
      { 1, 2, 3, 4, 5, 6, 8, 11, 12, 13, 14, 16, 15, 13, 17, 18, 19, 20, 21, 22, 23,
        24, 25, 26, 27, 28, 29, 30, 49, 48, 47, 46, 44, 45, 43, 42, 41, 40, 39, 38, 36,
        37, 35, 34, 32, 33, 50,51,52,53,54,55,56,57,5,58,59,60,61,62,63,64,65,66,67,68,69,70,31,30}
    };

    #region Movement

    /// <summary>
    /// Set false when a walk starts and true when MoveToTarget finishes. The walk loop ends the
    /// coroutine early if it is found true.
    /// </summary>
    bool changeMove = true;
    /// <summary>
    /// False from an accepted double-click until MoveToTarget reaches its end, so further
    /// double-clicks are ignored meanwhile.
    /// </summary>
    bool canMove = true;

    /// <summary>
    /// Used by index: 0 for item use, 1 for vertical doors, 2 for level completion, 3 while
    /// walking. At least four entries are needed.
    /// </summary>
    public List<AudioSource> sounds = new List<AudioSource>();

    /// <summary>
    /// Kept in the animator's X and Y floats, so the getter returns the values last written there.
    /// </summary>
    public Vector2 Direction
    {
        get
        {
            return new Vector2(anim.GetFloat("X"), anim.GetFloat("Y"));
        }
        set
        {
            anim.SetFloat("X", value.x);
            anim.SetFloat("Y", value.y);
        }
    }
    #endregion

    #region Tutorial

    public UISprite progressAmount;
    public UILabel percentProgress;
    public UISprite joke;
    public UISprite cursor;
    GameObject currentObject;
    public int index = 0;
    bool cameraMove = true;
    #endregion
    void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        player = transform;
        anim = GetComponent<Animator>();
        // Called before the points are gathered, because NextPointer only reads pointers and
        // instructions.
        NextPointer();

        // finding all points
        points = new List<Point>(FindObjectsOfType<Point>());

        // sort points
        points = points.OrderBy(p => p.Order).ToList();

        // Needs the sorted list, because joining indexes into it, and must run before SearchPath
        // receives sides.
        AddAllSides();
        searchPath = new SearchPath(points, sides);

        SetEvents();
    }

    void SetEvents()
    {
        foreach (var item in points)
        {
            UIEventListener.Get(item.gameObject).onDoubleClick += HandleDoubleClick;
            UIEventListener.Get(item.gameObject).onClick += SetCursor;
        }
        foreach (var item in GameObject.FindGameObjectsWithTag("Floor"))
        {
            UIEventListener.Get(item).onClick += SetCursor;
            UIEventListener.Get(item).onDoubleClick += HandleDoubleClick;
        }
        // FindGameObjectWithTag returns a single object, so only one Wall object gets handlers.
        UIEventListener.Get(GameObject.FindGameObjectWithTag("Wall")).onClick += SetCursor;
        UIEventListener.Get(GameObject.FindGameObjectWithTag("Wall")).onDoubleClick += HandleDoubleClick;
    }
    /// <summary>
    /// Tests run in order: a Floor tag wins over a Door component, and any other object gets the
    /// Take sprite.
    /// </summary>
    void SetCursor(GameObject go)
    {
        if (go.CompareTag("Floor"))
        {
            cursor.spriteName = "Move";
        }
        else if (go.CompareTag("Wall"))
        {
            cursor.spriteName = string.Empty;
        }
        else if (go.GetComponent<Door>())
        {
            cursor.spriteName = "Door";
        }
        else
        {
            cursor.spriteName = "Take";
        }
    }

    /// <summary>
    /// Floor double-clicks count only within 60 units of currentPos, and others only on
    /// currentObject. For steps 2–5, currentObject is null, so only floor clicks near the origin
    /// start a walk.
    /// </summary>
    void HandleDoubleClick(GameObject go)
    {
        if (go.CompareTag("Floor"))
        {
            // Converts the mouse position into the space of the player's parent, the same space as
            // localPosition.
            Vector2 vector = NGUIMath.ScreenToParentPixels(Input.mousePosition, player);
            if (Vector2.Distance(currentPos, vector) < 60f && canMove)
            {
                changeMove = !changeMove;
                canMove = false;
                // changeMove was just flipped from true to false, which the walk loop reads as no
                // interruption.
                WalkTo(go, false);
            }
        }
        else
        {
            if (go == currentObject && canMove)
            {
                cursor.spriteName = "use11";
                changeMove = !changeMove;
                canMove = false;
                WalkTo(go, true);
            }
        }
    }

    /// <summary>
    /// AlgorithmRun from the player's nearest point prepares searchPath, so the MinPath calls here
    /// and in MoveToTarget depend on this run. The red gColor marks the path found.
    /// </summary>
    void WalkTo(GameObject go, bool isObject)
    {
        //calc point and movement directions
        playerPoint = player.localPosition;
        // Stored in a field because MoveToTarget reads it for floor walks.
        targetPoint = NGUIMath.ScreenToParentPixels(Input.mousePosition, player);
        searchPath.AlgorithmRun(NearestPoint(playerPoint));

        foreach (Point item in searchPath.MinPath(NearestPoint(targetPoint)))
        {
            item.gColor = Color.red;
        }

        //check for target point (start coroutine) :: MoveToTarget
        StartCoroutine(MoveToTarget(NearestPoint(playerPoint), go.GetComponent<Point>(), isObject));

    }
    /// <summary>
    /// Select nearest point
    /// </summary>
    Point NearestPoint(Vector2 target)
    {
        // Writes Distance onto every point as a side effect. Locked points get float.MaxValue, so
        // they are never nearest.
        for (int i = 0; i < points.Count; i++)
        {
            if (points[i].IsLock)
            {
                points[i].Distance = float.MaxValue;
            }
            else
            {
                points[i].Distance = Vector2.Distance(target, points[i].transform.localPosition);
            }
        }

        // Returns the closest point only when it lies within 60 units, otherwise null. For
        // example, 45 returns it and 75 returns null. First throws if points is empty.
        return points.OrderBy(p => p.Distance).First().Distance < 60 ? points.OrderBy(p => p.Distance).First() : null;
    }
    /// <summary>
    /// Target search
    /// </summary>
    IEnumerator MoveToTarget(Point currentPoint, Point endPoint, bool isObject)
    {
        List<Point> path = isObject ? searchPath.MinPath(endPoint) : searchPath.MinPath(NearestPoint(targetPoint));
        // Reversed so that, once currentPoint is put first, the list runs from the start toward
        // the target.
        path.Reverse();

        path.Insert(0, currentPoint);
        // && binds before ||. When the path ends on a door entry without its paired door, the
        // door's output is appended so the walk passes through. With a single non-door point the
        // second clause stops at its first test, so path[Count - 2] is never read.
        if (path.Count == 1 && path[0].IsDoor || (path[path.Count - 1].IsDoor && !path[path.Count - 2].IsDoor))
        {
            // The door's output object must carry a Point component.
            path.Add(path[path.Count - 1].GetComponent<Door>().output.GetComponent<Point>());
        }
        yield return null;

        for (int i = 0; i < path.Count; i++)
        {
            // Unit vector toward the next point. A negative x mirrors the sprite with a scale of
            // -1.
            Direction = (path[i].transform.localPosition - player.localPosition).normalized;
            if (Direction.x < 0)
            {
                player.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                player.localScale = Vector3.one;
            }

            // Two door points in a row mean a pass through a door pair, animated on both doors
            // instead of walking.
            if (i > 0 && path[i].IsDoor && path[i - 1].IsDoor)
            {
                Point input = path[i - 1];
                Point output = path[i];
                bool isVertical = false;
                if (Direction.x > 0)
                {
                    input.anim.SetBool("Reverse", false);
                    output.anim.SetBool("Reverse", false);
                }
                else if (Direction.x < 0)
                {
                    input.anim.SetBool("Reverse", true);
                    output.anim.SetBool("Reverse", true);
                }
                else
                {
                    // Reached only when the normalized x is exactly 0, i.e. a purely vertical move
                    // such as (0,1), which sets Reverse false.
                    isVertical = true;
                    if (Direction.y > 0)
                    {
                        input.anim.SetBool("Reverse", false);
                        output.anim.SetBool("Reverse", false);
                    }
                    else if (Direction.y < 0)
                    {
                        input.anim.SetBool("Reverse", true);
                        output.anim.SetBool("Reverse", true);
                    }
                }

                if (isVertical)
                {
                    // Vertical doors play one after another: hide after 0.1 s, exit door after
                    // 1.909 s, arrive after another 1.809 s.
                    sounds[1].Play();
                    input.anim.SetTrigger("Player");
                    input.anim.SetInteger("X", Mathf.RoundToInt(Direction.x));
                    input.anim.SetInteger("Y", Mathf.RoundToInt(Direction.y));

                    yield return new WaitForSeconds(0.1f);
                    GetComponent<SpriteRenderer>().enabled = false;
                    yield return new WaitForSeconds(1.909f);

                    output.anim.SetTrigger("Player");
                    // The exit door gets the negated direction. Moving (0,1) gives the input Y=1
                    // and the output Y=-1.
                    output.anim.SetInteger("X", -Mathf.RoundToInt(Direction.x));
                    output.anim.SetInteger("Y", -Mathf.RoundToInt(Direction.y));
                    sounds[1].Play();
                    yield return new WaitForSeconds(1.809f);

                    // The player jumps to the exit door's position rather than walking there.
                    player.localPosition = path[i].transform.localPosition;
                    GetComponent<SpriteRenderer>().enabled = true;
                    input.anim.SetInteger("X", 0);
                    input.anim.SetInteger("Y", 0);

                    output.anim.SetInteger("X", 0);
                    output.anim.SetInteger("Y", 0);

                }
                else
                {
                    // Horizontal doors animate both sides at once, keeping the sprite hidden for
                    // 4.436 s after the first 0.1 s.
                    input.anim.SetTrigger("Player");
                    output.anim.SetTrigger("Player");
                    input.anim.SetInteger("X", Mathf.RoundToInt(Direction.x));
                    input.anim.SetInteger("Y", Mathf.RoundToInt(Direction.y));
                    output.anim.SetInteger("X", -Mathf.RoundToInt(Direction.x));
                    output.anim.SetInteger("Y", -Mathf.RoundToInt(Direction.y));

                    yield return new WaitForSeconds(0.1f);
                    GetComponent<SpriteRenderer>().enabled = false;
                    yield return new WaitForSeconds(4.436f);

                    player.localPosition = path[i].transform.localPosition;
                    GetComponent<SpriteRenderer>().enabled = true;
                    input.anim.SetInteger("X", 0);
                    input.anim.SetInteger("Y", 0);
                    output.anim.SetInteger("X", 0);
                    output.anim.SetInteger("Y", 0);
                }
                yield return null;

            }
            else
            {
                // Starts at zero for each segment, since SmoothDamp updates it by reference frame
                // to frame.
                Vector2 velocity = new Vector2();
                sounds[3].Play();

                while (Vector2.Distance(player.transform.localPosition, path[i].transform.localPosition) > 0.1f)
                {

                    // With smooth time 0, movement is bounded by the 10000 * kTime maximum speed.
                    // The loop snaps to the point once within 0.1.
                    player.localPosition = Vector2.SmoothDamp(player.transform.localPosition, path[i].transform.localPosition, ref velocity, 0, 10000 * kTime);
                    // Ends the coroutine before the arrival steps below, leaving the player
                    // between points.
                    if (changeMove)
                    {
                        changeMove = false;
                        Debug.Log("while");
                        yield break;
                    }
                    yield return null;
                }

                player.transform.localPosition = path[i].transform.localPosition;
                sounds[3].Stop();
            }
        }


        // The last path entry is treated as the destination for the checks that follow.
        if (path.Last().IsExit)
        {
            Debug.Log("Exit!");
        }

        // Items are added after the 1.3 s pickup animation, then the list is cleared so a second
        // visit finds nothing.
        if (path.Last().present.Count > 0)
        {
            Debug.Log("Have");
            anim.SetTrigger("Pickup_3");
            yield return new WaitForSeconds(1.3f);
            foreach (var item in path.Last().present)
            {
                Inventory.Instance.AddItem(item);
            }
            Inventory.Instance.BagOpen(null);
            path.Last().present.Clear();
        }
        else if (path.Last().Handmade)
        {
            Debug.Log("Handmade");
        }
        else
        {
            Debug.Log("Don't have");
        }
        // Only the first needed item that matches the selected inventory item is used.
        if (path.Last().need.Count > 0)
        {
            Debug.Log("Need");
            foreach (var item in path.Last().need)
            {
                if (Inventory.Instance.Selected && Inventory.Instance.selectedItem.GetComponent<Item>().CurrentItem == item)
                {
                    Inventory.Instance.RemoveItem(item);
                    Inventory.Instance.Selected = false;

                    anim.SetTrigger("Handmade");
                    yield return new WaitForSeconds(1.364f);
                    path.Last().transform.Find("Animation").gameObject.SetActive(true);
                    // Removing from the list being enumerated is why the loop breaks right after,
                    // since continuing the foreach would throw.
                    path.Last().need.Remove(item);
                    sounds[0].Play();
                    break;
                }
            }
        }
        // Restores the idle state: the next double-click is accepted and the walk animation stops
        // at a zero direction.
        changeMove = true;
        Direction = Vector2.zero;
        canMove = true;
        // Walks at steps 0–6 advance index, and the walk made at step 7 completes the level, eight
        // walks in all.
        if (index < 7)
        {
            index++;
            NextPointer();
        }
        else
        {
            //program finish 
            progressAmount.fillAmount = 1f;
            percentProgress.text = "100%";
            joke.spriteName = "joke_on";
            // Only the first completion unlocks one more, and unlocked levels never go past 5.
            if (InicializeLevel.OpenedLvl < 5 && InicializeLevel.Rates[LevelsManager.levelID] == 0)
            {
                InicializeLevel.OpenedLvl++;
            }

            // The arrays are edited at levelID and assigned back, so the property setters receive
            // the updated arrays with joke 1 and rate 3.
            byte[] tempJokes = InicializeLevel.Jokes;
            byte[] tempRates = InicializeLevel.Rates;

            tempJokes[LevelsManager.levelID] = 1;
            tempRates[LevelsManager.levelID] = 3;

            InicializeLevel.Jokes = tempJokes;
            InicializeLevel.Rates = tempRates;

            endPanel.SetActive(true);
            title.text = Localization.Get("LEVEL_COMPLETE");
            // The format receives "100%" and two values of 1 as its arguments.
            raiting.text = string.Format(Localization.Get("Rating"), percentProgress.text, 1, 1);
            bonusTips.text = Localization.Get("BonusTips") + " +1";
            InicializeLevel.BonusTips++;
            sounds[2].Play();
        }

    }

    #region Gizmos
    /// <summary>
    /// joining.Length counts both rows, so Length / 2 is the column count. For example, column 0
    /// links points[0] and points[1], each Side with the constant third argument 2.
    /// </summary>
    void AddAllSides()
    {
        sides = new List<Side>();

        for (int i = 0; i < joining.Length / 2; i++)
        {
            sides.Add(new Side(points[joining[0, i]], points[joining[1, i]], 2));
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.green;

        // sides stays null until Start runs, and gizmos can be drawn in the editor before that.
        if (sides != null)
        {
            for (int i = 0; i < sides.Count; i++)
            {
                sides[i].Draw();
            }
        }
    }

    #endregion

    /// <summary>
    /// Steps 0, 1, 6 and 7 target the pointer's parent, setting the position and object that
    /// HandleDoubleClick checks. Steps 2–5 clear both. Only the pointer at index stays active.
    /// </summary>
    public void NextPointer()
    {
        switch (index)
        {
            case 0:
            case 1:
            case 6:
            case 7:
                currentPos = pointers[index].parent.localPosition;
                currentObject = pointers[index].parent.gameObject;
                break;
            case 2:
            case 3:
            case 4:
            case 5:
                currentPos = new Vector2();
                currentObject = null;
                break;

            default:
                break;
        }
        help.text = Localization.Get(instructions[index]);
        for (int i = 0; i < pointers.Length; i++)
        {
            if (i == index)
            {
                pointers[i].gameObject.SetActive(true);
            }
            else
            {
                pointers[i].gameObject.SetActive(false);
            }
        }
    }

    void Update()
    {
        // cameraMove is flipped after the first call, so the camera is asked to move only once
        // while index is 6.
        if (index == 6 && cameraMove)
        {
            MovementCamera.Instance.MoveToTarget();
            cameraMove = !cameraMove;
            Debug.Log("All done!");
        }
    }
}

public enum Items
{
    NAILS,
    EGG,
    BANANA_PEEL,
    KEYS,
    FORK,
    LAXATIVE,
    TURN_SCREW,
    CHEESE,
}

public enum Location
{
    NONE,
    BATHROOM,
    HALLWAY,
    KITCKEN,
    LIVING_ROOM,
    FIND,
    CABINET,
}
