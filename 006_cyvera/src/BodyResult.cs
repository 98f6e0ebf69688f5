/*
 * Keeps one element's settings object and exposes each setting as a getter and setter pair over
 * it. Each getter passes a static TryGet delegate to the inherited Resolve, and when that yields
 * null it substitutes a fixed default such as false, 100, 10.0 or ArgbColor.Default2. While the
 * settings are unpooled, a setter writes the field in place. Once they belong to a pool, every
 * setter clones them, edits the clone, interns it into that pool, seals the result and releases
 * the previous instance. Apply chooses pooled or private settings from whether a context exists,
 * and Copy and CloneFor carry settings into new instances.
 */
using System;
using System.Globalization;

/// <summary>
/// Equality rests on the settings and the attached label profile, not on object identity.
/// </summary>
internal sealed class BodyResult : CacheKey
{
    /// <summary>
    /// Current settings. After interning this can be an instance held by other elements too, which
    /// is why setters never edit it in place once GetPool() returns a pool.
    /// </summary>
    private ShapeOptions options;

    /// <summary>
    /// Starts with a fresh, unpooled settings object, so setters called before Apply write directly
    /// into it.
    /// </summary>
    public BodyResult()
    {
        this.options = new ShapeOptions();
    }

    /// <summary>
    /// Returns the held reference itself, which may be the sealed pooled instance rather than a
    /// copy.
    /// </summary>
    internal ShapeOptions State()
    {
        return this.options;
    }

    /// <summary>
    /// Takes the given object as this element's settings, then Apply either interns it into the
    /// context's pool or replaces it with a clone when there is no context.
    /// </summary>
    internal void State(ShapeOptions options)
    {
        this.options = options;
        this.Apply();
    }

    /// <summary>
    /// Captures the effective value of every setting as its getter resolves it, defaults included,
    /// rather than only what is stored locally; Fallback, for example, holds the DefaultMode colour
    /// when no Fallback is set.
    /// </summary>
    internal override CacheEntry2 Snapshot()
    {
        ShapeOptions.SettingsValues values = new ShapeOptions.SettingsValues
        {
            Enabled = this.Enabled(),
            Mode = this.Mode(),
            Visible = this.Visible(),
            Level = this.Level(),
            Compact = this.Compact(),
            DefaultMode = this.DefaultMode(),
            Locale = this.Locale(),
            Region = this.Region(),
            Timezone = this.Timezone(),
            Encoding = this.Encoding(),
            ViewKind = this.ViewKind(),
            Shadow = this.Shadow(),
            Orientation = this.Orientation(),
            Highlight = this.Highlight(),
            Scale = this.Scale(),
            UiCulture = this.UiCulture(),
            DataCulture = this.DataCulture(),
            FormatCulture = this.FormatCulture(),
            Pinned = this.Pinned(),
            Weight = this.Weight(),
            Locked = this.Locked(),
            PageSize = this.PageSize(),
            Timeout = this.Timeout(),
            Debug = this.Debug(),
            Ratio = this.Ratio(),
            Autoload = this.Autoload(),
            Expanded = this.Expanded(),
            Collapsed = this.Collapsed(),
            Fallback = this.Fallback(),
            Layout = this.Layout()
        };
        // The snapshot also carries this element's context alongside the values.
        values.SetContext(this.GetContext());
        return values;
    }

    /// <summary>
    /// Yields null when the component is absent or is not a LabelNode, because the cast uses as.
    /// </summary>
    public LabelNode Profile()
    {
        return this.component as LabelNode;
    }

    /// <summary>
    /// Stores the profile in the base component slot, which is the slot the getter reads back.
    /// </summary>
    public void Profile(LabelNode profile)
    {
        this.SetComponent((DocumentComponent)profile);
    }

    /// <summary>
    /// Reports false when Enabled is unset, so Resolve gets no value from this element; none of the
    /// TryGet helpers use the args array.
    /// </summary>
    private static bool TryGetEnabled(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Enabled;
        return value.HasValue;
    }

    public bool Enabled()
    {
        // A null result from Resolve means no value was found anywhere, and false is returned.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetEnabled), new object[0]) ?? false;
    }

