/*
 * Integer cell coordinates with the arithmetic the board needs: adding a step, subtracting cells
 * and scaling by an int. Its unit steps point up and down by the rows-down rule.
 */
using UnityEngine;

// A board cell; rows grow downwards, so up is towards row 0.
public struct Vector2i
{
	public int x;
	public int y;

	public Vector2i (int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public static Vector2i zero { get { return new Vector2i (0, 0); } }
	public static Vector2i left { get { return new Vector2i (-1, 0); } }
	public static Vector2i right { get { return new Vector2i (1, 0); } }
	public static Vector2i up { get { return new Vector2i (0, -1); } }
	public static Vector2i down { get { return new Vector2i (0, 1); } }

	public float magnitude
	{
		// The int squares are summed, then the root is taken in float: (3, 4) gives 5.
		get { return Mathf.Sqrt (x * x + y * y); }
	}

	public static Vector2i operator + (Vector2i a, Vector2i b)
	{
		return new Vector2i (a.x + b.x, a.y + b.y);
	}

	public static Vector2i operator - (Vector2i a, Vector2i b)
	{
		return new Vector2i (a.x - b.x, a.y - b.y);
	}

	public static Vector2i operator * (Vector2i a, int d)
	{
		return new Vector2i (a.x * d, a.y * d);
	}
}
