/*
 * Drives the neighbor in a joke level: it walks him along a fixed graph of Point objects, plays
 * each level's endless routine, counts the jokes that land and scores the level when it ends.
 * Start sorts the scene's points by Order, builds the edges from the joining table and passes both
 * to SearchPath, then starts one level coroutine plus the countdown. Each level routine calls
 * WalkTo, which runs the path search and hands the route to MoveToTarget; that coroutine moves him
 * point by point, crosses doors, triggers any joke waiting on the way, and may cut a walk short
 * through isBreak. Every counted joke goes through CheckProgress. A full count and catching the
 * player both end in CheckLevelEnd, which picks a medal and writes the best results back to
 * InicializeLevel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using GoogleMobileAds.Api;

public class NeighborController : MonoBehaviour {

    /// <summary>
    /// Stored in the animator floats X and Y, so reading returns whatever the animator holds.
    /// MoveToTarget sets it to the normalized step direction, or to zero while waiting at a door,
    /// and its x sign decides the sprite flip.
    /// </summary>
    public Vector2 Direction{
        get{return new Vector2(anim.GetFloat("X"),anim.GetFloat("Y")); }
        set{anim.SetFloat("X",value.x);
            anim.SetFloat("Y",value.y);}
    }
    /// <summary>
    /// The room of the last point reached. It is NONE during a door crossing and FIND once the
    /// player has been spotted, which stops further updates from points.
    /// </summary>
    public Location location;
    public PlayerController player;
    public GameObject endPanel;
    Animator anim;
    Transform neighbor;
    /// <summary>
    /// Filled in Start and sorted by Order, so the fixed indexes used throughout, such as 40, 64,
    /// 67, 27, 15, 33 and 69, and every value in joining depend on that order.
    /// </summary>
    public List<Point> points;
    public List<Side> sides;
    public SearchPath searchPath;
    Vector2 neighborPoint;
    Point targetPoint;
    /// <summary>
    /// Edge table for the path graph. Column i joins points[joining[0,i]] with
    /// points[joining[1,i]]; for example, column 5 joins points[4] and points[6].
    /// </summary>
    int[,] joining = {
        {0,1,2,3,4,4,6,7,7,8,10,11,12,12,14,14,15,16,17,17,19,20,21,21,23,24,25,26,26,28,29,22,49,48,47,46,44,44,43,42,41,40,39,38,36,36,35,34,32,48,50,51,52,53,54,55,56,57,56,58,59,59,61,62,63,63,65,66,66,68,69,71,71},
        {1,2,3,4,5,6,7,8,9,10,11,12,13,14,16,15,13,17,18,19,20,21,22,23,24,25,26,27,28,29,30,49,48,47,46,44,45,43,42,41,40,39,38,36,37,35,34,32,33,50,51,52,53,54,55,56,57,5,58,59,60,61,62,63,64,65,66,67,68,69,70,31,30}
    };
    [Range(1f, 10f)]
    public float kTime = 3;
    bool firstLvlStep = true;
    bool beerJoked = false;

    /// <summary>
    /// Its fillAmount doubles as the progress value: CheckLevelEnd reads it back to decide whether
    /// the level is complete.
    /// </summary>
    public UISprite progressAmount;
    public UISprite timerAmount;
    public UILabel percentProgress;
    public UILabel percentTimer;
    public Transform jokeContainer;
    public UILabel title;
    public UILabel levelTime;
    public UILabel raiting;
    public UILabel bonusTips;
    public UISprite trophy;
    public UISprite think;

    /// <summary>
    /// CheckLevelEnd reads Minute * 60 + Second back from this value. That works because a byte
    /// time stays below 256 seconds, well under an hour.
    /// </summary>
    DateTime dt;
    int totalSeconds;
    /// <summary>
    /// Seconds counted after the countdown reached zero. CheckLevelEnd adds them, so overtime still
    /// counts toward the finish time.
    /// </summary>
    int lastTime=0;
    /// <summary>
    /// Per-level counters indexed by LevelsManager.levelID, taken from InicializeLevel when the
    /// object is created. Start zeroes this level's joke and time entries.
    /// </summary>
    byte[] currentJokes = InicializeLevel.Jokes;
    byte[] currentTimes = InicializeLevel.Times;
    byte[] currentRates = InicializeLevel.Rates;
    /// <summary>
    /// Set by MoveToTarget when a detour to a joked TV or kitchen point ended the walk early. The
    /// level routines then repeat the same walk and clear the flag.
    /// </summary>
    bool isBreak = false;
    /// <summary>
    /// True once CheckLevelEnd has found every joke counted.
    /// </summary>
    bool state = false;
    bool changeMove = true;
    InterstitialAd interstitial;

    /// <summary>
    /// The interstitial is requested in Awake, before Start begins the level, so it can load while
    /// the level is played.
    /// </summary>
    void Awake()
    {
        if (!InicializeLevel.DisableADS)
        {
            RequestInterstitial();
        }
    }

    /// <summary>
    /// Order matters here: the points must be sorted before AddAllSides indexes them and before
    /// SearchPath receives them. The level coroutine chosen by levelID loops forever, and any ID
    /// outside 1 to 5 starts no routine.
    /// </summary>
    void Start () {
        neighbor = transform;
        anim = GetComponent<Animator>();
        points = new List<Point>(FindObjectsOfType<Point>());
        points = points.OrderBy(p => p.Order).ToList();

        AddAllSides();

        searchPath = new SearchPath(points, sides);

        switch (LevelsManager.levelID)
        {
            case 1:
                StartCoroutine(FirstLvl());
                break;
            case 2:
                StartCoroutine(SecondLvl());
                break;
            case 3:
                StartCoroutine(ThirdLvl());
                break;
            case 4:
                StartCoroutine(FourthLvl());
                break;
            case 5:
                StartCoroutine(FifthLvl());
                break;
        }

        // Only as many joke icons as this level's MaxJokes stay visible. With MaxJokes 3, the
        // children at sibling index 0, 1 and 2 are shown and the rest are hidden.
        foreach (Transform t in jokeContainer)
        {
            if (t.GetSiblingIndex() < InicializeLevel.Instance.MaxJokes[LevelsManager.levelID])
            {
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }
        // Zeroing this level's entries before the timer and CheckProgress start makes the progress
        // bar begin at 0 percent.
        currentJokes[LevelsManager.levelID] = 0;
        currentTimes[LevelsManager.levelID] = 0;
        StartCoroutine(LevelTimer(InicializeLevel.Instance.MaxTimes[LevelsManager.levelID]));
        CheckProgress(currentJokes[LevelsManager.levelID]);
    }

    /// <summary>
    /// Runs once the level is over, after CheckProgress or CheckVisiblePlayer has set
    /// Time.timeScale to 0 and shown the end panel. It mutes the camera's music, shows the
    /// interstitial, computes the finish time and medal, stores records and fills the end panel
    /// labels.
    /// </summary>
    public void CheckLevelEnd()
    {
        Camera.main.GetComponent<AudioSource>().enabled = false;
        // interstitial stays null when ads are disabled, because Awake then never calls
        // RequestInterstitial.
        if (interstitial != null)
            interstitial.Show();
        DateTime endTime = DateTime.MinValue;
        // Elapsed seconds are the full time minus what the timer still shows plus any overtime.
        // With 120 s total and 1:10 left, that is 120 - 70 + 0 = 50. After running out with 15 s
        // of overtime, it is 120 - 0 + 15 = 135.
        endTime = endTime.AddSeconds(totalSeconds - (dt.Minute * 60 + dt.Second) + lastTime);
        // The time is stored as a byte, so any value above 255 s is held at 255.
        currentTimes[LevelsManager.levelID] = (byte)Mathf.Min(endTime.Minute*60 + endTime.Second, byte.MaxValue);
        // The cast truncates, so percent reaches 100 only when every joke was counted and
        // fillAmount is exactly 1.
        int percent = (int)(progressAmount.fillAmount * 100);

        if (percent == 100)
        {
            // Medal bands compare elapsed time with the total. With 100 s total, 80 s or less is
            // gold, up to 90 is silver, up to 100 is bronze, and anything over 100, reachable only
            // through overtime, earns no medal.
            if (endTime.Minute*60+endTime.Second <= totalSeconds*0.8f)
            {
                Debug.Log(endTime.Second);
                Debug.Log(totalSeconds * 0.8f);
                Debug.Log("Gold");
                currentRates[LevelsManager.levelID] = 3;
                trophy.spriteName = "medal_gold";
                // Only the level's first medal unlocks one more, and the counter stops growing
                // once it passes 5.
                if (InicializeLevel.OpenedLvl <= 5 && InicializeLevel.Rates[LevelsManager.levelID] == 0)
                    InicializeLevel.OpenedLvl++;
                bonusTips.text = Localization.Get("BonusTips") + " +1";
                // Only a gold finish adds a bonus tip; every other result shows +0.
                InicializeLevel.BonusTips++;
            }
            else if (endTime.Minute * 60 + endTime.Second > totalSeconds * 0.8f && endTime.Minute * 60 + endTime.Second <= totalSeconds * 0.9f)
            {
                Debug.Log("Silver");
                currentRates[LevelsManager.levelID] = 2;
                trophy.spriteName = "medal_silver";
                if (InicializeLevel.OpenedLvl <= 5 && InicializeLevel.Rates[LevelsManager.levelID] == 0)
                    InicializeLevel.OpenedLvl++;
                    
                bonusTips.text = Localization.Get("BonusTips") + " +0";
            }
            else if (endTime.Minute * 60 + endTime.Second > totalSeconds * 0.9f && endTime.Minute * 60 + endTime.Second <= totalSeconds)
            {
                Debug.Log("Bronze");
                currentRates[LevelsManager.levelID] = 1;
                    trophy.spriteName = "medal_bronze";
                if (InicializeLevel.OpenedLvl <= 5 && InicializeLevel.Rates[LevelsManager.levelID] == 0)
                    InicializeLevel.OpenedLvl++;
                bonusTips.text = Localization.Get("BonusTips") + " +0";
            }
            else
            {
                Debug.Log("None");
                currentRates[LevelsManager.levelID] = 0;
                // Without a medal the trophy sprite is hidden instead of renamed.
                trophy.enabled = false;
                bonusTips.text = Localization.Get("BonusTips") + " +0";
            }
            state = true;
        }
        else
        {
            state = false;
        }

        // A stored time of 0 means no record yet, so any finish replaces it; otherwise only a
        // faster time does. A defeat is no finish.
        if (state && (InicializeLevel.Times[LevelsManager.levelID] == 0 || InicializeLevel.Times[LevelsManager.levelID] > currentTimes[LevelsManager.levelID]))
            InicializeLevel.Times = currentTimes;
        // Jokes and rates are kept only when higher than the stored best. Each replacement assigns
        // the whole current array, not just this level's slot.
        if (currentJokes[LevelsManager.levelID] > InicializeLevel.Jokes[LevelsManager.levelID])
            InicializeLevel.Jokes = currentJokes;
        if (currentRates[LevelsManager.levelID] > InicializeLevel.Rates[LevelsManager.levelID])
            InicializeLevel.Rates = currentRates;

        // Both outcomes show the finish time and rating. A defeat also forces the bonus label to
        // +0, because the medal branch above was skipped.
        if (state)
        {
            player.FindSound("WinLevel").Play();
            title.text = Localization.Get("LEVEL_COMPLETE");
            levelTime.text = endTime.ToString("m:ss");
            raiting.text = string.Format(Localization.Get("Rating"), percentProgress.text, currentJokes[LevelsManager.levelID], InicializeLevel.Instance.MaxJokes[LevelsManager.levelID]);
        }
        else
        {
            player.FindSound("LoseLevel").Play();
            title.text = Localization.Get("DEFEAT");
            levelTime.text = endTime.ToString("m:ss");
            raiting.text = string.Format(Localization.Get("Rating"), percentProgress.text, currentJokes[LevelsManager.levelID], InicializeLevel.Instance.MaxJokes[LevelsManager.levelID]);
            bonusTips.text = Localization.Get("BonusTips") + " +0";
        }
    }

    /// <summary>
    /// maxTime is a count of seconds. dt starts at DateTime.MinValue plus that many seconds and
    /// shows the remaining time as m:ss.
    /// </summary>
    IEnumerator LevelTimer(byte maxTime)
    {
        // Runs as a coroutine for the rest of the level. totalSeconds and dt are set here and read
        // by CheckLevelEnd.
        int seconds = maxTime;
        totalSeconds = seconds;
        dt = DateTime.MinValue;
        dt = dt.AddSeconds(totalSeconds);
        while (seconds > 0)
        {

            // The decrement comes before the first wait, so right after Start the display already
            // shows one second less than maxTime, for example 1:59 for 120.
            seconds--;
            dt -=  TimeSpan.FromSeconds(1);
            // The bar drains in proportion to the seconds left; with 120 total and 30 left it is
            // at 0.25.
            timerAmount.fillAmount = (float)seconds / totalSeconds;
            percentTimer.text = dt.ToString("m:ss");

            yield return new WaitForSeconds(1);
        }

        // After the countdown the coroutine keeps counting overtime into lastTime. WaitForSeconds
        // uses scaled time, so the count stops once Time.timeScale is 0.
        while(true)
        {
            lastTime++;
            yield return new WaitForSeconds(1);
        }
    }

    /// <summary>
    /// With MaxJokes 4 and jokes 3, the fill is 0.75, the label reads 75%, and the first three
    /// icons show joke_on while the fourth shows joke_off.
    /// </summary>
    void CheckProgress(int jokes)
    {
        progressAmount.fillAmount = (float)jokes / InicializeLevel.Instance.MaxJokes[LevelsManager.levelID];
        percentProgress.text = Mathf.RoundToInt(progressAmount.fillAmount * 100) + "%";
        foreach (Transform t in jokeContainer)
        {
            if (t.GetSiblingIndex() < jokes)
            {
                t.GetComponent<UISprite>().spriteName = "joke_on";
            }
            else
            {
                t.GetComponent<UISprite>().spriteName = "joke_off";
            }
        }

        // Reaching the maximum freezes scaled time, which halts every WaitForSeconds in the
        // running coroutines, then opens the end panel and scores the level.
        if (jokes == InicializeLevel.Instance.MaxJokes[LevelsManager.levelID])
        {
            Time.timeScale = 0;
            endPanel.SetActive(true);
            CheckLevelEnd();
        }
    }

    #region LevelOne

    /// <summary>
    /// Endless routine: walk to points[40], play its pickup and stay hidden for 16 s, then walk to
    /// points[64] and grab. Before the loop, the points[37] sprite is swapped once for its
    /// Animation child.
    /// </summary>
    IEnumerator FirstLvl()
    {
        player.FindSound("Radio_on").Play();
        points[37].GetComponent<UISprite>().enabled = false;
        points[37].transform.Find("Animation").gameObject.SetActive(true);

        while (true)
        {
            think.spriteName = "chair";
            yield return StartCoroutine(WalkTo(points[40]));
            points[40].anim.SetTrigger("PickupBeer");
            yield return new WaitForSeconds(0.13f);
            player.FindSound("Chair").Play();
            // The neighbor's own sprite is hidden while points[40] plays its PickupBeer animation,
            // and it is shown again afterwards.
            neighbor.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(16f);
            neighbor.GetComponent<SpriteRenderer>().enabled = true;
            think.spriteName = "beer";
            yield return StartCoroutine(WalkTo(points[64]));
            anim.SetTrigger("Pickup");
            player.FindSound("GrabBeer").Play();
            yield return new WaitForSeconds(1.727f);
        }
    }


    #endregion

    #region SecondLvl

    IEnumerator SecondLvl()
    {
        int loops = 0;
        while (true)
        {
            loops++;
            think.spriteName = "chair";
            //chair
            yield return StartCoroutine(WalkTo(points[40]));
            // A detour left isBreak set and the neighbor somewhere else, so the same walk is made
            // again before the routine goes on.
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[40]));
                isBreak = false;
            }
            points[40].anim.SetTrigger("PickupBeer");
            yield return new WaitForSeconds(0.13f);
            player.FindSound("Chair").Play();
            neighbor.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(16f);
            neighbor.GetComponent<SpriteRenderer>().enabled = true;

            // beerJoked is set by MoveToTarget when a walk ended on a joked points[64]. The joke
            // is counted here, on the next loop after sitting, as a fast run to points[27].
            if (beerJoked)
            {
                think.spriteName = "toilet";
                anim.SetBool("RunShit", true);
                // The Move pitch and kTime are both doubled for the run and halved right after it,
                // which restores their earlier values.
                player.FindSound("Move").pitch *= 2;
                player.FindSound("Move").Play();
                kTime *= 2;
                yield return StartCoroutine(WalkTo(points[27]));
                anim.SetBool("RunShit", false);
                player.FindSound("Move").pitch /= 2;
                kTime /= 2;
                player.FindSound("Move").Stop();
                currentJokes[LevelsManager.levelID]++;
                CheckProgress(currentJokes[LevelsManager.levelID]);
                anim.SetTrigger("ToiletShit");
                player.FindSound("PapperFlip").Play();
                yield return new WaitForSeconds(7.2f);
                player.FindSound("PapperFlip").Stop();
                beerJoked = false;

            }
            // The toilet visit happens every second loop, because loops counts from 1.
            if (loops % 2 == 0)
            {
                think.spriteName = "toilet";
                yield return StartCoroutine(WalkTo(points[27]));
                anim.SetTrigger("ToiletShit");
                player.FindSound("PapperFlip").Play();
                yield return new WaitForSeconds(7.2f);
                player.FindSound("PapperFlip").Stop();
            }

            think.spriteName = "beer";
            yield return StartCoroutine(WalkTo(points[64]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[64]));
                isBreak = false;
            }
            anim.SetTrigger("Pickup");
            player.FindSound("GrabBeer").Play();
            yield return new WaitForSeconds(1.727f);
        }
    }

    #endregion

    #region ThirdLvl

    /// <summary>
    /// Alternates between points[40] and points[67]. The TV at points[33] is switched on once
    /// before the loop.
    /// </summary>
    IEnumerator ThirdLvl()
    {
        points[33].anim.SetBool("Show", true);
        player.FindSound("TV_on").Play();
        while (true)
        {
            think.spriteName = "chair";
            //chair
            yield return StartCoroutine(WalkTo(points[40]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[40]));
                isBreak = false;
            }
            points[40].anim.SetTrigger("PickupVine");
            yield return new WaitForSeconds(0.13f);
            player.FindSound("Chair").Play();
            neighbor.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(13.48f);
            neighbor.GetComponent<SpriteRenderer>().enabled = true;
            think.spriteName = "fridge";
            //fridge
            yield return StartCoroutine(WalkTo(points[67]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[67]));
                isBreak = false;
            }
            // These fridge and vine animations run after every fridge walk. On level 3, a joked
            // fridge has already played its joke inside MoveToTarget before control returns here.
            anim.SetTrigger("Fridge");
            points[67].anim.SetTrigger("Open");
            player.FindSound("Fridge").Play();
            yield return new WaitForSeconds(2.364f);
            think.spriteName = "vine";
            anim.SetTrigger("VineOpen");
            player.FindSound("VineOpen").Play();
            yield return new WaitForSeconds(2.571f);
        }
    }

    #endregion

    #region FourthLvl

    /// <summary>
    /// Loops through points[40], points[67] and points[15], repeating a walk that a detour cut
    /// short.
    /// </summary>
    IEnumerator FourthLvl()
    {
        while (true)
        {
            think.spriteName = "chair";
            //chair
            yield return StartCoroutine(WalkTo(points[40]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[40]));
                isBreak = false;
            }
            points[40].anim.SetTrigger("PickupConsole");
            points[33].anim.SetTrigger("Switch");
            yield return new WaitForSeconds(0.13f);
            player.FindSound("Chair").Play();
            neighbor.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(11.72f);
            neighbor.GetComponent<SpriteRenderer>().enabled = true;
            think.spriteName = "fridge";
            //fridge
            yield return StartCoroutine(WalkTo(points[67]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[67]));
                isBreak = false;
            }
            anim.SetTrigger("Fridge");
            points[67].anim.SetTrigger("Open");
            player.FindSound("Fridge").Play();
            yield return new WaitForSeconds(2.364f);
            think.spriteName = "phone";
            //phone
            yield return StartCoroutine(WalkTo(points[15]));
            // The phone point shows phone_off while the call animation runs and is restored once
            // it ends.
            points[15].GetComponent<UISprite>().spriteName = "phone_off";
            anim.SetTrigger("Phone");
            player.FindSound("Phone").Play();
            yield return new WaitForSeconds(10.643f);
            points[15].GetComponent<UISprite>().spriteName = "phone";
        }
    }

    #endregion

    #region  FifthLvl

    /// <summary>
    /// The same chair and fridge steps as the fourth level, followed every loop by eating and a
    /// toilet visit at points[27].
    /// </summary>
    IEnumerator FifthLvl()
    {
        while (true)
        {
            think.spriteName = "chair";
            //chair
            yield return StartCoroutine(WalkTo(points[40]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[40]));
                isBreak = false;
            }
            points[40].anim.SetTrigger("PickupConsole");
            points[33].anim.SetTrigger("Switch");
            yield return new WaitForSeconds(0.13f);
            player.FindSound("Chair").Play();
            neighbor.GetComponent<SpriteRenderer>().enabled = false;
            yield return new WaitForSeconds(11.72f);
            neighbor.GetComponent<SpriteRenderer>().enabled = true;
            think.spriteName = "fridge";
            //fridge
            yield return StartCoroutine(WalkTo(points[67]));
            if (isBreak)
            {
                yield return StartCoroutine(WalkTo(points[67]));
                isBreak = false;
            }
            anim.SetTrigger("Fridge");
            points[67].anim.SetTrigger("Open");
            player.FindSound("Fridge").Play();
            yield return new WaitForSeconds(2.364f);
            anim.SetTrigger("Eat");
            yield return new WaitForSeconds(3.091f);

            think.spriteName = "toilet";
            yield return StartCoroutine(WalkTo(points[27]));
            anim.SetTrigger("ToiletShit");
            player.FindSound("PapperFlip").Play();
            yield return new WaitForSeconds(7.2f);
            player.FindSound("PapperFlip").Stop();
        }
    }

    #endregion

    /// <summary>
    /// Runs the search from the point nearest the current position, marks the shortest route to
    /// target blue through gColor, then follows the route with MoveToTarget. Each NearestPoint call
    /// here rewrites every point's Distance, so the results depend on the current IsLock flags.
    /// </summary>
    IEnumerator WalkTo(Point target)
    {
        neighborPoint = neighbor.localPosition;
        searchPath.AlgorithmRun(NearestPoint(neighborPoint));
        foreach (Point p in searchPath.MinPath(NearestPoint(target.transform.localPosition)))
        {
            p.gColor = Color.blue;
        }
        yield return StartCoroutine(MoveToTarget(NearestPoint(neighborPoint), target));
    }

    /// <summary>
    /// Writes each point's Distance to the given position. Locked points get float.MaxValue so they
    /// sort last, and the closest point is returned only when it lies within 50 units, otherwise
    /// null. For example, unlocked points at 30 and 45 units give the one at 30; if the closest is
    /// at 60, the result is null.
    /// </summary>
    Point NearestPoint(Vector2 target)
    {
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



        return points.OrderBy(p=>p.Distance).First().Distance < 50 ? points.OrderBy(p => p.Distance).First() : null;
    }

    /// <summary>
    /// Follows the route from the last AlgorithmRun to endPoint, one point at a time. Two door
    /// points in a row are crossed with door animations, and other points are approached with
    /// SmoothDamp. After each step the room is checked for the player and for joked TV or kitchen
    /// points. After the last step, any joke waiting on the final point is played.
    /// </summary>
    IEnumerator MoveToTarget(Point currentPoint, Point endPoint)
    {
        List<Point> path = searchPath.MinPath(endPoint);

        // MinPath's list is reversed and the start point is put in front, so the list runs from
        // where the neighbor stands toward endPoint.
        path.Reverse();
        path.Insert(0, currentPoint);
        // When the route would stop on the near side of a door (a lone door point, or a door
        // reached from a non-door point), the matching Door output is appended so the neighbor
        // goes through. Once player.fear is set, this is skipped.
        if (((path.Count == 1 && path[0].IsDoor) || (path[path.Count - 1].IsDoor && !path[path.Count - 2].IsDoor)) && !player.fear)
        {
            path.Add(path[path.Count - 1].GetComponent<Door>().output.GetComponent<Point>());
        }

        yield return null;

        for (int i=0; i<path.Count;i++)
        {
            Direction = (path[i].transform.localPosition - neighbor.localPosition).normalized;

            // Moving left sets localScale x to -1, which mirrors the sprite; any other direction
            // resets the scale.
            if (Direction.x < 0)
                neighbor.localScale = new Vector3(-1, 1, 1);
            else
                neighbor.localScale = Vector3.one;

            if (i > 0 && path[i].IsDoor && path[i-1].IsDoor)
            {
                // Every crossing disables both doors' colliders, so a disabled collider on this
                // door means a crossing is still in progress. The neighbor idles with a zero
                // Direction and checks again every 0.1 s.
                while (!path[i].GetComponent<BoxCollider2D>().enabled)
                {
                    Direction = Vector2.zero;
                    yield return new WaitForSeconds(0.1f);
                }
                Direction = (path[i].transform.localPosition - neighbor.localPosition).normalized;

                // The player is looked for here, before the crossing, because location is set to
                // NONE for the duration of the crossing.
                if (location == player.location && location != Location.NONE)
                {
                    location = Location.FIND;
                    yield return StartCoroutine(CheckVisiblePlayer());
                }

                Point input = path[i-1];
                Point output = path[i];

                location = Location.NONE;


                 bool isVertical = false; 
                input.GetComponent<BoxCollider2D>().enabled = false;
                output.GetComponent<BoxCollider2D>().enabled = false;

                // Reverse follows the sign of x for sideways doors. Only when x is exactly 0 is
                // the door treated as vertical, and then the sign of y decides.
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

                // Vertical doors animate in turn: the entry door and 4.1 s, then the exit door and
                // another 3.9 s, 8 s in all. Sideways doors animate together and take 4.355 s.
                if (isVertical)
                {
                    player.FindSound("Door").Play();
                    input.anim.SetTrigger("Neighbor");
                    input.anim.SetInteger("X", Mathf.RoundToInt(Direction.x));
                    input.anim.SetInteger("Y", Mathf.RoundToInt(Direction.y));
                    yield return new WaitForSeconds(0.1f);
                    GetComponent<SpriteRenderer>().enabled = false;
                    yield return new WaitForSeconds(3.26f);
                    player.FindSound("Door_Close").Play();
                    yield return new WaitForSeconds(.74f);
                    output.anim.SetTrigger("Neighbor");
                    output.anim.SetInteger("X", -Mathf.RoundToInt(Direction.x));
                    output.anim.SetInteger("Y", -Mathf.RoundToInt(Direction.y));
                    player.FindSound("Door").Play();
                    yield return new WaitForSeconds(3.16f);
                    player.FindSound("Door_Close").Play();
                    yield return new WaitForSeconds(.74f);
                    // The neighbor is placed at the exit door only at the end, while still hidden,
                    // and then shown again there.
                    neighbor.localPosition = path[i].transform.localPosition;
                    GetComponent<SpriteRenderer>().enabled = true;

                    input.anim.SetInteger("X", 0);
                    input.anim.SetInteger("Y", 0);
                    output.anim.SetInteger("X", 0);
                    output.anim.SetInteger("Y", 0);
                }
                else
                {
                    player.FindSound("Door").Play();
                    input.anim.SetTrigger("Neighbor");
                    output.anim.SetTrigger("Neighbor");

                    input.anim.SetInteger("X", Mathf.RoundToInt(Direction.x));
                    input.anim.SetInteger("Y", Mathf.RoundToInt(Direction.y));

                    output.anim.SetInteger("X", -Mathf.RoundToInt(Direction.x));
                    output.anim.SetInteger("Y", -Mathf.RoundToInt(Direction.y));
                    
                    yield return new WaitForSeconds(0.1f);
                    GetComponent<SpriteRenderer>().enabled = false;
                    yield return new WaitForSeconds(3.515f);
                    player.FindSound("Door_Close").Play();
                    yield return new WaitForSeconds(.74f);
                    neighbor.localPosition = path[i].transform.localPosition;
                    GetComponent<SpriteRenderer>().enabled = true;

                    input.anim.SetInteger("X", 0);
                    input.anim.SetInteger("Y", 0);
                    output.anim.SetInteger("X", 0);
                    output.anim.SetInteger("Y", 0);
                }

                // Re-enabling both colliders ends the wait in the loop above for any later
                // crossing of these doors.
                input.GetComponent<BoxCollider2D>().enabled = true;
                output.GetComponent<BoxCollider2D>().enabled = true;
                yield return null;
            }
            else
            {
                // Any child objects on a step point are destroyed, and after the fall and angry
                // animations they count as one joke. points[69] is skipped, which keeps its
                // Animation child, used by the kitchen detour below, from being destroyed here.
                if (path[i].transform.childCount > 0 && path[i] != points[69])
                {
                    NGUITools.DestroyChildren(path[i].transform);
                    anim.SetTrigger("Fall");
                    player.FindSound("Fall").Play();
                    yield return new WaitForSeconds(0.6f);
                    player.FindSound("Fall_2").Play();
                    yield return new WaitForSeconds(1.75f);
                    anim.SetTrigger("Angry");
                    player.FindSound("Angry").Play();
                    yield return new WaitForSeconds(1.8f);
                    currentJokes[LevelsManager.levelID]+=1;
                    CheckProgress(currentJokes[LevelsManager.levelID]);
                }
                player.FindSound("Move").Play();
                Vector2 velocity = new Vector2();
                // kTime sets the pace: the larger it is, the faster each step. The loop stops
                // within 0.1 units, and the next line snaps the neighbor onto the point exactly.
                while (Vector2.Distance(neighbor.transform.localPosition, path[i].transform.localPosition) > 0.1f)
                {
                    neighbor.localPosition = Vector2.SmoothDamp(neighbor.transform.localPosition, path[i].transform.localPosition, ref velocity, 0, 10000 * kTime);
                    yield return null;
                }

                neighbor.transform.localPosition = path[i].transform.localPosition;
                player.FindSound("Move").Stop();
            }

            // FIND is sticky: once the player has been seen, the room is no longer taken from the
            // points.
            if (location != Location.FIND)
                location = path[i].location;

            // Reaching the player's room starts the chase in CheckVisiblePlayer, which ends the
            // level.
            if (location == player.location && location != Location.NONE)
            {
                location = Location.FIND;
                yield return StartCoroutine(CheckVisiblePlayer());
            }

            // A joked TV at points[33] pulls the neighbor into a run as soon as he is in the
            // living room. The joke is counted and the TV is reset, then isBreak and yield break
            // drop the rest of this walk so the level routine repeats it.
            if (location == Location.LIVING_ROOM && points[33].IsJoked)
            {
                points[33].IsJoked = false;
                kTime *= 2;
                anim.SetBool("Run", true);
                yield return StartCoroutine(WalkTo(NearestPoint(points[33].transform.localPosition)));
                anim.SetBool("Run", false);
                kTime /= 2;
                anim.SetTrigger("Angry_2");
                player.FindSound("Angry_2").Play();
                yield return new WaitForSeconds(1.938f);
                currentJokes[LevelsManager.levelID]++;
                CheckProgress(currentJokes[LevelsManager.levelID]);
                anim.SetTrigger("Fix");
                yield return new WaitForSeconds(2.182f);
                points[33].anim.SetBool("IsDestroy", false);
                points[33].anim.SetBool("Show", true);
                player.FindSound("TV_off").Stop();
                player.FindSound("TV_on").Play();
                isBreak = true;
                yield break;
            }

            // The kitchen counterpart of the TV detour: it counts the joke, hides the Animation
            // child of points[69], and likewise ends the walk early with isBreak set.
            if (location == Location.KITCKEN && points[69].IsJoked)
            {
                points[69].IsJoked = false;
                kTime *= 2;
                anim.SetBool("Run", true);
                yield return StartCoroutine(WalkTo(NearestPoint(points[69].transform.localPosition)));
                anim.SetBool("Run", false);
                kTime /= 2;
                anim.SetTrigger("Angry");
                player.FindSound("Angry").Play();
                yield return new WaitForSeconds(1.8f);
                currentJokes[LevelsManager.levelID]++;
                CheckProgress(currentJokes[LevelsManager.levelID]);
                anim.SetTrigger("Fix");
                yield return new WaitForSeconds(2.182f);
                points[69].transform.Find("Animation").gameObject.SetActive(false);
                isBreak = true;
                yield break;
            }

        }
        
        // Jokes on the final point play only after the whole route was walked, and each case
        // clears IsJoked so it fires once. A joked points[64] only sets beerJoked and leaves the
        // counting to SecondLvl.
        if (path.Last().IsJoked)
        {
            if (path.Last() == points[64])
            {
                beerJoked = true;
                path.Last().IsJoked = false;
            }

            // The fridge joke depends on the level: level 3 plays the vine joke and level 5 plays
            // eating. On other levels a joked points[67] stays set.
            if (path.Last() == points[67] && LevelsManager.levelID == 3)
            {
                path.Last().IsJoked = false;
                anim.SetTrigger("Fridge");
                points[67].anim.SetTrigger("Open");
                player.FindSound("Fridge").Play();
                yield return new WaitForSeconds(2.364f);
                anim.SetTrigger("VineJoke");
                player.FindSound("VineJoke").Play();
                yield return new WaitForSeconds(3);
                anim.SetTrigger("Angry_2");
                player.FindSound("Angry_2").Play();
                yield return new WaitForSeconds(1.938f);
                currentJokes[LevelsManager.levelID] += 1;
                CheckProgress(currentJokes[LevelsManager.levelID]);
            }

            if (path.Last() == points[67] && LevelsManager.levelID == 5)
            {
                path.Last().IsJoked = false;
                anim.SetTrigger("Fridge");
                points[67].anim.SetTrigger("Open");
                player.FindSound("Fridge").Play();
                yield return new WaitForSeconds(2.364f);
                anim.SetTrigger("Eat");
                yield return new WaitForSeconds(3.091f);
                anim.SetTrigger("Angry");
                player.FindSound("Angry").Play();
                yield return new WaitForSeconds(1.8f);
                currentJokes[LevelsManager.levelID] += 1;
                CheckProgress(currentJokes[LevelsManager.levelID]);
            }

            // A joked points[40] hides the neighbor for 4.25 s during its pin animation, then
            // counts the joke before the fix animation.
            if (path.Last() == points[40])
            {
                path.Last().IsJoked = false;
                path.Last().anim.SetTrigger("PinJoke");
                yield return new WaitForSeconds(.13f);
                player.FindSound("Pins").Play();
                neighbor.GetComponent<SpriteRenderer>().enabled = false;
                yield return new WaitForSeconds(4.25f);
                neighbor.GetComponent<SpriteRenderer>().enabled = true;
                anim.SetTrigger("Angry");
                player.FindSound("Angry").Play();
                yield return new WaitForSeconds(1.8f);
                currentJokes[LevelsManager.levelID] += 1;
                CheckProgress(currentJokes[LevelsManager.levelID]);
                anim.SetTrigger("Fix");
                yield return new WaitForSeconds(2.182f);
            }

            // A joked phone at points[15] plays the failed call, counts the joke and then the fix
            // animation.
            if (path.Last() == points[15])
            {
                path.Last().IsJoked = false;
                anim.SetTrigger("PhoneFail");
                player.FindSound("PhoneJoke").Play();
                yield return new WaitForSeconds(4.214f);
                anim.SetTrigger("Angry_2");
                player.FindSound("Angry_2").Play();
                yield return new WaitForSeconds(1.938f);
                currentJokes[LevelsManager.levelID] += 1;
                CheckProgress(currentJokes[LevelsManager.levelID]);
                anim.SetTrigger("Fix");
                yield return new WaitForSeconds(2.182f);
            }
        }
    }

    /// <summary>
    /// Marks the player as afraid, which also stops MoveToTarget from appending door exits. The
    /// neighbor runs to the point nearest the player at double kTime and the player is hidden.
    /// After the 2.3 s cloud animation, time is frozen and CheckLevelEnd runs; unless every joke
    /// was already counted, that ends as a defeat.
    /// </summary>
    IEnumerator CheckVisiblePlayer()
    {
        player.fear = true;
        player.GetComponent<Animator>().SetBool("Fear", true);
        kTime *= 2;
        anim.SetBool("Run", true);
        yield return StartCoroutine(WalkTo(NearestPoint(player.transform.localPosition)));
        anim.SetBool("Run", false);
        player.GetComponent<SpriteRenderer>().enabled = false;
        anim.SetTrigger("Cloud");
        player.FindSound("Cloud").Play();
        yield return new WaitForSeconds(2.3f);
        Time.timeScale = 0;
        endPanel.SetActive(true);
        CheckLevelEnd();
    }

    void AddAllSides()
    {
        sides = new List<Side>();
        // joining.Length counts both rows, so half of it is the number of columns, and one side is
        // added per column.
        for (int i = 0; i < joining.Length / 2; i++)
        {
            // Column 54 joins points[54] and points[55], and it is the only side created with 14
            // instead of 2.
            if (i == 54)
            {
                sides.Add(new Side(points[joining[0, i]], points[joining[1, i]], 14));
            }
            else
            {
                sides.Add(new Side(points[joining[0, i]], points[joining[1, i]], 2));
            }
        }

    }
    /// <summary>
    /// Creates the interstitial and starts loading it; CheckLevelEnd shows it when the level ends.
    /// </summary>
    private void RequestInterstitial()
    {
        string adUnitId = "ca-app-pub-0000000000000000/0000000000";

        // Initialize an InterstitialAd.
        this.interstitial = new InterstitialAd(adUnitId);

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder()
            .Build();

        // Load the interstitial with the request.
        interstitial.LoadAd(request);
    }
   
}
