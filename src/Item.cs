using UnityEngine;

/// <summary>
/// A slot of the bag, holding one item.
/// </summary>
public class Item : MonoBehaviour
{
    public Items CurrentItem;
}
