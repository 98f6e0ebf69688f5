/*
 * Mutable integer X and Y fields. The parameterless constructor leaves both at 0, and the copy
 * constructor reads both fields from another Rect. ToString puts X and Y between decoded strings,
 * the same opening and closing strings that DecoratedNode writes.
 */
using System.Text;

/// <summary>
/// <para>Represents a location.</para>
/// </summary>
internal sealed class Rect
{
    #region Constructors (3)
    /// <summary>
    /// Initializes a new instance of the Rect class.
    /// </summary>
    public Rect()
    {
    }

    /// <summary>
    /// Initializes a new instance of the Rect class.
    /// </summary>
    public Rect(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }

    /// <summary>
    /// Initializes a new instance of the Rect class.
    /// </summary>
    public Rect(Rect other)
    {
        // Passing a null other throws NullReferenceException.
        this.X = other.X;
        this.Y = other.Y;
    }
    #endregion
    #region Methods (1)

    public override string ToString()
    {
        return ResourceStringDecoder.GetString(508184773) + this.X.ToString() + ResourceStringDecoder.GetString(508195159) + this.Y.ToString() + ResourceStringDecoder.GetString(508184781);
    }

    #endregion Methods

    #region Fields (2)

    public int X;
    public int Y;

    #endregion Fields
}
