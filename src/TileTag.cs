/// <summary>
/// Tile states of Ingame.tileChecker. Ingame writes them as (int)TileTag.none, fill and x, and a
/// wrong fill in life mode as a bare 3, which has no name here; it saves them one digit per tile.
/// </summary>
public enum TileTag
{
    none = 0,
    fill = 1,
    x = 2
}
