/*
 * Walks a TextSource one character at a time, tracking line and column, and gives subclasses a
 * StringBuilder for collecting token text. Every move goes through MoveNext or MoveBack. These
 * fold a lone '\r' and a '\r\n' pair into a single '\n', so position, line and column stay in
 * step. A stack of saved columns lets a move back over a newline restore the previous line's
 * column.
 */
using System;
using System.Collections.Generic;
using System.Text;

internal abstract class SourceReader : IDisposable
{
    /// <summary>
    /// Receives the column each time the reader leaves a line; MoveBack pops it when crossing back
    /// over a '\n' and uses 1 if the stack is empty.
    /// </summary>
    private readonly Stack<ushort> columnHistory;

    private readonly TextSource source;

    private ushort column;

    private ushort line;

    private char current;

    private StringBuilder buffer;

    private bool carriageReturn;

    public SourceReader(TextSource source)
    {
        buffer = StringBuilderHelper.irm();
        columnHistory = new Stack<ushort>();
        this.source = source;
        current = '\0';
        column = 0;
        line = 1;
    }

    public int GetPosition()
    {
        return source.u();
    }

    protected void SeekTo(int position)
    {
        // Moves one step at a time so that line and column are updated; for example, going from 10
        // to 7 makes three MoveBack calls.
        int delta = source.u() - position;
        for (; delta > 0; delta--)
        {
            MoveBack();
        }
        for (; delta < 0; delta++)
        {
            MoveNext();
        }
    }

    public int GetLogicalPosition()
    {
        // After a '\r\n' pair the source is past the '\n'; subtracting one makes a pair at indices
        // 0 and 1 report 1, as a single character at index 0 would.
        return source.u() - (carriageReturn ? 1 : 0);
    }

    protected char GetCurrent()
    {
        return current;
    }

    protected StringBuilder GetBuffer()
    {
        return buffer;
    }

    protected bool WasCarriageReturn()
    {
        return carriageReturn;
    }

    public string TakeText()
    {
        return TakeTextUsing(null);
    }

    internal string TakeTextUsing(Func<StringBuilder, string> formatter)
    {
        // If no formatter is given, or it returns null, the plain buffer text is used; the buffer
        // is cleared in every case.
        string text = formatter?.Invoke(GetBuffer());
        if (text == null)
        {
            text = GetBuffer().ToString();
        }
        GetBuffer().Clear();
        return text;
    }

    public void Dispose()
    {
        if (GetBuffer() != null)
        {
            ((IDisposable)source)?.Dispose();
            StringBuilderHelper.Z(GetBuffer().Clear());
            buffer = null;
        }
    }

    public SourceLocation CurrentLocation()
    {
        return new SourceLocation(line, column, GetLogicalPosition());
    }

    protected bool LookAheadEquals(string expected)
    {
        string ahead = PeekString(expected.Length);
        // Checking the length first makes a look-ahead that runs past the end return false.
        return ahead.Length == expected.Length && IntConverter.u(ahead, expected);
    }

    protected bool LookAheadEqualsFolded(string expected)
    {
        string ahead = PeekString(expected.Length);
        return ahead.Length == expected.Length && IntConverter.Z(ahead, expected);
    }

    protected string PeekString(int length)
    {
        int position = source.u();
        TextSource reader = source;
        int start = reader.u();
        // Starts one position back so the peeked text begins with the current character; the saved
        // position is restored afterwards.
        reader.jxx(start - 1);
        string text = source.jxy(length);
        source.jxx(position);
        return text;
    }

    protected char SkipWhitespace()
    {
        char c = NextChar();
        for (; CharClass.p(c); c = NextChar())
        {
        }
        return c;
    }

    protected char NextChar()
    {
        StepForward();
        return current;
    }

    protected char PreviousChar()
    {
        StepBackward();
        return current;
    }

    protected void StepForward()
    {
        if (current != '\uffff')
        {
            MoveNext();
        }
    }

    protected void AdvanceBy(int count)
    {
        while (count-- > 0 && current != '\uffff')
        {
            MoveNext();
        }
    }

    protected void StepBackward()
    {
        if (GetPosition() > 0)
        {
            MoveBack();
        }
    }

    protected void RetractBy(int count)
    {
        while (count-- > 0 && GetPosition() > 0)
        {
            MoveBack();
        }
    }

    private void MoveNext()
    {
        if (current == '\n')
        {
            // Leaving a '\n' starts the next line at column 1 and saves the old column for
            // MoveBack.
            columnHistory.Push(column);
            column = 1;
            line++;
        }
        else
        {
            column++;
        }
        current = NormalizeForward(source.jxv());
    }

    private void MoveBack()
    {
        TextSource reader = source;
        reader.jxx(reader.u() - 1);
        if (source.u() == 0)
        {
            column = 0;
            current = '\0';
            return;
        }
        // After stepping back, the character just before the new position becomes current,
        // matching MoveNext, where current is the last character read.
        char previous = NormalizeBackward(source[source.u() - 1]);
        if (previous == '\n')
        {
            column = columnHistory.Count != 0 ? columnHistory.Pop() : (ushort)1;
            line--;
            current = previous;
        }
        else if (previous != 0)
        {
            current = previous;
            column--;
        }
    }

    private char NormalizeForward(char c)
    {
        if (c != '\r')
        {
            carriageReturn = false;
            return c;
        }
        // A lone '\r' reads one character ahead and then steps back; a '\r\n' pair stays consumed
        // and sets carriageReturn.
        if (source.jxv() != '\n')
        {
            TextSource reader = source;
            int position = reader.u();
            reader.jxx(position - 1);
        }
        else
        {
            carriageReturn = true;
        }
        return '\n';
    }

    private char NormalizeBackward(char c)
    {
        if (c != '\r')
        {
            carriageReturn = false;
            return c;
        }
        // Stepping back onto a '\r' that is followed by '\n' calls MoveBack once more, so the pair
        // is crossed as one character; returning '\0' leaves current as that inner call set it.
        if (source.u() < source.jxt() && source[source.u()] == '\n')
        {
            carriageReturn = false;
            MoveBack();
            return '\0';
        }
        carriageReturn = true;
        return '\n';
    }
}
