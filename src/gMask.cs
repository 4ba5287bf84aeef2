/// <summary>
/// Direction from a board cell to one of its six neighbours, numbered the way the line sprite
/// turns in OnGridMove: 0 is row+1 (rotation 0), then clockwise in steps of 60 degrees, so a
/// direction plus 3 is the opposite one. The numbers match the zuDang wall sides.
/// </summary>
public enum gMask
{
	bottom = 0,
	bottom_right = 1,
	top_right = 2,
	top = 3,
	bottom_left = 4,
	top_left = 5,
}
