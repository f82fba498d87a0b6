using UnityEngine;

// Side. Contains ref frames of the points that make up the side.

public class Side {
    public Point FirstPoint;
    public Point SecondPoint;
    public float Length;

    public Side(Point first, Point second, float length) {
        FirstPoint = first;
        SecondPoint = second;
        Length = length;
    }

    public void Draw() {
        Gizmos.color = Color.green;
        // Unity treats a missing or destroyed Point as false, so a side with a deleted end draws
        // nothing.
        if (FirstPoint && SecondPoint) {
            Gizmos.DrawLine(FirstPoint.transform.position, SecondPoint.transform.position);
        }
    }
}
