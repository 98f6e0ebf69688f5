/*
 * Rewrites a file that begins with a raw codestream into a container of length-prefixed boxes,
 * where each box starts with its total length (including its 8 header bytes) followed by a 4-byte
 * type. WriteFile reads the first codestreamLength bytes into memory, seeks back to offset 0, and
 * writes a 12-byte box, a 20-byte box, a header super-box and finally a box wrapping the saved
 * codestream. The super-box holds an image header, a color specification and, for mixed bit
 * depths, a per-component depth box. The helpers write at the current file position, so they work
 * only in this order and only inside WriteFile while the file is open.
 */
using System;
using System.Text;

internal sealed class Jp2Writer
{
    // Fields
    private RandomAccessFile file;
    private string path;
    private int width;
    private int height;
    private int components;
    private int[] bitDepths;
    private bool hasMixedDepths;
    private int codestreamLength;

    // Methods
    public Jp2Writer(string path, int width, int height, int components, int[] bitDepths, int codestreamLength)
    {
        this.width = width;
        this.height = height;
        this.components = components;
        this.bitDepths = bitDepths;
        this.path = path;
        this.codestreamLength = codestreamLength;
        this.hasMixedDepths = false;
        int firstDepth = bitDepths[0];
        // Depths count as mixed if any component differs from component 0. bitDepths needs at
        // least components entries.
        for (int i = components - 1; i > 0; i--)
        {
            if (bitDepths[i] != firstDepth)
            {
                this.hasMixedDepths = true;
            }
        }
    }

    public int WriteFile()
    {
        try
        {
            this.file = new RandomAccessFile(this.path, ResourceStringDecoder.GetString(508063656));
            byte[] codestream = new byte[this.codestreamLength];
            this.file.ReadFully(codestream, 0, this.codestreamLength);
            this.file.Seek(0);
            this.file.WriteInt(12);
            this.file.WriteInt(0x6A502020);
            this.file.WriteInt(0x0D0A870A);
            this.WriteFileType();
            this.WriteJp2Header();
            this.WriteCodestream(codestream);
            this.file.Close();
        }
        catch (Exception ee)
        {
            // A second close is attempted and its own failure ignored, so that the thrown
            // exception carries the first error's message and stack trace text.
            if (this.file != null)
            {
                try
                {
                    this.file.Close();
                }
                catch (Exception)
                {
                }
            }
            throw new Exception(ResourceStringDecoder.GetString(508063666) + ee.Message + ResourceStringDecoder.GetString(508198635) + ee.StackTrace);
        }
        // The return value is the number of bytes written before the codestream data: 12 + 20 + 45
        // + 8 = 85. When depths are mixed, the depth box adds 8 + components, giving 96 for three
        // components.
        if (this.hasMixedDepths)
        {
            return 85 + this.components + 8;
        }
        return 85;
    }

    public void WriteFileType()
    {
        this.file.WriteInt(20);
        this.file.WriteInt(0x66747970);
        this.file.WriteInt(0x6A703220);
        this.file.WriteInt(0);
        this.file.WriteInt(0x6A703220);
    }

    public void WriteJp2Header()
    {
        if (this.hasMixedDepths)
        {
            // The super-box length is 8 + 22 + 15 = 45, plus 8 + components when the depth box is
            // present.
            this.file.WriteInt(53 + this.components);
        }
        else
        {
            this.file.WriteInt(45);
        }
        this.file.WriteInt(0x6A703268);
        this.WriteImageHeader();
        this.WriteColorSpecification();
        if (this.hasMixedDepths)
        {
            this.WriteBitsPerComponent();
        }
    }

    public void WriteBitsPerComponent()
    {
        this.file.WriteInt(8 + this.components);
        this.file.WriteInt(0x62706363);
        int i = 0;
        while (i < this.components)
        {
            // Each depth is stored minus one, in one byte per component.
            this.file.WriteByte(this.bitDepths[i] - 1);

            i++;
        }
    }

    public void WriteColorSpecification()
    {
        this.file.WriteInt(15);
        this.file.WriteInt(0x636F6C72);
        this.file.WriteByte(1);
        this.file.WriteByte(0);
        this.file.WriteByte(0);
        if (this.components > 1)
        {
            this.file.WriteInt(16);
            return;
        }
        this.file.WriteInt(17);
    }

    public void WriteImageHeader()
    {
        this.file.WriteInt(22);
        this.file.WriteInt(0x69686472);
        this.file.WriteInt(this.width);
        this.file.WriteInt(this.height);
        this.file.WriteShort(this.components);
        if (this.hasMixedDepths)
        {
            // With mixed depths the single depth byte is 255, and the real values go into the
            // depth box.
            this.file.WriteByte(255);
        }
        else
        {
            this.file.WriteByte(this.bitDepths[0] - 1);
        }
        this.file.WriteByte(7);
        this.file.WriteByte(1);
        this.file.WriteByte(0);
    }

    public void WriteCodestream(byte[] codestream)
    {
        this.file.WriteInt(this.codestreamLength + 8);
        this.file.WriteInt(0x6A703263);
        int i = 0;
        while (i < this.codestreamLength)
        {
            this.file.WriteByte((int)codestream[i]);

            i++;
        }
    }
}