    public void Enabled(bool value)
    {
        // Unpooled settings belong to this element alone, so the field can be edited in place.
        if (this.options.GetPool() == null)
        {
            this.options.Enabled = new bool?(value);
        }
        else
        {
            // Copy-on-write: keep the old reference, edit a clone, intern the clone into the old
            // instance's pool, seal what Intern returns and only then release the old one. Editing
            // the pooled instance directly would change every element that holds it.
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Enabled = new bool?(value);
            // The result of Intern, not the clone, becomes the held settings, because Intern can
            // hand back an equal instance that is already in the pool.
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            // Released last, after the new reference is in place, so the old instance stays alive
            // while its pool is being used.
            previous.Release();
        }
    }

    private static bool TryGetMode(CacheKey key, out ArgbColor? value, object[] args)
    {
        value = (key as BodyResult).options.Mode;
        return value.HasValue;
    }

    public ArgbColor Mode()
    {
        // Unset resolves to ArgbColor.Default2.
        return this.Resolve(new ContentResolver<ArgbColor?>(BodyResult.TryGetMode), new object[0]) ?? ArgbColor.Default2;
    }

    public void Mode(ArgbColor value)
    {
        // Same in-place or copy-on-write choice as the Enabled setter.
        if (this.options.GetPool() == null)
        {
            this.options.Mode = new ArgbColor?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Mode = new ArgbColor?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetVisible(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Visible;
        return value.HasValue;
    }

    public bool Visible()
    {
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetVisible), new object[0]) ?? false;
    }

    public void Visible(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Visible = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Visible = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetLevel(CacheKey key, out Dimension? value, object[] args)
    {
        value = (key as BodyResult).options.Level;
        return value.HasValue;
    }

    public Dimension Level()
    {
        // Unset Level resolves to Dimension.Standard.
        return this.Resolve(new ContentResolver<Dimension?>(BodyResult.TryGetLevel), new object[0]) ?? Dimension.Standard;
    }

    public void Level(Dimension value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Level = new Dimension?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Level = new Dimension?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetCompact(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Compact;
        return value.HasValue;
    }

    public bool Compact()
    {
        // Unset Compact resolves to false.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetCompact), new object[0]) ?? false;
    }

    public void Compact(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Compact = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Compact = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetDefaultMode(CacheKey key, out ArgbColor? value, object[] args)
    {
        value = (key as BodyResult).options.DefaultMode;
        return value.HasValue;
    }

    public ArgbColor DefaultMode()
    {
        // Besides its own default of ArgbColor.Default2, this value is what Fallback() returns
        // when no Fallback colour resolves.
        return this.Resolve(new ContentResolver<ArgbColor?>(BodyResult.TryGetDefaultMode), new object[0]) ?? ArgbColor.Default2;
    }

    public void DefaultMode(ArgbColor value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.DefaultMode = new ArgbColor?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.DefaultMode = new ArgbColor?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    /// <summary>
    /// Whitespace-only text counts as unset, so Resolve treats a value of spaces the same as null.
    /// </summary>
    private static bool TryGetLocale(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.Locale;
        return !string.IsNullOrWhiteSpace(value);
    }

    public string Locale()
    {
        // Returns the empty string when no element supplies a non-blank locale.
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetLocale), new object[0]) ?? string.Empty;
    }

    public void Locale(string locale)
    {
        // Null or whitespace input is stored as the empty string, which TryGetLocale then reports
        // as unset. For example, a value of three spaces is stored as empty.
        string normalized = string.IsNullOrWhiteSpace(locale) ? string.Empty : locale;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.Locale = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Locale = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetRegion(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.Region;
        return !string.IsNullOrWhiteSpace(value);
    }

    public string Region()
    {
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetRegion), new object[0]) ?? string.Empty;
    }

    public void Region(string region)
    {
        // Same blank-to-empty normalisation as Locale, so clearing a region is done by passing
        // null or spaces.
        string normalized = string.IsNullOrWhiteSpace(region) ? string.Empty : region;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.Region = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Region = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetTimezone(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.Timezone;
        return !string.IsNullOrWhiteSpace(value);
    }

    public string Timezone()
    {
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetTimezone), new object[0]) ?? string.Empty;
    }

