/*
 * Holds one cell's solved value, pen value, pencil marks and draw mode as plain fields. The
 * default constructor starts with zeros, an empty list and an empty mode, while the other
 * constructor stores the given list reference as it is.
 */
using System.Collections.Generic;

public class CellData
{
    public int valueSol;
    public int valuePen;
    public List<int> valuePencilData;
    public string drawMode;

    public CellData()
    {
        valueSol = 0;
        valuePen = 0;
        valuePencilData = new List<int>();
        drawMode = string.Empty;
    }

    public CellData(int valueSolIn, int valuePenIn, List<int> valuePencilDataIn, string drawCellModeIn)
    {
        valueSol = valueSolIn;
        valuePen = valuePenIn;
        valuePencilData = valuePencilDataIn;
        drawMode = drawCellModeIn;
    }
}
