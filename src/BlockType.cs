/// <summary>
/// A board cell is background; a piece's hexes are block.
/// </summary>
public enum BlockType
{
    background,
    block
}
