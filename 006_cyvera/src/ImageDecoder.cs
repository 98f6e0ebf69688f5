/*
 * A plane filter that rebuilds final component values from decoded image planes. For each
 * component it gets the plane from the inner mapper, scales it by the mapper's shift, adds the
 * level shift and clamps to 0..maxValue. It then runs a colour transform and copies the requested
 * component into the caller's buffer. Only one or three components are supported; the constructor
 * picks the matching transform and checks the colour-space kind. Render and codec errors during
 * reconstruction are logged and produce null.
 */
using System;
using System.Text;

internal sealed class ImageDecoder : PlaneFilterBase
{
    /// <summary>
    /// Set once in the static constructor and used by ToString to separate description lines.
    /// </summary>
    protected internal static readonly string NewLine;

    internal ColorSpaceInfo activeOptions;

    internal ByteReader transform;

    /// <summary>
    /// One reusable result plane per component, integer and float. InitializePlanes fills them, and
    /// the colour transform writes its output into them.
    /// </summary>
    ImageRegion[] intResults;

    FloatPlane[] floatResults;

    object converter;

    ColorSpaceInfo colorSpace;
    
    protected internal ImageDecoder(IPointMapper inner, ConvertOptions options) : base(inner, options)
    {
        // Order matters: planes are created first, then CreateTransform sets transform and
        // activeOptions. Only after that is the converter built. With one component it gets just
        // the first max value and level shift; otherwise it gets all of them.
        InitializePlanes();
        colorSpace = CreateTransform(options);
        if (componentCount == 1)
        {
            converter = new SingleComponentTransform(colorSpace, maxValues[0], levelShifts[0]);
        }
        else
        {
            converter = new MultiComponentTransform(colorSpace, maxValues, levelShifts);
        }
    }

    static ImageDecoder()
    {
        NewLine = Environment.NewLine;
    }

    public static IPointMapper Create(IPointMapper inner, ConvertOptions options)
    {
        return new ImageDecoder(inner, options);
    }

    void InitializePlanes()
    {
        intResults = new ImageRegion[componentCount];
        floatResults = new FloatPlane[componentCount];
        for (int plane = 0; plane < componentCount; plane++)
        {
            intResults[plane] = new ImageRegion();
            floatResults[plane] = new FloatPlane();
        }
    }

