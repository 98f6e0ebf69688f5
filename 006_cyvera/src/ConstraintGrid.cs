/*
 * Builds a GridBase from row and column counts and, in the second constructor, from a token string
 * taken from the options. Tokens starting with 'c' or 't' build boolean masks through GridBase.Z.
 * The next numeric token is applied through the GoFgZ or GoFgu overloads to the masked indexes, or
 * through GoFgZ(num) when no mask comes before it. After all tokens, if GoFgZ() yields null, the
 * constructor either falls back to the parent options' value or resets entries selected by
 * y[0][0].
 */
using System;

internal sealed class ConstraintGrid : GridBase
{
    public ConstraintGrid(int rowCount, int columnCount, byte kind)
        : base(rowCount, columnCount, kind)
    {
    }

    public ConstraintGrid(int rowCount, int columnCount, byte kind, ConfigCollection options)
        : base(rowCount, columnCount, kind)
    {
        // A missing key is an error here; no default is taken from the parent, unlike the fallback
        // after the loop.
        string text = options.fMFgZ(ResourceStringDecoder.GetString(508043090));
        if (text == null)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508043044));
        }
        // b records which masks come before the next number: 0 none, 1 only a 'c' mask, 2 only a
        // 't' mask, 3 both. Example: tokens 't…', 'c…', '5' move b from 0 to 2 to 3, so 5 is
        // applied to every true (t index, c index) pair.
        byte b = 0;
        bool[] array = null;
        bool[] array2 = null;
        BitHelpers.HeaderTokenizer tokenizer = new BitHelpers.HeaderTokenizer(text);
        while (tokenizer.hkv())
        {
            // Lowercasing lets upper-case 'C' and 'T' prefixes select masks too.
            string text2 = tokenizer.Z().ToLower();
            switch (text2[0])
            {
                case 'c':
                    // A second 'c' token before a number replaces the earlier mask, and state 1
                    // stays 1.
                    array2 = GridBase.Z(text2, this.C);
                    if (b == 2)
                    {
                        b = 3;
                        continue;
                    }
                    b = 1;
                    continue;
                case 't':
                    array = GridBase.Z(text2, this.u);
                    if (b == 1)
                    {
                        b = 3;
                        continue;
                    }
                    b = 2;
                    continue;
            }
            int num;
            // Only FormatException is turned into an ArgumentException that names the token; an
            // OverflowException from int.Parse propagates unchanged.
            try
            {
                num = int.Parse(text2);
            }
            catch (FormatException)
            {
                throw new ArgumentException(ResourceStringDecoder.GetString(508043019) + text2);
            }
            // Zero and negative numbers are rejected.
            if (num <= 0f)
            {
                throw new ArgumentException(ResourceStringDecoder.GetString(508043258) + num);
            }
            // Indexes are visited from the highest down, and each true mask entry gets one call
            // with the same number.
            if (b == 0)
            {
                GoFgZ(num);
            }
            else if (b == 2)
            {
                for (int num2 = array.Length - 1; num2 >= 0; num2--)
                {
                    if (array[num2])
                    {
                        GoFgu(num2, num);
                    }
                }
            }
            else if (b == 1)
            {
                for (int num3 = array2.Length - 1; num3 >= 0; num3--)
                {
                    if (array2[num3])
                    {
                        GoFgZ(num3, num);
                    }
                }
            }
            else
            {
                for (int i = array.Length - 1; i >= 0; i--)
                {
                    for (int j = array2.Length - 1; j >= 0; j--)
                    {
                        if (array[i] && array2[j])
                        {
                            GoFgZ(i, j, num);
                        }
                    }
                }
            }
            // Masks apply to one number only, so a following bare number takes the no-mask path.
            b = 0;
            array = null;
            array2 = null;
        }
        // The post-processing runs only when GoFgZ() returns null.
        if (((GridBase)this).GoFgZ() == null)
        {
            // Counts the zero entries of y across every row and column.
            int num4 = 0;
            for (int num5 = rowCount - 1; num5 >= 0; num5--)
            {
                for (int num6 = columnCount - 1; num6 >= 0; num6--)
                {
                    if (this.y[num5][num6] == 0)
                    {
                        num4++;
                    }
                }
            }
            // Any zero entry makes the constructor read the number from the parent options under
            // the same key and stop; int.Parse there throws if that value is not an integer.
            if (num4 != 0)
            {
                ((GridBase)this).GoFgZ(int.Parse(options.GetParent().fMFgZ(ResourceStringDecoder.GetString(508043090))));
                return;
            }
            ((GridBase)this).GoFgZ(((GridBase)this).GoFgZ(0, 0));
            switch (this.y[0][0])
            {
                // Value 2: every row-0 entry equal to 2 becomes 0, and D[0] is cleared.
                case 2:
                    {
                        for (int num7 = columnCount - 1; num7 >= 0; num7--)
                        {
                            if (this.y[0][num7] == 2)
                            {
                                this.y[0][num7] = 0;
                            }
                        }
                        this.D[0] = null;
                        break;
                    }
                // Value 1: every column-0 entry equal to 1 becomes 0, and the field b[0] (not the
                // local b) is cleared.
                case 1:
                    {
                        for (int num8 = rowCount - 1; num8 >= 0; num8--)
                        {
                            if (this.y[num8][0] == 1)
                            {
                                this.y[num8][0] = 0;
                            }
                        }
                        this.b[0] = null;
                        break;
                    }
                // Value 3: only y[0][0] is reset, and one key in t is set to null; any other value
                // leaves y unchanged.
                case 3:
                    this.y[0][0] = 0;
                    this.t[ResourceStringDecoder.GetString(508277724)] = null;
                    break;
            }
        }
    }
}
