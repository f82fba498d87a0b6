using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Cheapest routes over the sides (undirected, each costing its Length) from the start of the last
/// AlgorithmRun.
/// </summary>
public class SearchPath
{
    List<Point> points;
    List<Side> sides;
    Dictionary<Point, Point> previous = new Dictionary<Point, Point>();

    public SearchPath(List<Point> points, List<Side> sides)
    {
        this.points = points;
        this.sides = sides;
    }

    public void AlgorithmRun(Point start)
    {
        previous = new Dictionary<Point, Point>();
        Dictionary<Point, float> cost = points.ToDictionary(p => p, p => float.MaxValue);
        if (start == null)
            return;
        cost[start] = 0;
        List<Point> open = new List<Point>(points);
        while (open.Count > 0)
        {
            Point p = open.OrderBy(x => cost[x]).First();
            open.Remove(p);
            foreach (Side side in sides)
            {
                Point other = side.FirstPoint == p ? side.SecondPoint : side.SecondPoint == p ? side.FirstPoint : null;
                if (other != null && cost[p] + side.Length < cost[other])
                {
                    cost[other] = cost[p] + side.Length;
                    previous[other] = p;
                }
            }
        }
    }

    /// <summary>
    /// The route from end back toward the start, the start left out: empty when end is the start
    /// or out of reach.
    /// </summary>
    public List<Point> MinPath(Point end)
    {
        List<Point> path = new List<Point>();
        for (Point p = end; p != null && previous.ContainsKey(p); p = previous[p])
            path.Add(p);
        return path;
    }
}
