using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One cell of the board: its solution, what the player put in it and how it is drawn. A piece
/// dropped here goes in pen; a click opens the mark panel over it.
/// </summary>
public class CellGrid : MonoBehaviour, IDropHandler, IPointerClickHandler
{
    public delegate void CellAction();
    public static event CellAction OnDrawWithPen;
    public static event CellAction OnDrawBlank;
    public static event CellAction OnDrawMark;
    public static event CellAction OnOpenMarkPanel;

    //Values 0..8 (the alien shown is the value plus one)
    public int valueSol;
    public bool solved;
    public int valuePenInput;
    public List<int> valuePencilInput = new List<int>();

    //Position on the board, set by SudokuBoard
    public int rowSubGridIndex;
    public int colSubGridIndex;
    public int rowSuperGridIndex;
    public int colSuperGridIndex;
    public int gridIndex;
    public int rowGrid;
    public int colGrid;

    //Views: the icon holds the cell's Piece, marks are the nine pencil marks
    public Image icon;
    public Image hint;
    public List<Image> marks;
    public Animator iconAnimator;

    //Walkthroughs block drops and marks on the cells they do not use
    public bool blockDropPiece;
    public bool blockMark;

    public GameObject fireworks;
    public GameObject hintPoof;

    private DrawCellMode drawMode = DrawCellMode.Blank;

    /// <summary>
    /// Redraws the cell; only a cell in pen lets its piece be dragged away. A blank cell loses its
    /// marks.
    /// </summary>
    public DrawCellMode DrawMode
    {
        get { return drawMode; }
        set
        {
            drawMode = value;
            if (value == DrawCellMode.Blank)
            {
                valuePencilInput = new List<int>();
            }
            IconManager.instance.DrawIcon(this);
            icon.GetComponent<Piece>().PieceIsAvailable = value == DrawCellMode.Pen;

            if (value == DrawCellMode.Pen && OnDrawWithPen != null)
            {
                OnDrawWithPen();
            }
            else if (value == DrawCellMode.Blank && OnDrawBlank != null)
            {
                OnDrawBlank();
            }
        }
    }

    public int ValuePenInput
    {
        get { return valuePenInput; }
        set
        {
            valuePenInput = value;
            DrawMode = DrawCellMode.Pen;
        }
    }

    public List<int> ValuePencilInput
    {
        get { return valuePencilInput; }
    }

    public void OnDrop(PointerEventData eventData)
    {
        Piece piece = eventData.pointerDrag.GetComponent<Piece>();
        // Only a piece that really is being dragged (the roulette's centre, or one in pen) lands here.
        if (piece == null || !piece.dragging || piece.initialCell == this || blockDropPiece
            || drawMode == DrawCellMode.Solved || drawMode == DrawCellMode.Hinted)
        {
            return;
        }

        int value = piece.value;
        // A piece taken from another cell moves here, so that cell is left blank.
        if (piece.initialCell != null)
        {
            piece.initialCell.DrawMode = DrawCellMode.Blank;
        }
        ValuePenInput = value;

        LevelManager.instance.DecreaseMovement(1);
        SudokuBoard.instance.CheckIfCompletedRowColumnSquare(this);
        SudokuBoard.instance.CheckIfCompletedSudoku();

        if (GameManager.instance.gameMode == GameMode.Classic)
        {
            LevelManager.instance.SetClassicData();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Marks go only on open cells.
        if (blockMark || (drawMode != DrawCellMode.Blank && drawMode != DrawCellMode.Pencil))
        {
            return;
        }

        UILevelManager.instance.markPanel.Appear(transform.position, this);
        if (OnOpenMarkPanel != null)
        {
            OnOpenMarkPanel();
        }
    }

    public void AddMark(int value)
    {
        if (!valuePencilInput.Contains(value))
        {
            valuePencilInput.Add(value);
        }
        DrawMode = DrawCellMode.Pencil;
        if (OnDrawMark != null)
        {
            OnDrawMark();
        }
    }

    public void RemoveMark(int value)
    {
        valuePencilInput.Remove(value);
        DrawMode = valuePencilInput.Count > 0 ? DrawCellMode.Pencil : DrawCellMode.Blank;
        if (OnDrawMark != null)
        {
            OnDrawMark();
        }
    }

    public void InstantiateFireworks()
    {
        Instantiate(fireworks, transform.position, Quaternion.identity, transform);
    }

    public void InstantiateHintPoof()
    {
        Instantiate(hintPoof, transform.position, Quaternion.identity, transform);
    }
}
