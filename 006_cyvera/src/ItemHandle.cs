/*
 * Wraps a FontFile2 and exposes its family name, restriction flag, family class code, weight class
 * and glyph coverage. Two handles are equal only when they wrap the same FontFile2 instance.
 */
using System;

sealed class ItemHandle : IEquatable<ItemHandle>
{
    private readonly FontFile2 fontFile;

    internal ItemHandle(FontFile2 fontFile)
    {
        this.fontFile = fontFile;
    }

    internal FontFile2 GetHandle()
    {
        return fontFile;
    }

    public string GetName()
    {
        return fontFile.GetFamilyName();
    }
    public bool IsConnected()
    {
        return fontFile.IsRestricted();
    }
    public int GetIndex()
    {
        return fontFile.GetFamilyClassCode();
    }
    public int GetSize()
    {
        return fontFile.GetWeightClass();
    }
    /// <summary>
    /// A character counts as covered when the font maps it to a glyph index.
    /// </summary>
    public bool Contains(int character)
    {
        return fontFile.GetGlyphIndex(character).HasValue;
    }
    public bool Equals(ItemHandle other)
    {
        return (((other != null) && (object)fontFile == (object)other.fontFile));
    }
    public override bool Equals(object obj)
    {
        return Equals(obj as ItemHandle);
    }
    /// <summary>
    /// The hash follows the wrapped font object, matching the identity-based equality.
    /// </summary>
    public override int GetHashCode()
    {
        return fontFile.GetHashCode();
    }

    public override string ToString()
    {
        return string.Format(ResourceStringDecoder.GetString(508124364), GetName(), IsConnected(), GetSize(), GetIndex());
    }
}
