/*
 * Represents a rotation about the axis (x, y, z) by an angle expression. CodePostfix classifies
 * the axis, GetLabel builds text from that class and the components, and ToMatrix turns axis and
 * angle into a rotation matrix.
 */
using System;
using System.Linq;
using System.Text;

sealed class ContentNumber
    : IShape
    , ExpressionBase
    , INamed
{
    private readonly double x;
    private readonly double y;
    private readonly double z;
    private readonly INamed angle;

    public ContentNumber(double x, double y, double z, INamed angle)
    {
        this.x = x;
        this.y = y;
        this.z = z;
        this.angle = angle;
    }

    public string CodePostfix
    {
        get
        {
            // An axis whose three components are all NaN counts as undefined; exact unit vectors
            // get their own codes and anything else is arbitrary.
            if ((double.IsNaN(x) && double.IsNaN(y)) && double.IsNaN(z))
                return Keywords2.Undefined;
            if ((x == 1 && y == 0) && z == 0)
                return Keywords2.UnitX;
            if ((x == 0 && y == 1) && z == 0)
                return Keywords2.UnitY;
            if ((x == 0 && y == 0) && z == 1)
                return Keywords2.UnitZ;

            return Keywords2.Arbitrary;
        }
    }

    public INamed[] Components
    {
        get
        {
            return new INamed[]
                {
                    new ColorValue2(x, ColorValue2.ColorSpace.Default),
                    new ColorValue2(y, ColorValue2.ColorSpace.Default),
                    new ColorValue2(z, ColorValue2.ColorSpace.Default),
                    angle
                };
        }
    }

    public string GetLabel
    {
        get
        {
            var data = this.angle.GetLabel;
            var dataCode = CodePostfix;
            // Only an arbitrary axis spells out all four components, joined by a resource
            // separator; otherwise the angle label alone is formatted with the code.
            if (dataCode == Keywords2.Arbitrary)
                data = CollectionHelper.Join<INamed>(Components, ResourceStringDecoder.GetString(508184828));

            return IntConverter.Format(dataCode, data);
        }
    }

    public double AxisX()
    {
        return x;
    }

    public double AxisY()
    {
        return y;
    }

    public double AxisZ()
    {
        return z;
    }

    public INamed Angle()
    {
        return angle;
    }

    public Matrix4 ToMatrix(IMeasureSource source)
    {
        // The axis is normalised first; a zero axis makes this infinite and the normalised
        // components NaN.
        var inverseLength = 1.0 / Math.Sqrt((x * x + y * y) + z * z);
        // An angle that is not a NumberValue counts as zero, which yields the identity rotation.
        var angleValue = (angle as NumberValue?) ?? NumberValue.Zero;
        var sin = Math.Sin(angleValue.ToRadians());
        var cos = Math.Cos(angleValue.ToRadians());
        var nx = x * inverseLength;
        var ny = y * inverseLength;
        var nz = z * inverseLength;
        var oneMinusCos = 1.0 - cos;
        // Rodrigues rotation terms followed by six zeros. Axis (0, 0, 2) with an angle whose
        // ToRadians is π/2 normalises to (0, 0, 1), with cos 0 and sin 1, so the first nine values
        // are 0, -1, 0, 1, 0, 0, 0, 0, 1.
        return new Matrix4(((nx * nx) * oneMinusCos) + cos, ((ny * nx) * oneMinusCos) - (nz * sin), ((nz * nx) * oneMinusCos) + (ny * sin), (nx * ny) * oneMinusCos + (nz * sin), ((ny * ny) * oneMinusCos) + cos, ((nz * ny) * oneMinusCos) - (nx * sin), (nx * nz) * oneMinusCos - (ny * sin), ((ny * nz) * oneMinusCos) + (nx * sin), ((nz * nz) * oneMinusCos) + cos, 0, 0, 0, 0, 0, 0);
    }
}
