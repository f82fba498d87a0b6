/*
 * Keeps the bag of picked-up items. AddItem makes a slot under bag with a sprite named after the
 * item, an Item holding it and a click handler. A slot click stores that slot in selectedItem and
 * sets Selected, which PlayerController reads at the end of a walk. RemoveItem destroys the first
 * slot holding the item. Instance is set in Awake, so other scripts reach the bag through it.
 */
using UnityEngine;

/// <summary>
/// The bag, on the bag button. Each item is a slot under bag; a click on a slot selects it.
/// </summary>
public class Inventory : MonoBehaviour
{
    public static Inventory Instance;
    public GameObject bag;
    public GameObject selectedItem;
    public bool Selected;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        UIEventListener.Get(gameObject).onClick += BagOpen;
    }

    public void AddItem(Items item)
    {
        GameObject slot = new GameObject(item.ToString());
        slot.transform.parent = bag.transform;
        slot.AddComponent<UISprite>().spriteName = item.ToString();
        slot.AddComponent<Item>().CurrentItem = item;
        UIEventListener.Get(slot).onClick += SelectItem;
    }

    public void RemoveItem(Items item)
    {
        foreach (Transform t in bag.transform)
        {
            if (t.GetComponent<Item>().CurrentItem == item)
            {
                // Detached first so the slot leaves the bag at once, although the destroy itself
                // waits for the end of the frame.
                t.parent = null;
                Destroy(t.gameObject);
                return;
            }
        }
    }

    void SelectItem(GameObject go)
    {
        selectedItem = go;
        Selected = true;
    }

    public void BagOpen(GameObject go)
    {
        bag.SetActive(true);
    }
}
