/*
 * Drives the on-screen Sudoku board: it builds or restores the puzzle, maps the grid's CellGrid
 * children onto a two-dimensional array by board row and column, and runs every check against that
 * array. Start registers this board as the static instance when none is set, then either restores
 * a saved classic game or generates a new puzzle through ISudokuLogic. It also subscribes the
 * clue, super clue and corrector handlers to LevelManager events, and OnDestroy removes them. Each
 * cell's state is read from its DrawMode together with its solution and pen values. Completion
 * checks spawn comets and region animations and report the result to LevelManager or, in
 * tutorials, through OnSolvedCorrectly; the remaining methods set up tutorial boards and lock or
 * highlight cells.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SudokuBoard : MonoBehaviour
{
    public delegate void SudokuAction();
    /// <summary>
    /// Raised only by CheckIfCompletedSudoku in tutorial mode, when no cell is Blank or Pencil and
    /// no pen entry is wrong.
    /// </summary>
    public static event SudokuAction OnSolvedCorrectly;

    /// <summary>
    /// Set by the first board to start; a later board destroys its own component here.
    /// </summary>
    public static SudokuBoard instance;

    public Sudoku sudoku;
    public ISudokuLogic sudokuLogic;
    public GameObject grid;
    public GameObject comet;
    /// <summary>
    /// Indexed as [board row, board column]. InitializeCells or LoadCells fills it, so every check
    /// method needs one of them to have run first.
    /// </summary>
    public CellGrid[,] gridCells;
    /// <summary>
    /// Extra delay added to a region's completion animations for each row or column completed by
    /// the same move.
    /// </summary>
    public float intervalTimeBetweenSetAnimations;
    public float intervalTimeBetweenAnimations;
    /// <summary>
    /// Adds up that delay within one CheckIfCompletedRowColumnSquare call and goes back to zero at
    /// its end.
    /// </summary>
    private float animationTimeSum;
    /// <summary>
    /// Number of given cells passed to the puzzle generator.
    /// </summary>
    public int numClues = 22;

    /// <summary>
    /// Stays false until the cells are mapped, so completion checks do nothing during setup.
    /// </summary>
    public bool gridDrawedCompletely = false;



    void Start()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {

            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
        // implement with hodoku logic

        if (GameManager.instance.loadPreviousClassicSudoku && LevelManager.instance.sudoku.gameplayType == GameplayType.Classic)
        {
            GameManager.instance.loadPreviousClassicSudoku = false;
            // Builds an empty 3 by 3 layout Sudoku; the solution values come from the saved cell
            // list in LoadCells instead.
            sudoku = new Sudoku(3, 3);
            LoadCells(LevelLibrary.instance.classicSudoku.cellDataList);
        }
        else
        {
            sudokuLogic = new SudokuLogicReaderHodoku();
            // Region size 3 by 3 gives a 9 by 9 board with numClues givens.
            sudoku = sudokuLogic.GenerateRandomSudoku(3, 3, numClues);
            InitializeCells();
        }


        // These are static events, so the matching removals in OnDestroy keep a destroyed board
        // from still being called.
        LevelManager.OnClueUse += ImplementClue;
        LevelManager.OnSuperClueUse += ImplementSuperClue;
        LevelManager.OnCorrectorUse += ClearAllIncorrectCells;

    }

    void OnDestroy()
    {
        LevelManager.OnClueUse -= ImplementClue;
        LevelManager.OnSuperClueUse -= ImplementSuperClue;
        LevelManager.OnCorrectorUse -= ClearAllIncorrectCells;
    }

    /// <summary>
    /// Maps the child cells in the same way as InitializeCells, then overwrites each cell's
    /// solution, pen, pencil and draw mode from the saved list. The list is read by child order,
    /// the same order SaveCells writes it, so the hierarchy must not be reordered between saving
    /// and loading. The list needs at least as many entries as there are child cells.
    /// </summary>
    void LoadCells(List<CellData> cellDataList)
    {
        gridCells = new CellGrid[sudoku.sizeGrid, sudoku.sizeGrid];
        // The loop below assumes children come in region order: all cells of region 0 row by row,
        // then region 1, and so on.
        CellGrid[] cells = grid.GetComponentsInChildren<CellGrid>();

        int index = 0;

        // i is the region index; j and y are the row and column inside that region.
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeY; j++) //Linhas da región
            {
                for (int y = 0; y < sudoku.sizeX; y++) //columnas de la región
                {
                    cells[index].rowSubGridIndex = j;
                    cells[index].colSubGridIndex = y;
                    // Region i sits at region row i / sizeY and region column i % sizeX, and the
                    // cell offset j, y is added inside it.
                    cells[index].rowSuperGridIndex = (i / sudoku.sizeY) * sudoku.sizeX + j;
                    cells[index].colSuperGridIndex = (i % sudoku.sizeX) * sudoku.sizeY + y;
                    cells[index].gridIndex = i;
                    cells[index].rowGrid = i / sudoku.sizeY;
                    cells[index].colGrid = i % sudoku.sizeX;
                    gridCells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex] = cells[index];
                    // These values are copied from the model, but in this loading path the loop
                    // below replaces them with the saved values.
                    gridCells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].valueSol = sudoku.cells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].valueSol;
                    gridCells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].solved = sudoku.cells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].solved;
                    index++;

                }
            }
        }

        // Saved entries are applied by child position, not by board coordinates.
        for (int c = 0; c < cells.Length; c++)
        {
            cells[c].valueSol = cellDataList[c].valueSol;
            cells[c].valuePenInput = cellDataList[c].valuePen;
            cells[c].valuePencilInput = cellDataList[c].valuePencilData;
            // The draw mode is stored as the enum name, so Enum.Parse throws if a saved name is
            // not a member of DrawCellMode.
            cells[c].DrawMode = (DrawCellMode)Enum.Parse(typeof(DrawCellMode), cellDataList[c].drawMode);
        }

        gridDrawedCompletely = true;
    }

    /// <summary>
    /// Appends one CellData per child cell in hierarchy order and does not clear the list first.
    /// Callers must pass an empty list to get something LoadCells can read back in the same order.
    /// </summary>
    public void SaveCells(List<CellData> cellDataList)
    {
        CellGrid[] cells = grid.GetComponentsInChildren<CellGrid>();

        for (int c = 0; c < cells.Length; c++)
        {
            cellDataList.Add(new CellData(cells[c].valueSol, cells[c].ValuePenInput, cells[c].ValuePencilInput, cells[c].DrawMode.ToString()));
        }
    }

    /// <summary>
    /// Maps the child cells onto gridCells by board position and copies each cell's solution and
    /// solved flag from the generated Sudoku. Givens are then drawn as Solved and every other cell
    /// as Blank.
    /// </summary>
    void InitializeCells()
    {
        gridCells = new CellGrid[sudoku.sizeGrid, sudoku.sizeGrid];
        CellGrid[] cells = grid.GetComponentsInChildren<CellGrid>();

        int index = 0;

        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeY; j++) //Linhas da región
            {
                for (int y = 0; y < sudoku.sizeX; y++) //columnas de la región
                {
                    cells[index].rowSubGridIndex = j;
                    cells[index].colSubGridIndex = y;
                    // Example with 3 by 3 regions: for region i = 5, the row is (5 / 3) * 3 + j =
                    // 3 + j and the column is (5 % 3) * 3 + y = 6 + y. Its cell j = 0, y = 1
                    // therefore lands at board position (3, 7).
                    cells[index].rowSuperGridIndex = (i / sudoku.sizeY) * sudoku.sizeX + j;
                    cells[index].colSuperGridIndex = (i % sudoku.sizeX) * sudoku.sizeY + y;
                    cells[index].gridIndex = i;
                    cells[index].rowGrid = i / sudoku.sizeY;
                    cells[index].colGrid = i % sudoku.sizeX;
                    gridCells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex] = cells[index];
                    gridCells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].valueSol = sudoku.cells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].valueSol;
                    gridCells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].solved = sudoku.cells[cells[index].rowSuperGridIndex, cells[index].colSuperGridIndex].solved;
                    index++;

                }
            }
        }


        // This second pass depends on the board indices set above, because it looks up each cell's
        // model entry by them.
        for (int c = 0; c < cells.Length; c++)
        {
            if (sudoku.cells[cells[c].rowSuperGridIndex, cells[c].colSuperGridIndex].solved)
            {
                cells[c].DrawMode = DrawCellMode.Solved;
            }
            else
            {
                cells[c].DrawMode = DrawCellMode.Blank;
            }
        }

        gridDrawedCompletely = true;
    }

    /// <summary>
    /// Returns true at the first pen entry that differs from its solution. Blank, pencil, hinted
    /// and solved cells are ignored.
    /// </summary>
    public bool CheckIfThereAreIncorrectCells()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pen && gridCells[i, j].valueSol != gridCells[i, j].ValuePenInput)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// True if any cell holds a pen entry, whether it is right or wrong.
    /// </summary>
    public bool CheckIfThereAreDrawedWithPenCells()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pen)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Runs the checks for the row, column and region of a changed cell. Each completed row or
    /// column adds one interval to the delay before the region's animations. Example: with
    /// intervalTimeBetweenSetAnimations at 0.5 and both the row and the column complete, the region
    /// animations start after 1 second.
    /// </summary>
    public void CheckIfCompletedRowColumnSquare(CellGrid cell)
    {
        if (gridDrawedCompletely)
        {
            if (CheckIfCompletedRow(cell))
                animationTimeSum += intervalTimeBetweenSetAnimations;


            if (CheckIfCompletedColumn(cell))
                animationTimeSum += intervalTimeBetweenSetAnimations;


            // Must run after the row and column checks, because it reads the delay they added.
            CheckIfCompletedSquare(cell);

            animationTimeSum = 0;
        }

    }

    /// <summary>
    /// A row counts as complete when none of its cells is Blank or Pencil, so wrong pen entries
    /// still count. A complete row spawns a comet from its column 0 cell.
    /// </summary>
    private bool CheckIfCompletedRow(CellGrid cell)
    {
        bool rowComplete = true;
        int rowCheck = cell.rowSuperGridIndex;

        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            if (gridCells[rowCheck, i].DrawMode == DrawCellMode.Blank || gridCells[rowCheck, i].DrawMode == DrawCellMode.Pencil)
            {
                rowComplete = false;
            }
        }

        if (rowComplete)
        {
            InstantiateHorizontalComet(gridCells[rowCheck, 0]);
        }

        return rowComplete;
    }

    /// <summary>
    /// Places a copy of the comet at the cell's x and y with z set to 0, and destroys it after 7
    /// seconds.
    /// </summary>
    private void InstantiateHorizontalComet(CellGrid cell)
    {
        Vector3 pos = new Vector3(cell.gameObject.transform.position.x, cell.gameObject.transform.position.y, 0);
        GameObject cometInstance = Instantiate(comet, pos, Quaternion.identity);
        cometInstance.SetActive(true);
        Destroy(cometInstance, 7f);
    }

    /// <summary>
    /// Same as the horizontal comet, but turned -90 degrees about z so it runs along the column.
    /// </summary>
    private void InstantiateVerticalComet(CellGrid cell)
    {
        Vector3 pos = new Vector3(cell.gameObject.transform.position.x, cell.gameObject.transform.position.y, 0);
        GameObject cometInstance = Instantiate(comet, pos, Quaternion.identity * Quaternion.Euler(0.0f, 0.0f, -90));
        cometInstance.SetActive(true);
        Destroy(cometInstance, 7f);
    }

    /// <summary>
    /// After the delay, this triggers Completed only when the cell's icon animator is in Idle on
    /// layer 0, so a cell that is already animating is not triggered again.
    /// </summary>
    IEnumerator CompleteAnimation(CellGrid cell, float timer)
    {
        yield return new WaitForSeconds(timer);
        if (cell.iconAnimator != null && cell.iconAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
        {
            Debug.Log("Coroutine complete animation" + cell.iconAnimator.GetCurrentAnimatorStateInfo(0).IsName("Idle"));
            cell.iconAnimator.SetTrigger("Completed");
        }

    }

    /// <summary>
    /// Waits the same delay as the region animations before spawning the fireworks.
    /// </summary>
    IEnumerator CreateFireworksAtCenterSquare(CellGrid cell, float timer)
    {
        yield return new WaitForSeconds(timer);
        cell.InstantiateFireworks();
    }

    /// <summary>
    /// Same completeness rule as rows. A complete column spawns a vertical comet from its row 0
    /// cell.
    /// </summary>
    private bool CheckIfCompletedColumn(CellGrid cell)
    {
        bool colComplete = true;
        int colCheck = cell.colSuperGridIndex;
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            if (gridCells[i, colCheck].DrawMode == DrawCellMode.Blank || gridCells[i, colCheck].DrawMode == DrawCellMode.Pencil)
            {
                colComplete = false;
            }
        }

        if (colComplete)
        {
            InstantiateVerticalComet(gridCells[0, colCheck]);
        }

        return colComplete;
    }

    /// <summary>
    /// Gathers the region's cells by scanning the whole board for a matching gridIndex, so they
    /// come ordered by board row, then by column.
    /// </summary>
    private bool CheckIfCompletedSquare(CellGrid cell)
    {
        bool squareComplete = true;
        int gridCheck = cell.gridIndex;
        List<CellGrid> squareCells = new List<CellGrid>();

        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (gridCells[i, j].gridIndex == gridCheck)
                {
                    squareCells.Add(gridCells[i, j]);
                }
            }
        }

        for (int k = 0; k < squareCells.Count; k++)
        {
            if (squareCells[k].DrawMode == DrawCellMode.Blank || squareCells[k].DrawMode == DrawCellMode.Pencil)
            {
                squareComplete = false;
            }
        }

        if (squareComplete)
        {
            bool instantiateCenter = false;
            for (int o = 0; o < squareCells.Count; o++)
            {
                StartCoroutine(CompleteAnimation(squareCells[o], animationTimeSum));

                // Fires once, at the first index past sizeGrid / 2 - 1. For 9 cells that is 9 / 2
                // - 1 = 3, so the fireworks go on index 4, the middle cell of a 3 by 3 region in
                // this scan order.
                if (o > (sudoku.sizeGrid / 2) - 1 && !instantiateCenter)
                {
                    StartCoroutine(CreateFireworksAtCenterSquare(squareCells[o], animationTimeSum));
                    instantiateCenter = true;
                }
            }
        }

        return squareComplete;
    }

    /// <summary>
    /// Sets every cell's Image to fully transparent black, which hides any corrector tint.
    /// </summary>
    public void CleanCorrectorHintOnAllCells()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                gridCells[i, j].GetComponent<Image>().color = new UnityEngine.Color(0f, 0f, 0f, 0f);
            }
        }
    }

    /// <summary>
    /// First checks that no cell is Blank or Pencil. In normal play a full board is then reported
    /// to LevelManager as either solved or completed with errors. In tutorial mode only a correct
    /// full board raises OnSolvedCorrectly, and a wrong one reports nothing.
    /// </summary>
    public void CheckIfCompletedSudoku()
    {
        bool sudokuComplete = true;

        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Blank || gridCells[i, j].DrawMode == DrawCellMode.Pencil)
                {
                    sudokuComplete = false;
                    // break leaves only the inner loop; the outer loop keeps running, but the flag
                    // stays false.
                    break;
                }
            }
        }

        if (!LevelManager.instance.sudoku.tutorial)
        {
            if (sudokuComplete)
            {
                if (CheckSolution())
                {
                    LevelManager.instance.OnSudokuSolved();
                }
                else
                {
                    LevelManager.instance.OnSudokuCompletedWithErrors();
                }
            }
        }
        else
        {
            if (sudokuComplete && CheckSolution())
            {
                if (OnSolvedCorrectly != null)
                    OnSolvedCorrectly();
            }
        }
    }

    /// <summary>
    /// Compares only pen entries, so blank and pencil cells never make this false. A partly filled
    /// board with no wrong pen entry returns true, which is why callers also check that the board
    /// is full.
    /// </summary>
    public bool CheckSolution()
    {
        bool sudokuSolution = true;

        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pen && gridCells[i, j].ValuePenInput != gridCells[i, j].valueSol)
                {
                    sudokuSolution = false;
                    break;
                }
            }
        }

        return sudokuSolution;


    }

    /// <summary>
    /// Hints one cell, picking a blank cell first, then a pencil cell, then a wrong pen entry. If
    /// none of these exists, it only logs and plays the sound.
    /// </summary>
    public void ImplementClue()
    {
        Debug.Log("Clue to be implemented");
        SfxManager.instance.PlaySfx((int)SFXBuckets.GamePlay, (int)SFXLevelSfxSubBucket.UseClue);

        // Each search returns at most the first match per board row, so the random pick chooses a
        // row at random and takes that row's first matching cell.
        List<CellGrid> emptyCells = SearchForEmptyCells();
        //priorizando células vazias depois peneiradas, depois erradas
        if (emptyCells.Count > 0)
        {
            CellGrid emptyCell = emptyCells[UnityEngine.Random.Range(0, emptyCells.Count)];
            CreateHintedCell(emptyCell);
            CheckSudokuAfterClue();
            return;
        }
        List<CellGrid> penciledCells = SearchForPenciledCells();
        if (penciledCells.Count > 0)
        {
            CellGrid penciled = penciledCells[UnityEngine.Random.Range(0, penciledCells.Count)];
            CreateHintedCell(penciled);
            CheckSudokuAfterClue();
            return;
        }
        List<CellGrid> errorCells = SearchForInccorrectCells();
        if (errorCells.Count > 0)
        {
            CellGrid errorCell = errorCells[UnityEngine.Random.Range(0, errorCells.Count)];
            CreateHintedCell(errorCell);
            CheckSudokuAfterClue();
            return;
        }
    }

    /// <summary>
    /// A hint can fill the last open cell, so completion is checked only when no pen entry is
    /// wrong.
    /// </summary>
    public void CheckSudokuAfterClue()
    {
        if (CheckSolution())
            CheckIfCompletedSudoku();
    }

    /// <summary>
    /// Marks the cell Hinted, then plays the hint effect on the alien of the cell's child Piece
    /// when it has one. A Piece child must exist.
    /// </summary>
    public void CreateHintedCell(CellGrid cell)
    {
        cell.DrawMode = DrawCellMode.Hinted;
        Animator anim = cell.GetComponentInChildren<Piece>().alien;
        if (anim != null)
        {
            cell.GetComponentInChildren<Piece>().alien.GetComponent<AlienParticleSystems>().UseHintEffect();
        }
    }

    //função que procura células vazias no tabuleiro
    public List<CellGrid> SearchForEmptyCells()
    {
        List<CellGrid> emptyCells = new List<CellGrid>();
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Blank)
                {
                    emptyCells.Add(gridCells[i, j]);
                    // Stops at the first blank cell in each row, so the list holds at most one
                    // cell per row.
                    break;
                }
            }
        }

        return emptyCells;
    }

    //função que procura células peneiradas no tabuleiro
    public List<CellGrid> SearchForPenciledCells()
    {
        List<CellGrid> penciledCells = new List<CellGrid>();
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pencil)
                {
                    penciledCells.Add(gridCells[i, j]);
                    // Same rule: at most one pencil cell per row, the first one found.
                    break;
                }
            }
        }

        return penciledCells;
    }

    //função que procura células com números errados no tabuleiro
    public List<CellGrid> SearchForInccorrectCells()
    {
        List<CellGrid> errorCells = new List<CellGrid>();
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pen && gridCells[i, j].valueSol != gridCells[i, j].valuePenInput)
                {
                    errorCells.Add(gridCells[i, j]);
                    // Same rule: at most one wrong pen entry per row, the first one found.
                    break;
                }
            }
        }

        return errorCells;
    }

    /// <summary>
    /// Uses the same priority as ImplementClue, but hints the whole region of the chosen cell.
    /// </summary>
    public void ImplementSuperClue()
    {
        Debug.Log("Clue to be implemented");
        SfxManager.instance.PlaySfx((int)SFXBuckets.GamePlay, (int)SFXLevelSfxSubBucket.UseSuperClue);
        //priorizando células vazias depois peneiradas, depois erradas
        List<CellGrid> emptyCells = SearchForEmptyCells();
        if (emptyCells.Count > 0)
        {
            CellGrid emptyCell = emptyCells[UnityEngine.Random.Range(0, emptyCells.Count)];
            CreateHintedRegion(emptyCell.gridIndex);
            CheckSudokuAfterClue();
            return;
        }
        List<CellGrid> penciledCells = SearchForPenciledCells();
        if (penciledCells.Count > 0)
        {
            CellGrid penciled = penciledCells[UnityEngine.Random.Range(0, penciledCells.Count)];
            CreateHintedRegion(penciled.gridIndex);
            CheckSudokuAfterClue();
            return;
        }
        List<CellGrid> errorCells = SearchForInccorrectCells();
        if (errorCells.Count > 0)
        {
            CellGrid errorCell = errorCells[UnityEngine.Random.Range(0, errorCells.Count)];
            CreateHintedRegion(errorCell.gridIndex);
            CheckSudokuAfterClue();
            return;
        }
    }

    /// <summary>
    /// Turns every Blank, Pencil or Pen cell in the region to Hinted, leaving Solved and already
    /// Hinted cells as they are. In Movement gameplay each such cell that was not a correct pen
    /// entry costs one movement. The loop stops once movements reach zero, which leaves the rest of
    /// the region unhinted.
    /// </summary>
    public void CreateHintedRegion(int gridIndex)
    {
        bool instantiateCenter = false;
        List<CellGrid> squareCells = new List<CellGrid>();
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //celulas da região
            {
                if (gridCells[i, j].gridIndex == gridIndex)
                {
                    squareCells.Add(gridCells[i, j]);
                }
            }
        }

        bool cellIncorrect = false;
        for (int k = 0; k < squareCells.Count; k++) //celulas da região
        {
            cellIncorrect = false;

            if (squareCells[k].DrawMode == DrawCellMode.Blank || squareCells[k].DrawMode == DrawCellMode.Pencil
               || squareCells[k].DrawMode == DrawCellMode.Pen)
            {
                // Only a correct pen entry counts as not incorrect, so blank and pencil cells also
                // cost a movement.
                cellIncorrect = !(squareCells[k].DrawMode == DrawCellMode.Pen && squareCells[k].valuePenInput == squareCells[k].valueSol);

                squareCells[k].DrawMode = DrawCellMode.Hinted;
            }

            // Same middle-cell rule as the completion fireworks: with 9 cells, the poof goes on
            // index 4.
            if (k > (sudoku.sizeGrid / 2) - 1 && !instantiateCenter)
            {
                squareCells[k].InstantiateHintPoof();
                instantiateCenter = true;
            }

            if (cellIncorrect && LevelManager.instance.gameplayType == GameplayType.Movement)
            {
                if (LevelManager.instance.DecreaseMovement(1) <= 0)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Returns pen and pencil entries to Blank and keeps Solved and Hinted cells.
    /// </summary>
    public void ResetMovements()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pen || gridCells[i, j].DrawMode == DrawCellMode.Pencil)
                {
                    gridCells[i, j].DrawMode = DrawCellMode.Blank;
                }
            }
        }
    }

    /// <summary>
    /// Blanks every cell, givens included, and hides its icon and hint.
    /// </summary>
    public void ClearBoard()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                gridCells[i, j].DrawMode = DrawCellMode.Blank;
                gridCells[i, j].icon.enabled = false;
                gridCells[i, j].icon.sprite = null;
                // Alpha 0 keeps the icon invisible even if it is enabled again.
                gridCells[i, j].icon.color = new UnityEngine.Color(1f, 1f, 1f, 0f);
                gridCells[i, j].hint.enabled = false;
            }
        }
    }

    /// <summary>
    /// Runs on the corrector event: only wrong pen entries are blanked, and correct ones stay.
    /// </summary>
    public void ClearAllIncorrectCells()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (gridCells[i, j].DrawMode == DrawCellMode.Pen && gridCells[i, j].ValuePenInput != gridCells[i, j].valueSol)
                {
                    gridCells[i, j].DrawMode = DrawCellMode.Blank;
                }
            }
        }
    }

    /// <summary>
    /// Marks the bottom board row Solved without changing its solution values.
    /// </summary>
    public void ShowBottomRocks()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            gridCells[sudoku.sizeGrid - 1, i].DrawMode = DrawCellMode.Solved;
        }
    }

    /// <summary>
    /// Region 4 is the middle one on a 3 by 3 layout, because region i sits at row i / 3 and column
    /// i % 3.
    /// </summary>
    public void SolveEveryRegionButCenter()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                if (gridCells[i, j].gridIndex != 4)
                {
                    gridCells[i, j].DrawMode = DrawCellMode.Solved;
                }
            }
        }
    }

    /// <summary>
    /// Puts a pen value of 1 into every middle-region cell and locks its piece.
    /// </summary>
    public void FillCenterRegion()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++) //Celulas
            {
                if (gridCells[i, j].gridIndex == 4)
                {
                    gridCells[i, j].ValuePenInput = 1;
                    gridCells[i, j].GetComponentInChildren<Piece>().LockedByRoulette = true;
                }
            }
        }
    }

    /// <summary>
    /// Tutorial setup on board row 4. Every cell except column 4 gets a value from Utils.mod(i - 7,
    /// sizeGrid), is drawn Solved and blocks both drops and marks. Column 4 is highlighted and
    /// takes a dropped piece but no mark.
    /// </summary>
    public void CreateFakeLineSolved()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Celulas
        {
            if (i != 4)
            {
                int numSolved = Utils.mod(i - 7, sudoku.sizeGrid);
                gridCells[4, i].valueSol = numSolved;
                gridCells[4, i].DrawMode = DrawCellMode.Solved;
                gridCells[4, i].blockDropPiece = true;
                gridCells[4, i].blockMark = true;
            }
            else
            {
                EnableHighlight(4, i);
                gridCells[4, i].blockDropPiece = false;
                gridCells[4, i].blockMark = true;
            }
        }
    }

    /// <summary>
    /// Tutorial setup for a crossing line. Row 4 is solved except column 6, which is highlighted,
    /// open for drops and given a pen value of 5. Column 6 is then solved except row 4, so the two
    /// lines meet at that open cell.
    /// </summary>
    public void CreateFakeCrossSolved()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Celulas
        {
            if (i != 6)
            {
                int numSolved = Utils.mod(i - 6, sudoku.sizeGrid);
                gridCells[4, i].valueSol = numSolved;
                gridCells[4, i].DrawMode = DrawCellMode.Solved;
                gridCells[4, i].blockDropPiece = true;
                gridCells[4, i].blockMark = true;
            }
            else
            {
                EnableHighlight(4, i);
                gridCells[4, i].blockDropPiece = false;
                gridCells[4, i].blockMark = true;
                gridCells[4, i].ValuePenInput = 5;
            }
        }

        for (int i = 0; i < sudoku.sizeGrid; i++) //Celulas
        {
            if (i != 4)
            {
                int numSolved = Utils.mod(i - 4, sudoku.sizeGrid);
                gridCells[i, 6].valueSol = numSolved;
                gridCells[i, 6].DrawMode = DrawCellMode.Solved;
            }
        }
    }

    /// <summary>
    /// Marks every cell Solved except (5, 4) and (5, 5). Those two are highlighted and take a
    /// dropped piece but no mark.
    /// </summary>
    public void CreateFakeRegionSolved()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++) //Rows
        {
            //regiao
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (j == 4 || j == 5)
                {
                    if (i == 5)
                    {
                        EnableHighlight(i, j);
                        gridCells[i, j].blockDropPiece = false;
                        gridCells[i, j].blockMark = true;
                        continue;
                    }
                }

                gridCells[i, j].DrawMode = DrawCellMode.Solved;

            }
        }
    }

    /// <summary>
    /// Blocks both marking and dropping on every cell.
    /// </summary>
    public void DisableEveryCell()
    {
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                gridCells[i, j].blockMark = true;
                gridCells[i, j].blockDropPiece = true;
            }
        }
    }

    /// <summary>
    /// Locks every cell except the middle cell (4, 4), which always takes drops and takes marks
    /// only when markEnabled is true.
    /// </summary>
    public void DisableEveryCellExceptCenter(bool markEnabled)
    {
        for (int i = 0; i < sudoku.sizeGrid; i++)
        {
            for (int j = 0; j < sudoku.sizeGrid; j++)
            {
                if (i == 4 && j == 4)
                {
                    gridCells[i, j].blockDropPiece = false;
                    if (markEnabled)
                    {
                        gridCells[i, j].blockMark = false;
                    }
                    else
                    {
                        gridCells[i, j].blockMark = true;
                    }
                    continue;
                }

                gridCells[i, j].blockMark = true;
                gridCells[i, j].blockDropPiece = true;
            }
        }
    }

    /// <summary>
    /// Sets the highlight state on, clears the hint state, and turns the cell's Animator on so it
    /// plays them.
    /// </summary>
    public void EnableHighlight(int x, int y)
    {
        Animator animator = gridCells[x, y].GetComponent<Animator>();
        animator.SetBool("ShowHint", false);
        animator.SetBool("HighLight", true);
        animator.enabled = true;
    }

    /// <summary>
    /// Undoes EnableHighlight, turns the Animator off, and sets the cell Image's fillCenter back to
    /// true.
    /// </summary>
    public void DisableHighlight(int x, int y)
    {
        Animator animator = gridCells[x, y].GetComponent<Animator>();

        animator.SetBool("ShowHint", true);
        animator.SetBool("HighLight", false);
        animator.enabled = false;
        gridCells[x, y].gameObject.GetComponent<Image>().fillCenter = true;
    }
}
