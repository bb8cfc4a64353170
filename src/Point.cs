using System;
using UnityEngine;

/// <summary>
/// Serializable so Unity can store it in serialized fields. It converts implicitly to the Point
/// value type.
/// </summary>
[Serializable]
public class UnityPoint
{
	public int x;
	public int y;
	
	public static implicit operator Point(UnityPoint source)
	{
		// A null source throws NullReferenceException here.
		return new Point(source.x, source.y);
	}
}

/// <summary>
/// Value type representing a point in a 2D space.
/// </summary>
public struct Point
{
	public int x;
	public int y;

    #region Constructors

    /// <summary>
    /// Constructor that sets the x- and y-coordinates of this point.
    /// </summary>
    /// <param name="x">The x-coordinate of this point.</param>
    /// <param name="y">The y-coordinate of this point.</param>
    public Point(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    /// <summary>
    /// Clone constructor.
    /// </summary>
    /// <param name="point">The point to clone.</param>
    public Point(Point point)
    {
        this.x = point.x;
        this.y = point.y;
    }

    /// <summary>
    /// Constructor that truncates a 2D position to a point.
    /// </summary>
    /// <param name="position">Position in 2D space.</param>
    public Point(UnityEngine.Vector2 position)
    {
        // The int cast truncates toward zero, not down. For example, (-0.5, 1.7) becomes (0, 1),
        // so small negative coordinates land on zero.
        this.x = (int)position.x;
        this.y = (int)position.y;
    }

    /// <summary>
    /// Constructor that truncates the x- and y-values of a 3D position to a point.
    /// </summary>
    /// <param name="position">Position in 3D space.</param>
    public Point(UnityEngine.Vector3 position)
    {
        // The z component is dropped. It uses the same truncation toward zero as the Vector2
        // constructor.
        this.x = (int)position.x;
        this.y = (int)position.y;
    }

    #endregion


    #region Properties

    /// <summary>
    /// Property for the zero point.
    /// </summary>
    public static Point zero
    {
        get
        {
            // Returns a new value on each call. Point is a struct, so no caller can alter a shared
            // zero.
            return new Point(0, 0);
        }
    }

    #endregion

    #region Methods

    /// <see cref="System.Object.Equals(object)"/>
    public override bool Equals(object obj)
    {
        // Null or any non-Point argument returns false, including a UnityPoint, because the
        // implicit conversion does not apply to an 'is' test.
        if (!(obj is Point))
        {
            return false;
        }
        Point other = (Point)obj;
        return this == other;
    }

    /// <see cref="System.Object.GetHashCode()"/>
    public override int GetHashCode()
    {
        // Only x is hashed. This stays consistent with ==, because equal points always share x.
        // Points that differ only in y get the same hash.
        return this.x.GetHashCode();
    }

    /// <summary>
    /// Creates a string representing this point.
    /// </summary>
    /// <returns>A string containing this pointsx- and y-values.</returns>
    public override string ToString()
    {
        return "(" + this.x + ", " + this.y + ")";
    }

    /// <summary>
    /// Gets the offset value of a specific snap direction.
    /// </summary>
    /// <param name="direction">The snap direction to create an offset from.</param>
    /// <returns>A point that can be added to an existing point to get a new point next to it in the direction specified.</returns>
    public static Point GetOffset(SnapDirection direction)
    {
        // Positive x is Right and positive y is Top. The diagonals combine both, so TopLeft is
        // (-1, 1).
        switch (direction)
        {
            case SnapDirection.Right:
                return new Point(1, 0);
            case SnapDirection.TopRight:
                return new Point(1, 1);
            case SnapDirection.Top:
                return new Point(0, 1);
            case SnapDirection.TopLeft:
                return new Point(-1, 1);
            case SnapDirection.Left:
                return new Point(-1, 0);
            case SnapDirection.BottomLeft:
                return new Point(-1, -1);
            case SnapDirection.Bottom:
                return new Point(0, -1);
            case SnapDirection.BottomRight:
                return new Point(1, -1);
            default:
                // Any value outside the eight named directions throws, such as an int cast to
                // SnapDirection.
                throw new ArgumentException("Invalid enum value");
        }
    }

    #endregion

    #region Operators

    /// <summary>
    /// Equality operator testing if the x- and y-values are equal.
    /// </summary>
    /// <param name="lhs">Point to the left of the '==' operator.</param>
    /// <param name="rhs">Point to the right of the '==' operator.</param>
    /// <returns>True if the x- and y-values are equal; otherwise false.</returns>
    public static bool operator == (Point lhs, Point rhs)
    {
        // Compares exact components. Equals(object) delegates here.
        return lhs.x == rhs.x && lhs.y == rhs.y;
    }

    /// <summary>
    /// Inequality operator testing if the x- or y-values are not equal.
    /// </summary>
    /// <param name="lhs">Point to the left of the '!=' operator.</param>
    /// <param name="rhs">Point to the right of the '!=' operator.</param>
    /// <returns>True if the x- or y-values are not equal; otherwise false.</returns>
    public static bool operator != (Point lhs, Point rhs)
    {
        return !(lhs == rhs);
    }

    /// <summary>
    /// Adds one point to another.
    /// </summary>
    /// <param name="lhs">Point to the left of the '+' operator.</param>
    /// <param name="rhs">Point to the right of the '+' operator.</param>
    /// <returns>Point that is (lhs.x + rhs.x, lhs.y + rhs.y).</returns>
    public static Point operator + (Point lhs, Point rhs)
    {
        return new Point(lhs.x + rhs.x, lhs.y + rhs.y);
    }

    /// <summary>
    /// Subtracks one point from another.
    /// </summary>
    /// <param name="lhs">Point to the left of the '-' operator.</param>
    /// <param name="rhs">Point to the right of the '-' operator.</param>
    /// <returns>Point that is (lhs.x - rhs.x, lhs.y - rhs.y).</returns>
    public static Point operator -(Point lhs, Point rhs)
    {
        return new Point(lhs.x - rhs.x, lhs.y - rhs.y);
    }

    /// <summary>
    /// Multiplies a point with a number.
    /// </summary>
    /// <param name="lhs">Point to the left of the '*' operator.</param>
    /// <param name="scalar">Number to the right of the '*' operator.</param>
    /// <returns>Point that is (lhs.x * scalar, lhs.y * scalar).</returns>
    public static Point operator *(Point lhs, int scalar)
    {
        return new Point(lhs.x * scalar, lhs.y * scalar);
    }

    /// <summary>
    /// Multiplies a number with a point.
    /// </summary>
    /// <param name="scalar">Number to the left of the '*' operator.</param>
    /// <param name="rhs">Point to the right of the '*' operator.</param>
    /// <returns>Point that is (rhs.x * scalar, rhs.y * scalar).</returns>
    public static Point operator *(int scalar, Point rhs)
    {
        return new Point(rhs.x * scalar, rhs.y * scalar);
    }

    /// <summary>
    /// Divides a point with a number.
    /// </summary>
    /// <param name="lhs">Point to the left of the '/' operator.</param>
    /// <param name="scalar">Number to the right of the '/' operator.</param>
    /// <returns>Point that is (lhs.x / scalar, lhs.y / scalar).</returns>
    public static Point operator /(Point lhs, int scalar)
    {
        // Integer division truncates toward zero: (-3, 5) / 2 gives (-1, 2). A scalar of zero
        // throws DivideByZeroException.
        return new Point(lhs.x / scalar, lhs.y / scalar);
    }

    #endregion
}
