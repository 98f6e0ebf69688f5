/*
 * Holds one record of six 16-bit values. It can write the record to a file stream as raw binary or
 * render it as text.
 */
using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.Drawing.Text;
using System.Security.Permissions;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class Pixel
{
    /// <summary>
    /// Byte length of one written record: six Int16 values at two bytes each give 12.
    /// </summary>
    public static readonly Int32 Size;
    public Int16 FirstValue;
    public Int16 SecondValue;
    public Int16 ThirdValue;
    public Int16 FourthValue;
    public Int16 FifthValue;
    public Int16 SixthValue;
    public Pixel(Int16 first, Int16 second, Int16 third, Int16 fourth, Int16 fifth, Int16 sixth)
    {
        this.FirstValue = first;
        this.SecondValue = second;
        this.ThirdValue = third;
        this.FourthValue = fourth;
        this.FifthValue = fifth;
        this.SixthValue = sixth;
    }
    static Pixel()
    {
        Size = 12;
    }
    /// <summary>
    /// Writes the values in declaration order, each as two little-endian bytes, so one record fills
    /// exactly Size bytes from the stream's current position. The writers are never disposed, so
    /// the stream is left open for the caller.
    /// </summary>
    public void WriteFields(FileStream stream)
    {
        new BinaryWriter(stream).Write(this.FirstValue);
        new BinaryWriter(stream).Write(this.SecondValue);
        new BinaryWriter(stream).Write(this.ThirdValue);
        new BinaryWriter(stream).Write(this.FourthValue);
        new BinaryWriter(stream).Write(this.FifthValue);
        new BinaryWriter(stream).Write(this.SixthValue);
    }
    public override string ToString()
    {
        // One separator sits between the first three values, another between the third and fourth,
        // and a third between the last three, so the text reads as two groups of three.
        return Convert.ToString(FirstValue) + ResourceStringDecoder.GetString(508168406) + Convert.ToString(SecondValue) + ResourceStringDecoder.GetString(508168406) + Convert.ToString(ThirdValue) + ResourceStringDecoder.GetString(508186923)
            + Convert.ToString(FourthValue) + ResourceStringDecoder.GetString(508184633) + Convert.ToString(FifthValue) + ResourceStringDecoder.GetString(508184633) + Convert.ToString(SixthValue);
    }
}
