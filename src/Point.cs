using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A node of the walking graph. Order is its index in the joining tables; present is handed to the
/// player who reaches it, need lists the items a prank here takes.
/// </summary>
public class Point : MonoBehaviour
{
    public int Order;
    public Location location;
    public bool IsDoor;
    public bool IsExit;
    public bool IsLock;
    public bool IsJoked;
    /// <summary>
    /// A prank here is done by hand, so nothing is left lying on the point.
    /// </summary>
    public bool Handmade;
    public List<Items> present = new List<Items>();
    public List<Items> need = new List<Items>();
    public float Distance;
    public Color gColor = Color.green;
    public Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }
}
