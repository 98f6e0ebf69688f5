/*
 * Abstract base for a decoding stage that keeps its owner, index, layout and settings and is given
 * a DataSink later through SetTarget. Create checks the configuration keys, parses a CurveSpec
 * from one entry, stores a ParsedSpec on the caller's settings, and returns a FilterStage built
 * from these.
 */
using System;
using System.IO;

internal abstract class SourceBase : BaseDecoder
{
  internal Layout layout;
  internal DataSink sink;
  protected internal IMatrixWriter owner;
  protected internal ImageSettings settings;
  protected internal int index;

  public abstract void ApplyChanges();

  public SourceBase(IMatrixWriter owner, int index, Layout layout, ImageSettings settings)
    : base(owner)
  {
    this.owner = owner;
    this.settings = settings;
    this.index = index;
    this.layout = layout;
  }

  /// <summary>
  /// Two rows of decoded names; the first entry of the second row comes from the same resource as
  /// the key Create reads for the curve text.
  /// </summary>
  private static readonly string[][] nameTable = new string[2][]
  {
    new string[4]
    {
      ResourceStringDecoder.GetString(508054928),
      ResourceStringDecoder.GetString(508066717),
      ResourceStringDecoder.GetString(508066504),
      null
    },
    new string[4]
    {
      ResourceStringDecoder.GetString(508061466),
      ResourceStringDecoder.GetString(508061672),
      ResourceStringDecoder.GetString(508061602),
      ResourceStringDecoder.GetString(508059791)
    }
  };

  public virtual void SetTarget(DataSink sink) => this.sink = sink;

  public virtual int GetIndex() => this.index;

  public static string[][] GetNameTable() => SourceBase.nameTable;

  public static SourceBase Create(IMatrixWriter owner, ConfigCollection config, float scale, Layout layout, ImageSettings settings)
  {
    // Unknown keys are checked before any parsing, against ConfigCollection.FirstColumn of the
    // table.
    config.CheckUnknownKeys('A', ConfigCollection.FirstColumn(SourceBase.nameTable));
    CurveSpec spec = SourceBase.ParseCurve(config.fMFgZ(ResourceStringDecoder.GetString(508061466)), scale);
    int num1 = settings.N;
    int num2 = settings.H;
    int num3 = spec.QzFgZ();
    // Writes the new ParsedSpec into settings.v before the FilterStage exists; spec.QzFgZ()
    // supplies the third argument.
    settings.v = new ParsedSpec(num1, num2, num3, settings.D, (byte) 2, config);
    return new FilterStage(owner, spec, layout, settings, config);
  }

  /// <summary>
  /// Reads tokens until O is -1. A -2 token is a number with its value in k, 43 is '+', and a -3
  /// token is allowed only as the last token. Each number is held until the next token shows
  /// whether it has a '+' partner, so "3 5+2 7" gives QzFgZ(3,0), QzFgZ(5,2), QzFgZ(7,0).
  /// </summary>
  private static CurveSpec ParseCurve(string text, float scale)
  {
    CurveSpec spec = new CurveSpec(scale);
    BitHelpers.Tokenizer tokenizer = new BitHelpers.Tokenizer(new StringReader(text));
    tokenizer.DFgZ(false);
    try
    {
      tokenizer.DFgC();
    }
    catch (IOException)
    {
      throw new Exception(ResourceStringDecoder.GetString(508060519));
    }
    bool hasValue = false;
    bool plusPending = false;
    float value = 0.0f;
    while (tokenizer.O != -1)
    {
      int token = tokenizer.O;
      if (token == -3)
      {
        try
        {
          tokenizer.DFgC();
        }
        catch (IOException)
        {
          throw new Exception(ResourceStringDecoder.GetString(508060519));
        }
        if (tokenizer.O != -1)
          throw new ArgumentException(ResourceStringDecoder.GetString(508060624));
      }
      else if (token == -2)
      {
        if (plusPending)
        {
          try
          {
            // The '+' operand is truncated to int, while the held value stays a float.
            spec.QzFgZ(value, (int) tokenizer.k);
          }
          catch (ArgumentException ex)
          {
            throw new ArgumentException(ResourceStringDecoder.GetString(508060452) + ex.Message);
          }
          hasValue = false;
          plusPending = false;
        }
        else
        {
          if (hasValue)
          {
            try
            {
              spec.QzFgZ(value, 0);
            }
            catch (ArgumentException ex)
            {
              throw new ArgumentException(ResourceStringDecoder.GetString(508060452) + ex.Message);
            }
          }
          value = (float) tokenizer.k;
          hasValue = true;
        }
      }
      else if (token == 43)
      {
        // A '+' needs a held number and no '+' already waiting, so "+3" and "3++4" throw.
        if (!hasValue || plusPending)
          throw new ArgumentException(ResourceStringDecoder.GetString(508060422));
        plusPending = true;
      }
      else
      {
        throw new ArgumentException(ResourceStringDecoder.GetString(508060557));
      }
      try
      {
        tokenizer.DFgC();
      }
      catch (IOException)
      {
        throw new Exception(ResourceStringDecoder.GetString(508060519));
      }
    }
    // A trailing '+' throws; otherwise the last held number is flushed with a 0 partner.
    if (plusPending)
      throw new ArgumentException(ResourceStringDecoder.GetString(508060557));
    if (hasValue)
    {
      try
      {
        spec.QzFgZ(value, 0);
      }
      catch (ArgumentException ex)
      {
        throw new ArgumentException(ResourceStringDecoder.GetString(508060452) + ex.Message);
      }
    }
    return spec;
  }
}
