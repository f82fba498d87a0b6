using System.Collections;
using UnityEngine;

/// <summary>
/// On the game scene's camera. MoveToTarget slides the camera to target over frames.
/// </summary>
public class MovementCamera : MonoBehaviour
{
    public static MovementCamera Instance;
    public Vector3 target;
    public float speed = 500f;

    void Awake()
    {
        Instance = this;
    }

    public void MoveToTarget()
    {
        StartCoroutine(Move());
    }

    IEnumerator Move()
    {
        while (transform.position != target)
        {
            transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
            yield return null;
        }
    }
}
