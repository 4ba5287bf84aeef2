// Stands in for NGUI's UIGrid: lays out its active children in a row or a column, one cell apart.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Set to lay the children out again on the next Update.
    public bool repositionNow;

    // Lays out the children it holds when it starts.
    void Start()
    {
        Reposition();
    }

    void Update()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    // Active children in their order: rightwards in cellWidth steps, or downwards in cellHeight steps.
    public void Reposition()
    {
        int index = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf) continue;
            float z = child.localPosition.z;
            child.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * index, 0f, z)
                : new Vector3(0f, -cellHeight * index, z);
            index++;
        }
    }
}
