/// <summary>
/// Tile states of Ingame.tileChecker. The rest of Ingame writes the same states as bare numbers,
/// with 3 for a wrong fill in life mode, and saves them one digit per tile.
/// </summary>
public enum TileTag
{
    none = 0,
    fill = 1,
    x = 2
}
