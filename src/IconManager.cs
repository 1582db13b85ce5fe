/*
 * Renders a board cell's content from its draw mode: every call first disables the icon and all
 * pencil marks, then enables only what the mode needs. Solved cells get a sprite, pen and hinted
 * cells get an alien from the aliens list, and pencil cells show marks. A shared instance is kept
 * in instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconManager : MonoBehaviour
{
    public static IconManager instance;

    public List<Sprite> solvedImages;
    public List<GameObject> aliens;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate removes only this component and leaves its GameObject in place.
            Destroy(this);
        }
    }

    public void DrawIcon(CellGrid cell)
    {
        cell.icon.enabled = false;
        for (int i = 0; i < cell.marks.Count; i++)
        {
            cell.marks[i].enabled = false;
        }
        switch (cell.DrawMode)
        {
            case DrawCellMode.Solved:
                cell.icon.enabled = true;
                // The solved value indexes solvedImages directly, so valueSol 4 uses
                // solvedImages[4] and the list needs an entry for every value; alpha is forced to
                // 1.
                cell.icon.sprite = solvedImages[cell.valueSol];
                cell.icon.color = new Color(cell.icon.color.r, cell.icon.color.g, cell.icon.color.b, 1);
                cell.icon.type = Image.Type.Simple;
                cell.icon.preserveAspect = true;
                break;
            case DrawCellMode.Pen:
                cell.icon.enabled = true;
                cell.icon.GetComponent<Piece>().AddAlien(aliens[cell.valuePenInput]);
                break;
            case DrawCellMode.Pencil:
                // Each pencil value is used as an index into marks.
                foreach (int index in cell.ValuePencilInput)
                {
                    cell.marks[index].enabled = true;
                }
                break;
            case DrawCellMode.Hinted:
                cell.icon.enabled = true;
                cell.hint.enabled = true;
                cell.icon.GetComponent<Piece>().AddAlien(aliens[cell.valueSol]);
                Animator alien = cell.icon.GetComponent<Piece>().alien;
                if (alien != null)
                {
                    alien.SetTrigger("Drop");
                }
                break;
            case DrawCellMode.Blank:
                // The icon stays disabled from the reset above; only the alien is removed.
                cell.icon.GetComponent<Piece>().RemoveAlien();
                break;
        }
    }
}
