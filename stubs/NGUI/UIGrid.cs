// Stand-in for NGUI's UIGrid and SpringPanel: the grid keeps its items as child transforms laid out in cells; the spring panel moves its object to its target.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public int maxPerLine = 0;
    public bool repositionNow = false;

    public List<Transform> GetChildList()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
        {
            children.Add(child);
        }
        return children;
    }

    public void AddChild(Transform trans)
    {
        AddChild(trans, true);
    }

    public void AddChild(Transform trans, bool sort)
    {
        trans.parent = transform;
        if (sort)
        {
            Reposition();
        }
        else
        {
            repositionNow = true;
        }
    }

    /// <summary>Lays the children out top-down, cellHeight apart, in columns of maxPerLine (0: one column) cellWidth apart.</summary>
    public void Reposition()
    {
        repositionNow = false;
        List<Transform> children = GetChildList();
        for (int i = 0; i < children.Count; i++)
        {
            int column = maxPerLine > 0 ? i / maxPerLine : 0;
            int row = maxPerLine > 0 ? i % maxPerLine : i;
            children[i].localPosition = new Vector3(column * cellWidth, -row * cellHeight, 0f);
        }
    }

    void Update()
    {
        if (repositionNow)
        {
            Reposition();
        }
    }
}

public class SpringPanel : MonoBehaviour
{
    public Vector3 target = Vector3.zero;

    // Arrives at once, then rests until enabled again.
    void Update()
    {
        transform.localPosition = target;
        enabled = false;
    }
}
