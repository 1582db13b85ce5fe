/*
 * Holds one cell's solution value (-1 until set), its solved flag and its candidate digits, which
 * start as 0 to 8.
 */
using System.Collections.Generic;
using UnityEngine;

public class CellSudoku
{
    public int valueSol;
    public bool solved;
    public List<int> candidates;


    public CellSudoku()
    {
        valueSol = -1;
        solved = false;
        candidates = new List<int>() { 0, 1, 2, 3, 4, 5, 6, 7, 8 };
    }
}
