using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The player of levels 1–5. A double-click on a point walks the cheapest route there over the
/// neighbour's points and sides, as the tutorial's player walks. At the end point its present goes
/// into the bag, and the selected item it needs sets the prank.
/// </summary>
public class PlayerController : MonoBehaviour
{
    public Location location;
    public bool fear = false;
    public NeighborController neighbor;
    /// <summary>
    /// The point the player stands on.
    /// </summary>
    public Point current;
    public List<AudioSource> sounds = new List<AudioSource>();
    [Range(1, 10)]
    public float kTime = 3;

    Animator anim;
    SearchPath searchPath;
    bool canMove = true;

    void Start()
    {
        anim = GetComponent<Animator>();
        foreach (Point p in FindObjectsOfType<Point>())
        {
            UIEventListener.Get(p.gameObject).onDoubleClick += HandleDoubleClick;
        }
    }

    public AudioSource FindSound(string name)
    {
        return sounds.Find(s => s.name == name);
    }

    void HandleDoubleClick(GameObject go)
    {
        // No new walk while walking, or once he has seen the player.
        if (!canMove || fear)
            return;
        canMove = false;
        // Made on first use: the neighbour joins the points in his own Start.
        if (searchPath == null)
            searchPath = new SearchPath(neighbor.points, neighbor.sides);
        searchPath.AlgorithmRun(current);
        StartCoroutine(MoveToTarget(go.GetComponent<Point>()));
    }

    IEnumerator MoveToTarget(Point endPoint)
    {
        List<Point> path = searchPath.MinPath(endPoint);
        path.Reverse();
        path.Insert(0, current);
        // As in the tutorial, a walk that ends on a lone door goes on through it.
        if (path.Count == 1 && path[0].IsDoor || (path[path.Count - 1].IsDoor && !path[path.Count - 2].IsDoor))
        {
            path.Add(path[path.Count - 1].GetComponent<Door>().output.GetComponent<Point>());
        }

        for (int i = 1; i < path.Count; i++)
        {
            transform.localScale = path[i].transform.localPosition.x < transform.localPosition.x ? new Vector3(-1, 1, 1) : Vector3.one;
            if (path[i].IsDoor && path[i - 1].IsDoor)
            {
                // Disabled colliders mark both doors busy, so the neighbour waits for them.
                BoxCollider2D input = path[i - 1].GetComponent<BoxCollider2D>();
                BoxCollider2D output = path[i].GetComponent<BoxCollider2D>();
                input.enabled = output.enabled = false;
                location = Location.NONE;
                FindSound("Door").Play();
                GetComponent<SpriteRenderer>().enabled = false;
                yield return new WaitForSeconds(4.536f);
                transform.localPosition = path[i].transform.localPosition;
                GetComponent<SpriteRenderer>().enabled = true;
                input.enabled = output.enabled = true;
            }
            else
            {
                Vector2 velocity = new Vector2();
                while (Vector2.Distance(transform.localPosition, path[i].transform.localPosition) > 0.1f)
                {
                    transform.localPosition = Vector2.SmoothDamp(transform.localPosition, path[i].transform.localPosition, ref velocity, 0, 10000 * kTime);
                    yield return null;
                }
                transform.localPosition = path[i].transform.localPosition;
            }
            current = path[i];
            location = current.location;
        }

        Point end = path.Last();
        if (end.present.Count > 0)
        {
            anim.SetTrigger("Pickup_3");
            yield return new WaitForSeconds(1.3f);
            foreach (Items item in end.present)
            {
                Inventory.Instance.AddItem(item);
            }
            Inventory.Instance.BagOpen(null);
            end.present.Clear();
        }
        if (Inventory.Instance.Selected)
        {
            Items item = Inventory.Instance.selectedItem.GetComponent<Item>().CurrentItem;
            if (end.need.Contains(item))
            {
                Inventory.Instance.RemoveItem(item);
                Inventory.Instance.Selected = false;
                end.need.Remove(item);
                anim.SetTrigger("Handmade");
                yield return new WaitForSeconds(1.364f);
                end.IsJoked = true;
                Transform animation = end.transform.Find("Animation");
                if (animation)
                {
                    animation.gameObject.SetActive(true);
                }
                else if (!end.Handmade)
                {
                    // The item left under the point is the trap the neighbour falls over.
                    new GameObject(item.ToString()).transform.parent = end.transform;
                }
            }
        }
        canMove = true;
    }
}
