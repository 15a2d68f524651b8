using System.Collections.Generic;

/// <summary>
/// Saved progress of one image. A one-board image is cleared through bClear alone and keeps
/// completeDivision empty; an image of several boards keeps one flag per board, row-major.
/// </summary>
public class MapData
{
    public bool bClear;
    public List<bool> completeDivision = new List<bool>();
}
