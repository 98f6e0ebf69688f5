using System.Collections.Specialized;
using System.Text;
using System;

/// <summary>
/// Option values parsed from command-line style arguments. Lookups fall back to a second instance
/// given at construction.
/// </summary>
internal sealed class ConfigCollection : NameValueCollection
{
    private ConfigCollection fontFamilies;
    #region Constructors
    /// <summary>
    /// Creates an empty instance
    /// </summary>
    public ConfigCollection()
    {
    }

    /// <summary>
    /// Creates a new instance that falls back to the values of another instance.
    /// </summary>
    /// <param name="attributes">source attributes</param>
    public ConfigCollection(ConfigCollection attributes)
    {
        this.fontFamilies = attributes;
    }
    #endregion

    #region Public properties
    /// <summary>
    /// Gets the source attributes instance that initialized the current instance.
    /// </summary>
    public ConfigCollection GetParent()
    {
        return fontFamilies;
    }

    #endregion

    #region Non Public methods
    /// <summary>
    /// Adds option definitions to current attributes collection.
    /// </summary>
    /// <param name="styles">New option definitions to add</param>
    public void ParseOptions(string[] styles)
    {
        // skip leading empty entries
        int index = -1;
        while (++index < styles.Length && styles[index].Length <= 0);
        if (index >= styles.Length)
        {
            return;
        }
        // validate the first char of the definitions
        if (styles[index][0] != '-' && styles[index][0] != '+')
        {
            throw new ParseException(ResourceStringDecoder.GetString(508038756) + styles[index]);
        }
        if (styles[index].Length >= 2 && char.IsDigit(styles[index][1]))
        {
            throw new ParseException(ResourceStringDecoder.GetString(508038744) + styles[index]);
        }

        #region Parse style definitions

        StringBuilder builder = new StringBuilder();

        // main loop
        while (index < styles.Length)
        {
            // A bare "-" or "+" has no name and is rejected.
            if (styles[index].Length <= 1)
            {
                throw new ParseException(ResourceStringDecoder.GetString(508038708) + styles[index] + ResourceStringDecoder.GetString(508038659));
            }

            char firstChar = styles[index][0];
            string styleToCheck = styles[index++];
            builder.Length = 0;
            // skip empty entries that follow the option
            while (index < styles.Length && styles[index].Length <= 0)
            {
                index++;
            }


            // An option that is last, or followed by another option, is a flag. Its value is the
            // string GetAttrBoolValue reads as true for '-' and as false for '+'.
            if (index >= styles.Length)
            {
                builder.Append(firstChar == '-' ? ResourceStringDecoder.GetString(508188646) : ResourceStringDecoder.GetString(508188655));
            }
            else
            {
                char chartToCheck = styles[index][0];
                if (chartToCheck == '-' || chartToCheck == '+')
                {
                    if (styles[index].Length <= 1)
                    {
                        throw new ParseException(ResourceStringDecoder.GetString(508038681) + styles[index] + ResourceStringDecoder.GetString(508038900));
                    }
                    // A dash followed by a digit is a negative number, so the current option takes
                    // it as a value rather than becoming a flag.
                    if(!char.IsDigit(styles[index][1]))
                    {
                        builder.Append(firstChar == '-' ? ResourceStringDecoder.GetString(508188646) : ResourceStringDecoder.GetString(508188655));
                    }
                }
            }

            if (builder.Length == 0)
            {
                // Only '-' options may carry values; a '+' option followed by a value is an error.
                if (firstChar == '+')
                {
                    throw new ParseException(ResourceStringDecoder.GetString(508038854) + styleToCheck + ResourceStringDecoder.GetString(508038877));
                }

                // set first chunk
                builder.Append(styles[index++]);

                // collect the rest of the definition into value
                while (index < styles.Length)
                {
                    if(styles[index].Length == 0)
                    {
                        index++;
                        continue;
                    }
                    firstChar = styles[index][0];
                    if (firstChar == '-' || firstChar == '+')
                    {
                        if (styles[index].Length <= 1)
                        {
                            throw new ParseException(ResourceStringDecoder.GetString(508038681) + styles[index] + ResourceStringDecoder.GetString(508038900));
                        }
                        if (char.IsDigit(styles[index][1]))
                        {
                            builder.Append(' ');
                            builder.Append(styles[index++]);
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        builder.Append(' ');
                        builder.Append(styles[index++]);
                    }
                }
            }

            // The indexer replaces any earlier value, so a repeated option keeps its last value.
            base[styleToCheck.Substring(1)] = builder.ToString();
        }
        #endregion
    }

    /// <summary>
    /// Retrieves the attribute value by given name from current instance or its source attributes instance.
    /// </summary>
    /// <remarks>
    /// Examines the source attributes object only if the value of the named attribute was not found in the current instance.
    /// </remarks>
    /// <param name="styleName">The name of requested attribute</param>
    /// <returns>The value which is related with the given name or null if not found</returns>
    public string GetAttrValue(string styleName)
    {
        string value = base[styleName];
        if (value == null && fontFamilies != null)
        {
            value = fontFamilies.Get(styleName);
        }
        return value;
    }

    /// <summary>
    /// Retrieves bool value of the attribute by given name from current instance or its source attributes instance.
    /// </summary>
    /// <param name="styleName">The name of requested attribute</param>
    /// <returns>The bool value of the attribute.</returns>
    public bool GetAttrBoolValue(string styleName)
    {
        string value = GetAttrValue(styleName);
        if (value == null)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508038833) + styleName);
        }

        if (value.Equals(ResourceStringDecoder.GetString(508188646)))
        {
            return true;
        }
        if (value.Equals(ResourceStringDecoder.GetString(508188655)))
        {
            return false;
        }
        throw new ParseException(ResourceStringDecoder.GetString(508038799) + styleName + ResourceStringDecoder.GetString(508037473) + value);
    }

    /// <summary>
    /// Retrieves int value of the attribute by given name from current instance or its source attributes instance.
    /// </summary>
    /// <param name="styleName">The name of requested attribute</param>
    /// <returns>The int value of the attribute.</returns>
    public int GetAttrIntValue(string styleName)
    {
        string value = GetAttrValue(styleName);
        if (value == null)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508038833) + styleName);
        }

        try
        {
            // int.Parse uses the current culture. Only FormatException is wrapped;
            // OverflowException passes through unchanged.
            return int.Parse(value);
        }
        catch (FormatException fe)
        {
            throw new FormatException(ResourceStringDecoder.GetString(508038799) + styleName + ResourceStringDecoder.GetString(508037498) + fe.Message);
        }
    }

    /// <summary>
    /// Retrieves float value of the attribute by given name from current instance or its source attributes instance.
    /// </summary>
    /// <param name="styleName">The name of requested attribute</param>
    /// <returns>The single value of the attribute.</returns>
    public float GetAttrSingleValue(string styleName)
    {
        string value = GetAttrValue(styleName);
        if (value == null)
        {
            throw new ArgumentException(ResourceStringDecoder.GetString(508038833) + styleName);
        }

        try
        {
            // float.Parse uses the current culture, so the decimal separator depends on the
            // thread's settings.
            return float.Parse(value);
        }
        catch (FormatException fe)
        {
            throw new FormatException(ResourceStringDecoder.GetString(508038799) + styleName + ResourceStringDecoder.GetString(508037459) + fe.Message);
        }
    }

    /// <summary>
    /// Checks each key whose first character is the given one against an array of valid names;
    /// if an unrecognised key is found, throws an exception.
    /// </summary>
    /// <param name="firstChar">the first char of the keys to validate</param>
    /// <param name="validStyles">Array of valid names</param>
    public void CheckUnknownKeys(char firstChar, string[] validStyles)
    {
        System.Collections.IEnumerator ie = Keys.GetEnumerator();
        while (ie.MoveNext())
        {
            string style = (string) ie.Current;
            if (style.Length > 0 && style[0] == firstChar)
            {
                // key starts with the given char, we ensure it is a valid name
                int j;
                bool found = false;
                if (validStyles != null)
                {
                    for (j = validStyles.Length - 1; j >= 0; j--)
                    {
                        if (style.Equals(validStyles[j]))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508037427) + style + ResourceStringDecoder.GetString(508037378));
                }
            }
        }
    }

    /// <summary>
    /// Checks each key whose first character is not in the given array against an array of valid names;
    /// if an unrecognised key is found, throws an exception.
    /// </summary>
    /// <param name="firstChar">Array of first chars whose keys are not validated</param>
    /// <param name="validStyles">Array of valid names</param>
    public void CheckUnknownKeysAny(char[] firstChar, string[] validStyles)
    {
        System.Collections.IEnumerator ie = Keys.GetEnumerator();
        string allowedChars = new string(firstChar);
        while (ie.MoveNext())
        {
            string style = (string) ie.Current;
            if (style.Length > 0 && allowedChars.IndexOf(style[0]) == -1)
            {
                // key does not start with any of the given chars, we ensure it is a valid name
                int j;
                bool found = false;
                if (validStyles != null)
                {
                    for (j = validStyles.Length - 1; j >= 0; j--)
                    {
                        if (style.Equals(validStyles[j]))
                        {
                            found = true;
                            break;
                        }
                    }
                }

                if (!found)
                {
                    throw new ArgumentException(ResourceStringDecoder.GetString(508037427) + style + ResourceStringDecoder.GetString(508037378));
                }
            }
        }
    }


    /// <summary>
    /// Given two-dimensional array with values in the first column, creates a one-dimensional array containing all values
    /// in the first column.
    /// </summary>
    /// <param name="stylesValues">two dimensional array with two columns. First column contain names, second contain matching values.</param>
    /// <returns>Array with keys or null if null given as a parameter</returns>
    public static string[] FirstColumn(string[][] stylesValues)
    {
        if (stylesValues == null)
        {
            return null;
        }
        string[] keys = new string[stylesValues.Length];
        for (int i = stylesValues.Length - 1; i >= 0; i--)
        {
            keys[i] = stylesValues[i][0];
        }
        return keys;
    }
    #endregion
}
