/*
 * Works out which board cell a world point falls on, and places the selection highlight for a
 * single tapped cell or for a drag along one row or one column. The highlight is a sprite, four
 * outline bars around it, a count label (areaCount) and a focus line. Every placement is measured
 * from the bottom-left corner of tileRenderer's bounds, in steps of delTileSize. The drag setters
 * read initialTouchIndexOnBoard (the anchor cell) and currentTouchIndexOnBoard, whose -100 and 100
 * values are the off-board markers that GetIndexOnBoard returns. In each setter the selectionArea
 * transform is set first, because the outline bars are then placed on the edges of its
 * SpriteRenderer bounds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Button = UnityEngine.UI.Button;
using Image = UnityEngine.UI.Image;

public partial class Ingame : UIManager
{
    /// <summary>
    /// Returns {column, row} by dividing the point's offset from the board's minimum corner by
    /// delTileSize and truncating. A point left of or below the board gives -100 on that axis, and
    /// one right of or above it gives 100, so callers can tell which side a drag left from.
    /// Example: bounds.min.x = 0, delTileSize = 0.5 and x = 1.2 give column (int)(2.4) = 2.
    /// </summary>
    private int[] GetIndexOnBoard(Vector3 worldPos)
    {
        // The -1 start values are overwritten by one of the three branches on each axis, because
        // those branches together cover every x and every y that compares normally.
        int[] index = new int[2]{-1, -1};
        // Both bound checks are inclusive, so a point exactly on the board edge counts as inside
        // and gets a real index rather than a sentinel.
        if(worldPos.x >= tileRenderer.bounds.min.x && worldPos.x <= tileRenderer.bounds.max.x)
        {
            float diffX = worldPos.x - tileRenderer.bounds.min.x;
            index[0] = (int)(diffX / delTileSize);
        }
        else if(worldPos.x < tileRenderer.bounds.min.x)
            index[0] = -100;
        else if(worldPos.x > tileRenderer.bounds.max.x)
            index[0] = 100;
        
        // The rows follow the same rule as the columns, counted upward from bounds.min.y.
        if(worldPos.y >= tileRenderer.bounds.min.y && worldPos.y <= tileRenderer.bounds.max.y)
        {
            float diffY = worldPos.y - tileRenderer.bounds.min.y;
            index[1] = (int)(diffY / delTileSize);
        }
        else if(worldPos.y < tileRenderer.bounds.min.y)
            index[1] = -100;
        else if(worldPos.y > tileRenderer.bounds.max.y)
            index[1] = 100;
        
        return index;
    }
    
    /// <summary>
    /// Shows the highlight around the single touched cell, and does nothing if either index is a
    /// sentinel. The check against 0 and 100 filters out both the -100 and the 100 markers.
    /// </summary>
    private void SetSelectionAreaTransformOnKeyDown()
    {
        // selectionArea scale 값 및 position 값을 ㅅ
        if(currentTouchIndexOnBoard[0] >= 0 && currentTouchIndexOnBoard[0] < 100
           && currentTouchIndexOnBoard[1] >= 0 && currentTouchIndexOnBoard[1] < 100)
        
        {
            selectionArea.gameObject.SetActive(true);
            // Every method here scales one tile's worth of sprite by delTileSize * 100. The same
            // factor, multiplied by the tile count, is used for wider or taller selections.
            selectionArea.localScale = new Vector3(delTileSize * 100, delTileSize * 100, 1);
            // The cell centre is the board minimum plus (index + 0.5) tiles. Example: min.x = 0,
            // delTileSize = 0.5 and column 3 give x = 1.75.
            selectionArea.position = new Vector3(tileRenderer.bounds.min.x + delTileSize * (currentTouchIndexOnBoard[0] + 0.5f), tileRenderer.bounds.min.y + delTileSize * (currentTouchIndexOnBoard[1] + 0.5f));

            // Each outline bar is one scale unit thick. Its length is the area's scaled size plus
            // 1, so neighbouring bars overlap at the corners.
            selectionAreaOutLineLeft.gameObject.SetActive(true);
            selectionAreaOutLineLeft.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            // This reads the sprite bounds that were just produced by the scale and position set
            // above. Moving the bar code before those lines would place the bars around the
            // previous selection.
            selectionAreaOutLineLeft.position = new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            selectionAreaOutLineTop.gameObject.SetActive(true);
            selectionAreaOutLineTop.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position = new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.gameObject.SetActive(true);
            selectionAreaOutLineRight.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position = new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.gameObject.SetActive(true);
            selectionAreaOutLineBottom.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position = new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            // Moves the focus line to the touched cell itself.
            SetFocusLineTransform(currentTouchIndexOnBoard);
        }
    }

    /// <summary>
    /// Highlights a run of cells in the anchor's row, from the anchor column to the current column.
    /// Only the column of currentTouchIndexOnBoard is used, so vertical movement during the drag
    /// does not change the row. All five highlight objects are switched on before the branch,
    /// because each of the three cases positions them all.
    /// </summary>
    private void SetSelectionAreaTransformOnHorizontalDrag()
    {
        selectionArea.gameObject.SetActive(true);
        selectionAreaOutLineLeft.gameObject.SetActive(true);
        selectionAreaOutLineTop.gameObject.SetActive(true);
        selectionAreaOutLineRight.gameObject.SetActive(true);
        selectionAreaOutLineBottom.gameObject.SetActive(true);
        
        // The drag left the board on the left, so the run is clamped to columns 0 through the
        // anchor column.
        if(currentTouchIndexOnBoard[0] == -100)
        {
            // 0 ~ initialTouchIndexOnBoard[0] 위치의 left drag
            selectionArea.localScale = new Vector3((initialTouchIndexOnBoard[0] + 1) * delTileSize * 100,
                delTileSize * 100, 1);
            // The centre of columns 0..n sits (n + 1) / 2 tiles from the left edge. Example:
            // anchor column 3 gives 4 tiles centred 2 tiles in.
            selectionArea.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] + 1) * 0.5f,
                tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 0.5f));

            selectionAreaOutLineLeft.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineLeft.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            // The top and bottom bars span the whole run, so their length uses the tile count
            // rather than a single tile.
            selectionAreaOutLineTop.localScale = new Vector3((initialTouchIndexOnBoard[0] + 1) * delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.localScale = new Vector3((initialTouchIndexOnBoard[0] + 1) * delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            // In this case the count label sits half a tile left of the board, at the centre of
            // the row above the anchor row.
            areaCount.gameObject.SetActive(true);
            areaCount.position = new Vector3(tileRenderer.bounds.min.x - delTileSize * 0.5f,
                tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 1.5f));
            // Shows the number of selected columns, which is anchor + 1.
            areaCount.GetChild(0).GetComponent<TextMesh>().text = (initialTouchIndexOnBoard[0] + 1).ToString();

            // The focus line moves to the clamped end of the run, column 0.
            SetFocusLineTransform(new int[2] { 0, initialTouchIndexOnBoard[1] });
        }
        else if(currentTouchIndexOnBoard[0] == 100)
        {
            // initialTouchIndexOnBoard[0] 위치 ~ tileTexture2D width에 해당하는 index value의 오른쪽 drag
            selectionArea.localScale = new Vector3((tileTexture2D.width - initialTouchIndexOnBoard[0]) * delTileSize * 100,
                delTileSize * 100, 1);
            // The drag left the board on the right, so the run spans the anchor column through
            // tileTexture2D.width - 1. That is width - anchor tiles, centred at (width + anchor) /
            // 2. Example: width 10 and anchor 6 give 4 tiles centred at 8.
            selectionArea.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (tileTexture2D.width + initialTouchIndexOnBoard[0]) * 0.5f,
                tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 0.5f));
            
            selectionAreaOutLineLeft.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineLeft.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            selectionAreaOutLineTop.localScale = new Vector3((tileTexture2D.width - initialTouchIndexOnBoard[0]) * delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.localScale = new Vector3((tileTexture2D.width - initialTouchIndexOnBoard[0]) * delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            areaCount.gameObject.SetActive(true);
            // The label sits at the centre of column width - 2, one row above the anchor row.
            areaCount.position = new Vector3(tileRenderer.bounds.min.x + delTileSize * (tileTexture2D.width - 1.5f),
                tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 1.5f));
            // Abs(anchor - width) equals width - anchor here, the same count that was used for the
            // scale.
            areaCount.GetChild(0).GetComponent<TextMesh>().text =
                Mathf.Abs(initialTouchIndexOnBoard[0] - tileTexture2D.width).ToString();

            // The focus line goes to the last column, tileTexture2D.width - 1.
            SetFocusLineTransform(new int[2] { tileTexture2D.width - 1, initialTouchIndexOnBoard[1] });
        }
        else
        {
            // When the drag is on the board, the run holds |current - anchor| + 1 columns
            // whichever way it was dragged. Example: anchor 2 and current 5 give 4.
            selectionArea.localScale = new Vector3(
                (Mathf.Abs(currentTouchIndexOnBoard[0] - initialTouchIndexOnBoard[0]) + 1) * delTileSize * 100,
                delTileSize * 100, 1);
            // The centre is (anchor + current + 1) / 2 tiles from the left edge. This is symmetric
            // in the two columns, so a left drag and a right drag over the same cells give the
            // same centre. Example: anchor 2 and current 5 give 4.0.
            selectionArea.position = new Vector3(
                tileRenderer.bounds.min.x +
                delTileSize * (initialTouchIndexOnBoard[0] + currentTouchIndexOnBoard[0] + 1) * 0.5f,
                tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 0.5f));
            
            selectionAreaOutLineLeft.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineLeft.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            selectionAreaOutLineTop.localScale = new Vector3((Mathf.Abs(currentTouchIndexOnBoard[0] - initialTouchIndexOnBoard[0]) + 1) * delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.localScale = new Vector3(1, delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.localScale = new Vector3((Mathf.Abs(currentTouchIndexOnBoard[0] - initialTouchIndexOnBoard[0]) + 1) * delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            areaCount.gameObject.SetActive(true);
            // The label follows the dragged end. It is placed at the centre of column current - 1,
            // one row above the anchor row.
            areaCount.position =
                new Vector3(tileRenderer.bounds.min.x + delTileSize * (currentTouchIndexOnBoard[0] - 0.5f),
                    tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 1.5f));
            // Shows the same column count that sized the area.
            areaCount.GetChild(0).GetComponent<TextMesh>().text =
                (Mathf.Abs(initialTouchIndexOnBoard[0] - currentTouchIndexOnBoard[0]) + 1).ToString();

            // The focus line tracks the current column on the anchor row.
            SetFocusLineTransform(new int[2] { currentTouchIndexOnBoard[0], initialTouchIndexOnBoard[1] });
        }
    }

    /// <summary>
    /// Mirrors the horizontal drag on the anchor's column, with tileTexture2D.height as the row
    /// count. Only the row of currentTouchIndexOnBoard is read.
    /// </summary>
    private void SetSelectionAreaTransformOnVerticalDrag()
    {
        selectionArea.gameObject.SetActive(true);
        selectionAreaOutLineLeft.gameObject.SetActive(true);
        selectionAreaOutLineTop.gameObject.SetActive(true);
        selectionAreaOutLineRight.gameObject.SetActive(true);
        selectionAreaOutLineBottom.gameObject.SetActive(true);
        
        // The drag left the board below it, so the run is clamped to rows 0 through the anchor
        // row.
        if(currentTouchIndexOnBoard[1] == -100)
        {
            selectionArea.localScale = new Vector3(delTileSize * 100,
                (initialTouchIndexOnBoard[1] + 1) * delTileSize * 100, 1);
            // The vertical centre of rows 0..n is (n + 1) / 2 tiles above the bottom edge, while x
            // stays at the anchor column's centre.
            selectionArea.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] + 0.5f),
                tileRenderer.bounds.min.y + delTileSize * (initialTouchIndexOnBoard[1] + 1) * 0.5f);

            // In vertical runs the left and right bars carry the run length, and the top and
            // bottom bars stay one tile wide.
            selectionAreaOutLineLeft.localScale = new Vector3(1, (initialTouchIndexOnBoard[1] + 1) * delTileSize * 100 + 1, 1);
            selectionAreaOutLineLeft.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            selectionAreaOutLineTop.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.localScale = new Vector3(1, (initialTouchIndexOnBoard[1] + 1) * delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            areaCount.gameObject.SetActive(true);
            // The label goes to the centre of the column left of the anchor, at the height of row
            // 1.
            areaCount.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] - 0.5f), 
                tileRenderer.bounds.min.y + delTileSize * 1.5f);
            areaCount.GetChild(0).GetComponent<TextMesh>().text =
                (initialTouchIndexOnBoard[1] + 1).ToString();

            // The focus line moves to row 0 of the anchor column.
            SetFocusLineTransform(new int[2] { initialTouchIndexOnBoard[0], 0 });
        }
        else if(currentTouchIndexOnBoard[1] == 100)
        {
            selectionArea.localScale = new Vector3(delTileSize * 100,
                (tileTexture2D.height - initialTouchIndexOnBoard[1]) * delTileSize * 100, 1);
            // The drag left the board above it, so the run spans the anchor row through height -
            // 1. That is height - anchor tiles, centred at (height + anchor) / 2. Example: height
            // 8 and anchor 5 give 3 tiles centred at 6.5.
            selectionArea.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] + 0.5f),
                tileRenderer.bounds.min.y + delTileSize * (tileTexture2D.height + initialTouchIndexOnBoard[1]) * 0.5f);
            
            selectionAreaOutLineLeft.localScale = new Vector3(1, (tileTexture2D.height - initialTouchIndexOnBoard[1]) * delTileSize * 100 + 1, 1);
            selectionAreaOutLineLeft.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            selectionAreaOutLineTop.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.localScale = new Vector3(1, (tileTexture2D.height - initialTouchIndexOnBoard[1]) * delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            areaCount.gameObject.SetActive(true);
            // The label y is height + 0.5 tiles, the centre of the row just above the board's top
            // row.
            areaCount.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] - 0.5f),
                tileRenderer.bounds.min.y + delTileSize * (tileTexture2D.height + 0.5f));
            areaCount.GetChild(0).GetComponent<TextMesh>().text =
                Mathf.Abs(initialTouchIndexOnBoard[1] - tileTexture2D.height).ToString();

            // The focus line goes to the top row, height - 1.
            SetFocusLineTransform(new int[2] { initialTouchIndexOnBoard[0], tileTexture2D.height - 1 });
        }
        else
        {
            // The run holds |anchor - current| + 1 rows in either drag direction.
            selectionArea.localScale = new Vector3(
                delTileSize * 100,
                (Mathf.Abs(initialTouchIndexOnBoard[1] - currentTouchIndexOnBoard[1]) + 1) * delTileSize * 100, 1);
            // The centre is (anchor + current + 1) / 2 tiles above the bottom edge. Example:
            // anchor 1 and current 4 give 3.0, the middle of rows 1..4.
            selectionArea.position = new Vector3(
                tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] + 0.5f),
                tileRenderer.bounds.min.y +
                delTileSize * (initialTouchIndexOnBoard[1] + currentTouchIndexOnBoard[1] + 1) * 0.5f);
            
            selectionAreaOutLineLeft.localScale = new Vector3(1, (Mathf.Abs(initialTouchIndexOnBoard[1] - currentTouchIndexOnBoard[1]) + 1) * delTileSize * 100 + 1, 1);
            selectionAreaOutLineLeft.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.min.x, selectionArea.position.y);
            selectionAreaOutLineTop.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineTop.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.max.y);
            selectionAreaOutLineRight.localScale = new Vector3(1, (Mathf.Abs(initialTouchIndexOnBoard[1] - currentTouchIndexOnBoard[1]) + 1) * delTileSize * 100 + 1, 1);
            selectionAreaOutLineRight.position =
                new Vector3(selectionArea.GetComponent<SpriteRenderer>().bounds.max.x, selectionArea.position.y);
            selectionAreaOutLineBottom.localScale = new Vector3(delTileSize * 100 + 1, 1, 1);
            selectionAreaOutLineBottom.position =
                new Vector3(selectionArea.position.x, selectionArea.GetComponent<SpriteRenderer>().bounds.min.y);

            areaCount.gameObject.SetActive(true);
            // The label stays in the column left of the anchor and follows the dragged end, at the
            // centre of row current + 1.
            areaCount.position =
                new Vector3(tileRenderer.bounds.min.x + delTileSize * (initialTouchIndexOnBoard[0] - 0.5f),
                    tileRenderer.bounds.min.y + delTileSize * (currentTouchIndexOnBoard[1] + 1.5f));
            areaCount.GetChild(0).GetComponent<TextMesh>().text =
                (Mathf.Abs(initialTouchIndexOnBoard[1] - currentTouchIndexOnBoard[1]) + 1).ToString();

            // The focus line tracks the current row in the anchor column.
            SetFocusLineTransform(new int[2] { initialTouchIndexOnBoard[0], currentTouchIndexOnBoard[1] });
        }
    }
}
