/// <summary>
/// Edge layer of a board cell: nothing, or the border piece.
/// </summary>
public enum OEdgeType
{
	None = 0,
	OEdge,
}
