/*
 * Reads the eight-byte header of a length-prefixed segment in a stream and keeps its start,
 * payload and end offsets. A shared table maps integer codes to messages. The stream constructor
 * seeks to the offset, reads eight bytes and takes the length from the first four; the
 * parameterless constructor always throws. Describe looks up the static ErrorCode, which all
 * readers share.
 */
using System;
using System.Collections;

internal abstract class StreamHeaderReader
{
    /// <summary>
    /// Static, so one value is shared by every reader and read by Describe.
    /// </summary>
    public static int ErrorCode;
    public int Length;
    protected internal InputStream Source;
    protected internal int StartOffset;
    protected internal int EndOffset;
    protected internal int PayloadOffset;

    public static readonly string LineBreak = Environment.NewLine;

    /// <summary>
    /// Always fails: it prints the exception's stack trace to standard error and rethrows, so a
    /// reader can only be built from a stream.
    /// </summary>
    public StreamHeaderReader()
    {
        try
        {
            throw new ConversionException(ResourceStringDecoder.GetString(508290590));
        }
        catch (ConversionException error)
        {
            BitHelpers.PrintStackTrace(error, Console.Error);
            throw error;
        }
    }

    public StreamHeaderReader(InputStream source, int offset)
    {
        byte[] header = new byte[16];
        Source = source;
        StartOffset = offset;
        Source.Seek(StartOffset);
        Source.Read(header, 0, 8);
        // The payload follows the eight header bytes, and EndOffset counts from the start of the
        // header. E.g. offset 100 with Length 24 gives payload 108 and end 124.
        PayloadOffset = offset + 8;
        Length = ByteReader.ReadInt32(header, 0);
        EndOffset = offset + Length;
        // A length of 1 is rejected with ConversionException, after the offsets have already been
        // set.
        if (Length == 1)
        {
            throw new ConversionException(ResourceStringDecoder.GetString(508290815));
        }
    }

    public static string GetMessage(int code)
    {
        return MessageTable.Lookup(code);
    }

    public virtual string Describe()
    {
        return MessageTable.Lookup(ErrorCode);
    }

    /// <summary>
    /// Filled once by the static constructor into a synchronized Hashtable. Register overwrites a
    /// repeated code, and Lookup returns null for a code that was never registered.
    /// </summary>
    protected internal sealed class MessageTable : Hashtable
    {
        private static Hashtable messages;

        static MessageTable()
        {
            messages = Hashtable.Synchronized(new Hashtable());
            Register(1651532643, ResourceStringDecoder.GetString(508290261));
            Register(1919251299, ResourceStringDecoder.GetString(508290226));
            Register(1667523942, ResourceStringDecoder.GetString(508290191));
            Register(1668246642, ResourceStringDecoder.GetString(508290924));
            Register(1668112752, ResourceStringDecoder.GetString(508290891));
            Register(1785737827, ResourceStringDecoder.GetString(508290855));
            Register(1919251300, ResourceStringDecoder.GetString(508290823));
            Register(1718909296, ResourceStringDecoder.GetString(508291052));
            Register(1768449138, ResourceStringDecoder.GetString(508291008));
            Register(1685074537, ResourceStringDecoder.GetString(508291031));
            Register(1785737832, ResourceStringDecoder.GetString(508290999));
            Register(1783636000, ResourceStringDecoder.GetString(508290956));
            Register(1885564018, ResourceStringDecoder.GetString(508290660));
            Register(1919251232, ResourceStringDecoder.GetString(508290678));
            Register(1970433056, ResourceStringDecoder.GetString(508290635));
            Register(1970628964, ResourceStringDecoder.GetString(508290649));
            Register(1969843814, ResourceStringDecoder.GetString(508290600));
            Register(1969451892, ResourceStringDecoder.GetString(508290620));
            Register(2020437024, ResourceStringDecoder.GetString(508290576));
        }

        private static void Register(int code, string message)
        {
            messages[code] = message;
        }

        public static string Lookup(int code)
        {
            return (string)messages[code];
        }
    }
}