    public void Timezone(string timezone)
    {
        // Blank input is stored as empty and later reads as unset.
        string normalized = string.IsNullOrWhiteSpace(timezone) ? string.Empty : timezone;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.Timezone = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Timezone = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetEncoding(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.Encoding;
        return !string.IsNullOrWhiteSpace(value);
    }

    public string Encoding()
    {
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetEncoding), new object[0]) ?? string.Empty;
    }

    public void Encoding(string encoding)
    {
        // Blank input is stored as empty and later reads as unset.
        string normalized = string.IsNullOrWhiteSpace(encoding) ? string.Empty : encoding;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.Encoding = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Encoding = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    /// <summary>
    /// Reads the resolved Locale. ApplyTags writes the same text into Locale, Region, Timezone and
    /// Encoding, so right after ApplyTags all four agree.
    /// </summary>
    public string Tags()
    {
        return this.Locale();
    }

    /// <summary>
    /// Sets all four text settings in one step, so the pooled branch clones, interns and releases
    /// once rather than four times.
    /// </summary>
    public void ApplyTags(string tags)
    {
        // Blank tags clear all four settings to empty.
        string normalized = string.IsNullOrWhiteSpace(tags) ? string.Empty : tags;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.Locale = text;
            this.options.Region = text;
            this.options.Timezone = text;
            this.options.Encoding = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Locale = text;
            this.options.Region = text;
            this.options.Timezone = text;
            this.options.Encoding = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetViewKind(CacheKey key, out ViewKind? value, object[] args)
    {
        value = (key as BodyResult).options.ViewKind;
        return value.HasValue;
    }

    internal ViewKind ViewKind()
    {
        // Uses ResolveDirect instead of Resolve and falls back to the enum's default value when
        // nothing is found.
        return this.ResolveDirect<ViewKind?>(new ContentResolver<ViewKind?>(BodyResult.TryGetViewKind), new object[0]) ?? default(ViewKind);
    }

    internal void ViewKind(ViewKind value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.ViewKind = new ViewKind?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.ViewKind = new ViewKind?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetShadow(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Shadow;
        return value.HasValue;
    }

    public bool Shadow()
    {
        // Unset Shadow resolves to false.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetShadow), new object[0]) ?? false;
    }

    public void Shadow(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Shadow = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Shadow = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetOrientation(CacheKey key, out ArgbColor? value, object[] args)
    {
        value = (key as BodyResult).options.Orientation;
        return value.HasValue;
    }

    public ArgbColor Orientation()
    {
        // Unset Orientation resolves to ArgbColor.Default2.
        return this.Resolve(new ContentResolver<ArgbColor?>(BodyResult.TryGetOrientation), new object[0]) ?? ArgbColor.Default2;
    }

    public void Orientation(ArgbColor value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Orientation = new ArgbColor?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Orientation = new ArgbColor?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetHighlight(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Highlight;
        return value.HasValue;
    }

    public bool Highlight()
    {
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetHighlight), new object[0]) ?? false;
    }

    public void Highlight(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Highlight = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Highlight = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetScale(CacheKey key, out double? value, object[] args)
    {
        value = (key as BodyResult).options.Scale;
        return value.HasValue;
    }

    public double Scale()
    {
        // Unset Scale resolves to 0.0.
        return this.Resolve(new ContentResolver<double?>(BodyResult.TryGetScale), new object[0]) ?? 0.0;
    }

    public void Scale(double value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Scale = new double?(Math.Max(0.0, Math.Min(1638.0, value)));
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            // In this branch the value is clamped to the range 0 through 1638. For example, 2000
            // is stored as 1638, -3 as 0, and 12.5 unchanged.
            this.options.Scale = new double?(Math.Max(0.0, Math.Min(1638.0, value)));
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    /// <summary>
    /// The three culture helpers share one rule: a null or whitespace name counts as unset.
    /// </summary>
    private static bool TryGetUiCulture(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.UiCulture;
        return !string.IsNullOrWhiteSpace(value);
    }

    private static bool TryGetDataCulture(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.DataCulture;
        return !string.IsNullOrWhiteSpace(value);
    }

    private static bool TryGetFormatCulture(CacheKey key, out string value, object[] args)
    {
        value = (key as BodyResult).options.FormatCulture;
        return !string.IsNullOrWhiteSpace(value);
    }

    internal string UiCulture()
    {
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetUiCulture), new object[0]) ?? string.Empty;
    }

    internal void UiCulture(string culture)
    {
        // Only null is mapped to empty here. Whitespace is stored as given, and TryGetUiCulture
        // still reports it as unset.
        string normalized = culture == null ? string.Empty : culture;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.UiCulture = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.UiCulture = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    internal string DataCulture()
    {
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetDataCulture), new object[0]) ?? string.Empty;
    }

    internal void DataCulture(string culture)
    {
        // Null becomes empty and any other text is stored unchanged.
        string normalized = culture == null ? string.Empty : culture;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.DataCulture = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.DataCulture = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    internal string FormatCulture()
    {
        return this.Resolve(new ContentResolver<string>(BodyResult.TryGetFormatCulture), new object[0]) ?? string.Empty;
    }

    internal void FormatCulture(string culture)
    {
        // Null becomes empty and any other text is stored unchanged.
        string normalized = culture == null ? string.Empty : culture;
        string text = normalized;
        if (this.options.GetPool() == null)
        {
            this.options.FormatCulture = text;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.FormatCulture = text;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    /// <summary>
    /// Picks the first non-empty name among UiCulture, DataCulture and FormatCulture, in that
    /// order, and otherwise the invariant culture. For example, with UiCulture empty and
    /// DataCulture set to fr-FR, the French culture is returned. An unknown name makes
    /// GetCultureInfo throw, and the catch returns the invariant culture without trying the later
    /// names.
    /// </summary>
    public CultureInfo GetCulture()
    {
        try
        {
            return !string.IsNullOrEmpty(this.UiCulture()) ? CultureInfo.GetCultureInfo(this.UiCulture()) : (!string.IsNullOrEmpty(this.DataCulture()) ? CultureInfo.GetCultureInfo(this.DataCulture()) : (!string.IsNullOrEmpty(this.FormatCulture()) ? CultureInfo.GetCultureInfo(this.FormatCulture()) : CultureInfo.InvariantCulture));
        }
        catch
        {
            return CultureInfo.InvariantCulture;
        }
    }

    /// <summary>
    /// Writes the culture's Name into all three culture settings, so GetCulture afterwards finds it
    /// through UiCulture. A null culture clears all three to empty.
    /// </summary>
    public void SetCulture(CultureInfo culture)
    {
        if (this.options.GetPool() == null)
        {
            string name = culture == null ? string.Empty : culture.Name;
            this.options.UiCulture = name;
            this.options.DataCulture = name;
            this.options.FormatCulture = name;
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            // The name is computed after cloning and is written to the clone, so the pooled
            // instance is never touched.
            string name = culture == null ? string.Empty : culture.Name;
            this.options.UiCulture = name;
            this.options.DataCulture = name;
            this.options.FormatCulture = name;
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetPinned(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Pinned;
        return value.HasValue;
    }

    public bool Pinned()
    {
        // Unset Pinned resolves to false.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetPinned), new object[0]) ?? false;
    }

    public void Pinned(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Pinned = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Pinned = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetWeight(CacheKey key, out double? value, object[] args)
    {
        value = (key as BodyResult).options.Weight;
        return value.HasValue;
    }

    public double Weight()
    {
        // Unset Weight resolves to 0.0.
        return this.Resolve(new ContentResolver<double?>(BodyResult.TryGetWeight), new object[0]) ?? 0.0;
    }

    public void Weight(double value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Weight = new double?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Weight = new double?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetLocked(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Locked;
        return value.HasValue;
    }

    public bool Locked()
    {
        // Unset Locked resolves to false.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetLocked), new object[0]) ?? false;
    }

    public void Locked(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Locked = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Locked = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetPageSize(CacheKey key, out int? value, object[] args)
    {
        value = (key as BodyResult).options.PageSize;
        return value.HasValue;
    }

    public int PageSize()
    {
        // Unset page size resolves to 100.
        return this.Resolve(new ContentResolver<int?>(BodyResult.TryGetPageSize), new object[0]) ?? 100;
    }

    public void PageSize(int value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.PageSize = new int?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.PageSize = new int?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetTimeout(CacheKey key, out double? value, object[] args)
    {
        value = (key as BodyResult).options.Timeout;
        return value.HasValue;
    }

    public double Timeout()
    {
        // Unset timeout resolves to 10.0.
        return this.Resolve(new ContentResolver<double?>(BodyResult.TryGetTimeout), new object[0]) ?? 10.0;
    }

    public void Timeout(double value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Timeout = new double?(Math.Max(1.0, value));
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            // This branch enforces a floor of 1.0. For example, 0.25 is stored as 1.0 while 30
            // stays 30.
            this.options.Timeout = new double?(Math.Max(1.0, value));
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetDebug(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Debug;
        return value.HasValue;
    }

    public bool Debug()
    {
        // Unset Debug resolves to false.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetDebug), new object[0]) ?? false;
    }

    public void Debug(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Debug = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Debug = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetRatio(CacheKey key, out double? value, object[] args)
    {
        value = (key as BodyResult).options.Ratio;
        return value.HasValue;
    }

    public double Ratio()
    {
        // Unset Ratio resolves to 0.0.
        return this.Resolve(new ContentResolver<double?>(BodyResult.TryGetRatio), new object[0]) ?? 0.0;
    }

    public void Ratio(double value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Ratio = new double?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Ratio = new double?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetAutoload(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Autoload;
        return value.HasValue;
    }

    public bool Autoload()
    {
        // Unset Autoload resolves to false.
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetAutoload), new object[0]) ?? false;
    }

    public void Autoload(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Autoload = new bool?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Autoload = new bool?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetExpanded(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Expanded;
        return value.HasValue;
    }

    public bool Expanded()
    {
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetExpanded), new object[0]) ?? false;
    }

    /// <summary>
    /// Setting Expanded to true also writes Collapsed as false, while setting it to false leaves
    /// Collapsed untouched. For example, with Collapsed true, Expanded(true) leaves Expanded true
    /// and Collapsed false.
    /// </summary>
    public void Expanded(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Expanded = new bool?(value);
            // The early return skips the Collapsed write when value is false.
            if (!value)
                return;
            this.options.Collapsed = new bool?(false);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Expanded = new bool?(value);
            // The pooled branch applies the same rule to the clone before interning, so only one
            // interned instance results.
            if (value)
                this.options.Collapsed = new bool?(false);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetCollapsed(CacheKey key, out bool? value, object[] args)
    {
        value = (key as BodyResult).options.Collapsed;
        return value.HasValue;
    }

    public bool Collapsed()
    {
        return this.Resolve(new ContentResolver<bool?>(BodyResult.TryGetCollapsed), new object[0]) ?? false;
    }

    /// <summary>
    /// Mirrors Expanded: Collapsed true forces Expanded false, and Collapsed false leaves Expanded
    /// as it was.
    /// </summary>
    public void Collapsed(bool value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Collapsed = new bool?(value);
            if (!value)
                return;
            this.options.Expanded = new bool?(false);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Collapsed = new bool?(value);
            // The extra write happens on the clone before Intern, so the pool only sees the
            // combined result.
            if (value)
                this.options.Expanded = new bool?(false);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetFallback(CacheKey key, out ArgbColor? value, object[] args)
    {
        value = (key as BodyResult).options.Fallback;
        return value.HasValue;
    }

    public ArgbColor Fallback()
    {
        // An unset Fallback resolves to DefaultMode(), which itself falls back to
        // ArgbColor.Default2, so the result is never left unset.
        ArgbColor? nullable = this.Resolve(new ContentResolver<ArgbColor?>(BodyResult.TryGetFallback), new object[0]);
        return nullable.HasValue ? nullable.GetValueOrDefault() : this.DefaultMode();
    }

    public void Fallback(ArgbColor value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Fallback = new ArgbColor?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Fallback = new ArgbColor?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    private static bool TryGetLayout(CacheKey key, out LayoutKind? value, object[] args)
    {
        value = (key as BodyResult).options.Layout;
        return value.HasValue;
    }

    public LayoutKind Layout()
    {
        // Unset Layout resolves to the enum's default value.
        return this.Resolve(new ContentResolver<LayoutKind?>(BodyResult.TryGetLayout), new object[0]) ?? default(LayoutKind);
    }

    public void Layout(LayoutKind value)
    {
        if (this.options.GetPool() == null)
        {
            this.options.Layout = new LayoutKind?(value);
        }
        else
        {
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            this.options.Layout = new LayoutKind?(value);
            this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
            this.options.Seal();
            previous.Release();
        }
    }

    /// <summary>
    /// The copy shares the same profile reference but gets its own clone of the settings. No Apply
    /// is called, so the clone is not interned here.
    /// </summary>
    public BodyResult Copy()
    {
        BodyResult copy = new BodyResult();
        copy.Profile(this.Profile());
        copy.options = this.options.Clone();
        return copy;
    }

    /// <summary>
    /// Releases the current settings before discarding them, then starts from a fresh object. Apply
    /// then interns it if a context is present, or clones it otherwise.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        this.options.Release();
        this.options = new ShapeOptions();
        this.Apply();
    }

    /// <summary>
    /// Two instances are equal when their settings compare equal and their profiles are the same
    /// reference, both null, or equal by Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!(obj is BodyResult))
            return false;
        if (this == obj)
            return true;
        BodyResult other = (BodyResult)obj;
        // The settings comparison uses the settings object's own Equals, so two distinct objects
        // holding the same values can match.
        if (!other.options.Equals((object)this.options))
            return false;
        // The null check guards the Equals call. If this side has no profile but the other has
        // one, the reference test fails, the null test short-circuits, and the result is false.
        return this.Profile() == other.Profile() || this.Profile() != null && this.Profile().Equals((object)other.Profile());
    }

    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

    /// <summary>
    /// Brings the settings into line with whether a context exists: pooled when attached, a private
    /// clone when detached.
    /// </summary>
    internal override void Apply()
    {
        if (this.GetContext() != null)
        {
            if (this.options.GetPool() == null)
            {
                // First attachment: unpooled settings are interned into the pool of the context's
                // cache and sealed against further edits.
                this.options = (ShapeOptions)this.GetContext().GetCache().GetPool().Intern(this.options);
                this.options.Seal();
            }
            else
            {
                CacheEntry2 previous = this.options;
                // Already pooled: they are re-interned into their own pool, and the previous
                // reference is released once the new one is held.
                this.options = (ShapeOptions)previous.GetPool().Intern(this.options);
                this.options.Seal();
                previous.Release();
            }
        }
        else
        {
            // Without a context, the current reference is released and replaced by a clone that
            // this element alone holds.
            CacheEntry2 previous = this.options;
            this.options = this.options.Clone();
            previous.Release();
        }
    }

    /// <summary>
    /// Builds a counterpart for a clone operation. The profile is mapped into the target through
    /// context.Translate, the settings are cloned, and the choice sets named by the four text
    /// settings are copied from the source scope to the target scope.
    /// </summary>
    internal override CacheKey CloneFor(CloneContext context)
    {
        BodyResult result = new BodyResult();
        if (this.Profile() != null)
        {
            // A profile of its own is always translated, whatever the owner is.
            result.Profile((LabelNode)context.Translate((DocumentComponent)this.Profile()));
        }
        else if (base.GetOwner() is BlockElement || base.GetOwner() is BlockCollection)
        {
            // With no profile of its own, an element owned by a BlockElement or BlockCollection
            // takes the source scope's label, translated. This happens only when that label
            // differs from the one already in the target scope; a missing or equal label leaves
            // the profile null.
            LabelNode label = context.GetSourceScope().Find<LabelNode>(ComponentKey.Label);
            if (label != null && !label.Equals((object)context.GetTargetScope().Find<LabelNode>(ComponentKey.Label)))
                result.Profile((LabelNode)context.Translate((DocumentComponent)label));
        }
        result.options = this.options.Clone();
        // Locale, Region, Timezone and Encoding are each used as a key. A matching choice set in
        // the source scope overwrites any entry with that key in the target. After ApplyTags all
        // four hold the same key, so the same set is written four times.
        foreach (string name in new string[4]
        {
      this.options.Locale,
      this.options.Region,
      this.options.Timezone,
      this.options.Encoding
        })
        {
            string key = name;
            ChoiceSet choices;
            if (context.GetSourceScope().GetChoiceSets().TryGet(key, out choices))
                context.GetTargetScope().GetChoiceSets()[key] = choices;
        }
        return (CacheKey)result;
    }

    /// <summary>
    /// Gives the settings reference back when the object is collected. The null check skips this if
    /// the reference was already cleared.
    /// </summary>
    ~BodyResult()
    {
        if (this.options == null)
            return;
        this.options.Release();
        this.options = (ShapeOptions)null;
    }
}
