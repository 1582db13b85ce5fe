using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs in the editor too, so the cells resize live while editing.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(GridLayoutGroup))]
public class DinamicGrid : MonoBehaviour
{
    public int col;
    public int row;

    RectTransform parent;
    GridLayoutGroup grid;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Cells fill the rect evenly: a 300x200 rect with col 3 and row 2 gives 100x100 cells. col
        // or row at zero divides by zero.
        if (grid && parent)
        {
            grid.cellSize = new Vector2(parent.rect.width / col, parent.rect.height / row);
        }
        else
        {
            parent = gameObject.GetComponent<RectTransform>();
            grid = gameObject.GetComponent<GridLayoutGroup>();
        }
    }
}
