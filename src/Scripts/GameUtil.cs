/*
 * Converts between board directions and one-cell steps, and checks a cell against a rectangle.
 * Steps follow Vector2i's rule that rows grow downwards.
 */
using UnityEngine;

public class GameUtil
{
	// Both ends included
	public static bool CheckRange (Vector2i pos, int minX, int minY, int maxX, int maxY)
	{
		return pos.x >= minX && pos.x <= maxX && pos.y >= minY && pos.y <= maxY;
	}

	public static Vector2i DirectionToDelta (Direction dir)
	{
		switch (dir)
		{
		case Direction.Left:
			return Vector2i.left;
		case Direction.Right:
			return Vector2i.right;
		case Direction.Up:
			return Vector2i.up;
		case Direction.Down:
			return Vector2i.down;
		default:
			return Vector2i.zero;
		}
	}

	// The longer axis of the drag gives the direction
	public static Direction DeltaToDirection (Vector2i delta)
	{
		if (delta.x == 0 && delta.y == 0)
			return Direction.None;

		// A tie goes to x: (2, -2) gives Right, while (1, -3) gives Up, since negative y is up.
		if (Mathf.Abs (delta.x) >= Mathf.Abs (delta.y))
			return delta.x < 0 ? Direction.Left : Direction.Right;
		else
			return delta.y < 0 ? Direction.Up : Direction.Down;
	}
}
