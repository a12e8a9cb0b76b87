/// <summary>
/// None comes first, so a Direction that is never set reads None.
/// </summary>
public enum Direction
{
	None,
	Left,
	Right,
	Up,
	Down
}
