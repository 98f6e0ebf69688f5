/*
 * Represents a gradient value as an optional angle plus stops and a repeating flag, and the flag
 * only selects which of two keywords names the function. Arguments and GetLabel both put the angle
 * first when present. Base substitutes NumberValue.Deg180 when no angle was given.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class CompositeSelector : Fy, IPrefix, ExpressionBase, INamed
{
    private readonly CompositeName2[] stops;

    private readonly INamed angle;

    private readonly bool repeating;

    public CompositeSelector(INamed angle, CompositeName2[] stops, bool repeating = false)
    {
        this.stops = stops;
        this.angle = angle;
        this.repeating = repeating;
    }

    public string Name
    {
        get
        {
            if (!repeating)
            {
                return Keywords2.I;
            }

            return Keywords2.x;
        }
    }

    public INamed[] Arguments
    {
        get
        {
            List<INamed> list = stops.Cast<INamed>().ToList();
            if (angle != null)
            {
                // The angle goes first, so three stops with an angle give four arguments.
                list.Insert(0, angle);
            }

            return list.ToArray();
        }
    }

    public string GetLabel()
    {
        NumberValue? angleValue = angle as NumberValue?;
        // num is 1 only when the angle is a NumberValue, reserving slot 0 and offsetting the
        // stops; any other non-null angle is left out of the label.
        int num = angleValue.HasValue ? 1 : 0;
        string[] array = new string[stops.Length + num];
        if (angleValue.HasValue)
        {
            NumberValue value = angleValue.Value;
            foreach (KeyValuePair<string, NumberValue> item in ExpressionTable.u)
            {
                // A table entry equal to the angle supplies the label; otherwise the angle labels
                // itself.
                if (item.Value == value)
                {
                    array[0] = item.Key;
                    break;
                }
            }

            array[0] = array[0] ?? angle.GetLabel();
        }

        for (int i = 0; i < stops.Length; i++)
        {
            array[num++] = stops[i].GetLabel();
        }

        return IntConverter.htg(Name, string.Join(ResourceStringDecoder.GetString(508184828), array));
    }

    public INamed Base()
    {
        return angle ?? ((INamed)NumberValue.Deg180);
    }

    public CompositeName2[] Stops
    {
        get
        {
            return stops;
        }
    }

    public bool IsRepeating
    {
        get
        {
            return repeating;
        }
    }
}