    /// <summary>
    /// One component needs colour-space kind 0 and three need kind 1. A mismatch, or any other
    /// component count, throws ArgumentException, so the decoder cannot be built for two or four
    /// components.
    /// </summary>
    ColorSpaceInfo CreateTransform(ConvertOptions options)
    {
        switch (componentCount)
        {
            case 1:
            {
                transform = AvHandle.Create(options);
                activeOptions = transform.GetColorSpace();
                if (activeOptions.GetKind() != 0)
                {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508291083));
                }
                break;
            }
            case 3:
            {
                transform = ElementWrapper.Create(options);
                activeOptions = transform.GetColorSpace();
                if (activeOptions.GetKind() != 1)
                {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508291083));
                }
                break;
            }
            default:
            {
                throw new ArgumentException(ResourceStringDecoder.GetString(508291313) + componentCount + ResourceStringDecoder.GetString(508291286));
            }
        }
        return activeOptions;
    }

    public override ImageBuffer Reconstruct(ImageBuffer buffer, int component)
    {
        try
        {
            // Other component counts are logged and handed to the inner mapper's UnmapPoint
            // unchanged.
            if (componentCount != 1 && componentCount != 3)
            {
                string message = ResourceStringDecoder.GetString(508291239) + componentCount + ResourceStringDecoder.GetString(508289538);
                Logger.GetDefault().Write(2, message);
                return inner.UnmapPoint(buffer, component);
            }
            // Data type 3 means integer planes and 4 means float planes; any other type throws.
            // Every plane is prepared, not only the requested one, because the three-component
            // transform reads all of them.
            int dataType = buffer.GetDataType();
            int end = -1;
            for (int plane = 0; plane < componentCount; plane++)
            {
                // The inner mapper's index for the plane is used as a right-shift amount. For
                // example, stored 1000 with shift 2, level shift 128 and max 255 gives
                // 250+128=378, clamped to 255. Stored −600 gives −150+128=−22, clamped to 0.
                int shift = inner.MapIndex(plane);
                int levelShift = levelShifts[plane];
                int maxValue = maxValues[plane];
                int target = -1;
                int position = -1;
                switch (dataType)
                {
                    case 3:
                    {
                        PlaneFilterBase.CopyGeometry((ImageBuffer) intOutputs[plane], buffer);
                        PlaneFilterBase.CopyGeometry((ImageBuffer) intResults[plane], buffer);
                        PlaneFilterBase.CopyGeometry((ImageBuffer) intInputs[plane], buffer);
                        PlaneFilterBase.Prepare(buffer);
                        intBuffers[plane] = (int[]) ((ImageBuffer) intOutputs[plane]).GetData();
                        intInputs[plane] = (ImageRegion) inner.MapPoint((ImageBuffer) intInputs[plane], plane);
                        intData[plane] = intInputs[plane].GetData();
                        // Runs buffer.Offset rows. Each row begins at Stride plus row times Length
                        // in both the source and target arrays, and copies Columns values, so
                        // Stride acts as the first-sample offset and Length as the row pitch.
                        for (int row = 0; row < buffer.Offset; row++)
                        {
                            int start = intInputs[plane].Stride + row * intInputs[plane].Length;
                            end = start + intInputs[plane].Columns;
                            target = buffer.Stride + row * buffer.Length;
                            position = start;
                            while (position < end)
                            {
                                int value = (intData[plane][position] >> shift) + levelShift;
                                intBuffers[plane][target] = value < 0 ? 0 : value > maxValue ? maxValue : value;
                                position++;
                                target++;
                            }
                        }
                        break;
                    }
                    case 4:
                    {
                        PlaneFilterBase.CopyGeometry((ImageBuffer) floatOutputs[plane], buffer);
                        PlaneFilterBase.CopyGeometry((ImageBuffer) floatResults[plane], buffer);
                        PlaneFilterBase.CopyGeometry((ImageBuffer) floatInputs[plane], buffer);
                        PlaneFilterBase.Prepare(buffer);
                        floatBuffers[plane] = (float[]) ((ImageBuffer) floatOutputs[plane]).GetData();
                        floatInputs[plane] = (FloatPlane) inner.MapPoint((ImageBuffer) floatInputs[plane], plane);
                        floatData[plane] = floatInputs[plane].GetData();
                        for (int row = 0; row < buffer.Offset; row++)
                        {
                            int start = floatInputs[plane].Stride + row * floatInputs[plane].Length;
                            end = start + floatInputs[plane].Columns;
                            target = buffer.Stride + row * buffer.Length;
                            position = start;
                            while (position < end)
                            {
                                // Float data is divided by 2 to the power of the shift rather than
                                // shifted, which keeps fractions: 1000 with shift 2 and level
                                // shift 128 gives 378 before clamping.
                                float value = floatData[plane][position] / (1 << shift) + levelShift;
                                floatBuffers[plane][target] = value < 0f ? 0f : value > maxValue ? maxValue : value;
                                position++;
                                target++;
                            }
                        }
                        break;
                    }
                    case 0:
                    default:
                    {
                        throw new ArgumentException(ResourceStringDecoder.GetString(508291224));
                    }
                }
            }
            switch (dataType)
            {
                case 3:
                {
                    // The single-component transform converts only the requested plane. The
                    // multi-component one converts all planes together, but only the requested
                    // component's result and the input's IsEnabled flag are copied into the
                    // buffer.
                    if (componentCount == 1)
                    {
                        ((SingleComponentTransform) converter).Apply(intOutputs[component], intResults[component]);
                    }
                    else
                    {
                        ((MultiComponentTransform) converter).Apply(intOutputs, intResults);
                    }
                    buffer.IsEnabled = intInputs[component].IsEnabled;
                    buffer.ApplyValue(((ImageBuffer) intResults[component]).GetData());
                    break;
                }
                case 4:
                {
                    if (componentCount == 1)
                    {
                        ((SingleComponentTransform) converter).Apply(floatOutputs[component], floatResults[component]);
                    }
                    else
                    {
                        ((MultiComponentTransform) converter).Apply(floatOutputs, floatResults);
                    }
                    buffer.IsEnabled = floatInputs[component].IsEnabled;
                    buffer.ApplyValue(((ImageBuffer) floatResults[component]).GetData());
                    break;
                }
                case 0:
                default:
                {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508292596));
                }
            }
            // After the results are written, Stride is reset to 0 and Length set to Columns, so
            // readers index the stored data from its start, one row per Columns values.
            buffer.Stride = 0;
            buffer.Length = buffer.Columns;
            return buffer;
        }
        catch (RenderException renderError)
        {
            Logger.GetDefault().Write(3, ResourceStringDecoder.GetString(508291964) + renderError.Message);
            if (settings.GetProperty(ResourceStringDecoder.GetString(508291933)).Equals(ResourceStringDecoder.GetString(508188646)))
            {
                BitHelpers.PrintStackTrace(renderError, System.Console.Error);
            }
            else
            {
                Logger.GetDefault().Write(3, ResourceStringDecoder.GetString(508291881));
            }
            return null;
        }
        catch (CodecException codecError)
        {
            Logger.GetDefault().Write(3, ResourceStringDecoder.GetString(508291860) + codecError.Message);
            if (settings.GetProperty(ResourceStringDecoder.GetString(508291933)).Equals(ResourceStringDecoder.GetString(508188646)))
            {
                BitHelpers.PrintStackTrace(codecError, System.Console.Error);
            }
            else
            {
                Logger.GetDefault().Write(3, ResourceStringDecoder.GetString(508291881));
            }
            return null;
        }
    }

    public override ImageBuffer Decode(ImageBuffer buffer, int component)
    {
        // Decoding is exactly reconstruction.
        return Reconstruct(buffer, component);
    }

    public override string ToString()
    {
        // Builds an opening line, then the transform and converter descriptions each on a new line
        // and indented, and closes with ']'.
        StringBuilder result = new StringBuilder(ResourceStringDecoder.GetString(508292089));
        StringBuilder details = new StringBuilder();
        if (transform != null)
        {
            details.Append(NewLine).Append(ConvertOptions.Indent(ResourceStringDecoder.GetString(508296919), transform.ToString()));
        }
        if (converter != null)
        {
            details.Append(NewLine).Append(ConvertOptions.Indent(ResourceStringDecoder.GetString(508296919), converter.ToString()));
        }
        result.Append(ConvertOptions.Indent(ResourceStringDecoder.GetString(508296919), details));
        return result.Append(']').ToString();
    }
}
