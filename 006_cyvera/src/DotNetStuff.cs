/*
 * Holds a set of internal types: a custom event with a detail payload, validated size pairs, a
 * keyed set of package items that builds a gray-styled page item on demand, colors backed by an
 * enumeration text map, sections with page setup and paint options, a meter-style element whose
 * readings are clamped to its range, a growable char buffer, an ellipse path segment, a CSS rule
 * holding match conditions, and a coefficient controller that feeds image blocks to an entropy
 * encoder. Most of these types stand alone. The coefficient controller is the one with a required
 * call order. Construct it buffered or unbuffered, call SetMode, then call Process once per row
 * group. When Process returns false, call it again later with the same input, and it resumes at
 * the unit where it stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

[TagAttribute( "CustomEvent" )]
internal sealed class CustomEvent
: ElementNode
{
    /// <summary>
    /// Set only through InitCustomEvent, so an event made with the parameterless constructor keeps
    /// a null detail until it is initialised.
    /// </summary>
    private object detail;

    public CustomEvent()
    {
    }

    [ConstructorOnlyAttribute]
    [VersionAttribute( 1, true )]
    public CustomEvent( string type, bool bubbles = false, bool cancelable = false, object detail = null )
    {
        // Routes through the same initialiser that script-facing callers use, so the base event
        // fields and the detail are always set together.
        this.InitCustomEvent( type, bubbles, cancelable, detail );
    }

    [TagAttribute( "detail" )]
    public object Detail
    {
        get
        {
            return this.detail;
        }
        private set
        {
            this.detail = value;
        }
    }

    [TagAttribute( "initCustomEvent" )]
    public void InitCustomEvent( string type, bool bubbles, bool cancelable, object detail )
    {
        // The base event state is set first, then the payload. A second call re-initialises both
        // and replaces any earlier detail.
        this.InitEvent( type, bubbles, cancelable );
        this.Detail = detail;
    }
}

/// <summary>
/// An immutable width and height pair. Construction rejects negative values, so every instance
/// holds sizes of zero or more.
/// </summary>
internal readonly struct Dimensions
: IEquatable<Dimensions>
{
    private readonly double height;
    private readonly double width;

    public Dimensions( double width, double height )
    {
        // Each value goes through LiteralParser.EnsureFinite before the sign test, and only then
        // is it stored.
        LiteralParser.EnsureFinite( width );
        LiteralParser.EnsureFinite( height );
        // Zero is allowed; only values below zero throw. For example, (0, 5) is accepted and (-1,
        // 5) throws with the width's name, the value and 0 as the bound.
        if( (width) < 0d )
        {
            throw ExceptionFactory.OutOfRangeWithIndex( new object[]{ ResourceStringDecoder.GetString( 508185329 ), width, 0 } );
        }
        if( (height) < 0d )
        {
            throw ExceptionFactory.OutOfRangeWithIndex( new object[]{ ResourceStringDecoder.GetString( 508185341 ), height, 0 } );
        }
        this.width = width;
        this.height = height;
    }

    public double Height()
    {
        return this.height;
    }

    public double Width()
    {
        return this.width;
    }

    public bool Equals( Dimensions other )
    {
        // Compares the doubles exactly, with no tolerance, so 10.0 and 10.0000001 are treated as
        // different sizes.
        return ( ( ( this.Width() ) == ( other.Width() ) ) && ( ( this.Height() ) == ( other.Height() ) ) );
    }

    public override bool Equals( object obj )
    {
        if( obj is Dimensions )
        {

            Dimensions other = (Dimensions)obj;
            return this.Equals( other );
        }
        return false;
    }

    public override int GetHashCode()
    {
        // Combines the hashes of both sides, so sizes that are equal under Equals always hash the
        // same.
        return HashCombiner.HashOf( new int[]{ this.Width().GetHashCode(), this.Height().GetHashCode() } );
    }

    public override string ToString()
    {
        return global::System.String.Format( ResourceStringDecoder.GetString( 508157749 ), (object)( this.Width() ), (object)( this.Height() ) );
    }

    /// <summary>
    /// Both operators delegate to Equals, so == and Equals never disagree.
    /// </summary>
    public static bool operator ==(Dimensions left, Dimensions right)
    {
        return ( left.Equals( right ) );
    }

    public static bool operator !=(Dimensions left, Dimensions right)
    {
        return !( left.Equals( right ) );
    }
}

/// <summary>
/// Maps keys to package items for one owning document. New items are always stored under the key
/// they are given when they are built.
/// </summary>
internal sealed class MailMergeSettings
: Dictionary<string, PackageItem>
{
    private readonly DocumentModel owner;

    public MailMergeSettings( DocumentModel owner )
    {
        this.owner = owner;
    }

    public DocumentModel GetOwner()
    {
        return this.owner;
    }

    public PackageItem FindOrCreatePage( string id )
    {
        // An existing item is reused only when every test holds: the expected group, type and
        // kind, exactly one content entry, that entry a BlockCollection, and its inline text equal
        // to id. Repeated calls with the same id therefore return the same item and add nothing.
        PackageItem item = this.Values.FirstOrDefault( candidate =>
            candidate.GetGroups().Any( group => global::System.String.Equals( group, ResourceStringDecoder.GetString( 508124868 ) ) )
            && candidate.GetTypes().Any( type => global::System.String.Equals( type, ResourceStringDecoder.GetString( 508189080 ) ) )
            && global::System.String.Equals( candidate.GetKind(), ResourceStringDecoder.GetString( 508167420 ) )
            && ( candidate.GetContent().Count == 1 )
            && ( candidate.GetContent()[0] is BlockCollection )
            && global::System.String.Equals( ((BlockCollection)candidate.GetContent()[0]).GetInlines().GetText().ToString(), id ) );
        if( item != null )
        {
            return item;
        }
        item = new PackageItem( this.GetOwner() );

        // Looks up a named style in the owner's context. If it is missing, a gray (128,128,128)
        // label style based on the document's character style is created and registered, so later
        // calls find it.
        DocumentComponent style = this.GetOwner().GetContext().Find( ResourceStringDecoder.GetString( 508124883 ) );
        if( style == null )
        {
            style = new LabelNode( ResourceStringDecoder.GetString( 508124883 ) );
            style.SetBase( this.GetOwner().GetComponent<LabelNode>( ComponentKey.CharacterStyle ) );
            ((LabelNode)style).GetPayload().DefaultMode( new ArgbColor( 128, 128, 128 ) );
            this.GetOwner().GetContext().Register( style );
        }
        else if( !( style is LabelNode ) )
        {
            style = null;
        }

        BodyResult format = new BodyResult();
        if( style != null )
        {
            format.Profile( (LabelNode)style );
        }
        else
        {
            format.DefaultMode( new ArgbColor( 128, 128, 128 ) );
        }
        // The new item holds a single BlockCollection with one text element holding id. That
        // matches the shape the search above looks for, so the next call with the same id finds
        // this item.
        item.GetContent().Add( new BlockCollection( this.GetOwner(), new BlockElement[]{
            new TextElement2( this.GetOwner(), id, format )
        } ) );
        item.SetName( ResourceStringDecoder.GetString( 508124841 ) );
        item.SetKind( ResourceStringDecoder.GetString( 508167420 ) );
        item.GetGroups().Add( ResourceStringDecoder.GetString( 508124868 ) );
        item.GetTypes().Add( ResourceStringDecoder.GetString( 508189080 ) );

        // The identifier embeds a fresh upper-case GUID between two fixed strings, so it differs
        // on every creation, even for the same id.
        item.SetIdentifier( global::System.String.Concat( ResourceStringDecoder.GetString( 508195089 ),
            Guid.NewGuid().ToString().ToUpperInvariant(),
            ResourceStringDecoder.GetString( 508195081 ) ) );

        // The key is derived from hashes of id, name and kind. Dictionary.Add throws if another
        // entry already uses the resulting key.
        item.SetKey( global::System.String.Concat( ResourceStringDecoder.GetString( 508124855 ),
            HashCombiner.HashOf( new int[]{ id.GetHashCode(), item.GetName().GetHashCode(), item.GetKind().GetHashCode() } ).ToString() ) );

        this.Add( item.GetKey(), item );
        return item;
    }

    /// <summary>
    /// Builds a new collection owned by the context's target scope. It keeps every key and stores
    /// each item's CopyWith result for that context.
    /// </summary>
    public MailMergeSettings CopyWith( CloneContext context )
    {
        MailMergeSettings copy = new MailMergeSettings( context.GetTargetScope() );
        foreach( KeyValuePair<string, PackageItem> entry in this )
        {
            copy.Add( entry.Key, entry.Value.CopyWith( context ) );
        }
        return copy;
    }
}

/// <summary>
/// Wraps an ArgbColor so that only colours known to EnumTextMap are kept; anything else becomes
/// ArgbColor.Default2.
/// </summary>
internal struct ColorValue3
{
    private ArgbColor color;

    /// <summary>
    /// Never assigned, so it holds the struct's default colour field.
    /// </summary>
    public static readonly ColorValue3 Default;

    public static implicit operator ColorValue3( ArgbColor color )
    {
        ColorValue3 value;
        // An unknown colour is replaced rather than rejected, so this conversion never fails on
        // its input value.
        value.color = ( EnumTextMap.ContainsValue( color ) ? color : ArgbColor.Default2 );
        return value;
    }

    public static implicit operator ColorValue3( string text )
    {
        ColorValue3 value;
        // Text goes through EnumTextMap.ParseValue with no fallback applied here, so the result is
        // whatever ParseValue returns for that text.
        value.color = EnumTextMap.ParseValue( text );
        return value;
    }

    public static explicit operator ArgbColor( ColorValue3 value )
    {
        return value.color;
    }

    public override string ToString()
    {
        return EnumTextMap.ToText( this.color );
    }
}

internal sealed partial class LayoutState2
{
    private readonly int extent;
    private readonly ItemCollection layout;
    private readonly AxisView horizontalAxis;
    private readonly AxisView verticalAxis;

    /// <summary>
    /// Captures the content's owner, declared length and filters once. It also opens two axis views
    /// over the same content, one with OpenShare.Read and one with OpenShare.None.
    /// </summary>
    public LayoutState2( XmlBinaryContent content )
    {
        this.root = content.Owner();
        this.extent = content.DeclaredLength();
        this.layout = content.Filters();
        this.horizontalAxis = new AxisView( content, OpenShare.Read );
        this.verticalAxis = new AxisView( content, OpenShare.None );
    }

    public PdfDictionary GetRoot()
    {
        return this.root;
    }

    public int GetExtent()
    {
        return this.extent;
    }

    public ItemCollection GetLayout()
    {
        return this.layout;
    }

    public AxisView GetHorizontalAxis()
    {
        return this.horizontalAxis;
    }

    public AxisView GetVerticalAxis()
    {
        return this.verticalAxis;
    }
}

/// <summary>
/// A closed set of two values. The constructor is private, so only the two static instances exist,
/// and equality can use reference identity.
/// </summary>
internal sealed class StatusKind
: IEquatable<StatusKind>
{
    private string text;

    /// <summary>
    /// Each instance's text comes from a decoded resource string and is what ToString and
    /// GetHashCode use.
    /// </summary>
    private static readonly StatusKind first = new StatusKind{ text = ResourceStringDecoder.GetString( 508451027 ) };
    private static readonly StatusKind second = new StatusKind{ text = ResourceStringDecoder.GetString( 508451039 ) };

    private StatusKind()
    {
    }

    public static StatusKind GetFirst()
    {
        return StatusKind.first;
    }

    public static StatusKind GetSecond()
    {
        return StatusKind.second;
    }

    public bool Equals( StatusKind other )
    {
        // Reference comparison suffices because no other instances can be created. Passing null
        // gives false.
        return ( object.ReferenceEquals( this, other ) );
    }

    public override bool Equals( object obj )
    {
        return this.Equals( obj as StatusKind );
    }

    public override int GetHashCode()
    {
        // Consistent with Equals only because each instance is unique; two distinct objects with
        // equal text cannot arise.
        return this.text.GetHashCode();
    }

    public override string ToString()
    {
        return this.text;
    }

    public static bool operator ==(StatusKind left, StatusKind right)
    {
        // Handles null on either side. Two nulls are equal, and a null against an instance is not.
        if( (object)left != null )
        {
            return ( left.Equals( right ) );
        }
        return (object)right == null;
    }

    public static bool operator !=(StatusKind left, StatusKind right)
    {
        return !( left == right );
    }
}

internal sealed partial class Section2
: ChildElement, ContainerNode2
{
    private PageSetup options;
    private StreamOptions fill;
    private StreamOptions stroke;

    public Section2( DocumentModel document )
    :   base( document )
    {
        // Starts with no allowed element kinds in the stack; the block constructors below fill it
        // through GetChildren().Add.
        this.children = new ElementStack( this, new ElementKind2[]{} );
        this.options = new PageSetup();
        // Fill and stroke are taken from Clone() on the document's numbering-definition defaults,
        // not from the default objects themselves.
        this.fill = ( document.GetNumberingDefinitions().GetDefaultFill().Clone() );
        this.stroke = ( document.GetNumberingDefinitions().GetDefaultStroke().Clone() );
        // The part collection is created with this section as its owner, alongside the child
        // stack. GetCollections exposes both.
        this.parts = new PartCollection( this );
    }

    public Section2( DocumentModel document, params BlockNode[] blocks )
    : this( document )
    {
        foreach( BlockNode block in blocks )
        {
            this.GetChildren().Add( block );
        }
    }

    public Section2( DocumentModel document, IEnumerable<BlockNode> blocks )
    : this( document )
    {
        foreach( BlockNode block in blocks )
        {
            this.GetChildren().Add( block );
        }
    }

    public override ElementKind2 ElementKind()
    {
        return ElementKind2.Section;
    }

    public RootCollection GetParent()
    {
        return this.parent as RootCollection;
    }

    public ElementStack GetChildren()
    {
        return this.children;
    }

    public PageSetup GetOptions()
    {
        return this.options;
    }

    public void SetOptions( PageSetup options )
    {
        // A null page setup throws ArgumentNullException, so GetOptions never returns null after
        // construction.
        if( ( options ) == ( null ) )
        {
            throw new ArgumentNullException();
        }
        // The new setup is told its owner before it is stored.
        options.SetOwner( this );
        this.options = ( options );
    }

    public StreamOptions GetFill()
    {
        return this.fill;
    }

    /// <summary>
    /// Internal and unchecked, unlike SetOptions, so a caller could store null here.
    /// </summary>
    internal void SetFill( StreamOptions fill )
    {
        this.fill = ( fill );
    }

    public StreamOptions GetStroke()
    {
        return this.stroke;
    }

    internal void SetStroke( StreamOptions stroke )
    {
        this.stroke = ( stroke );
    }

    public PartCollection GetPathState()
    {
        return this.parts;
    }

    internal override NodeRange ResolveChild( ChildElement child, NodePosition position )
    {
        // Nested sections defer to the base resolution. Block-level children are located in the
        // child stack. Every other child goes to ResolveDefault.
        if( child is Section2 )
        {
            return base.ResolveChild( child, position );
        }
        if( child is BlockElement || child is BlockNode || child is ElementItem || child is ArrayNode )
        {
            return this.GetChildren().Locate( child, position );
        }
        return this.ResolveDefault( child, position );
    }

    /// <summary>
    /// Options, fill and stroke are always duplicated. Children and parts are copied only for a
    /// deep clone, so a shallow copy starts with empty collections.
    /// </summary>
    protected override ChildElement Clone( bool deep )
    {
        Section2 copy = new Section2( base.GetDocument() );
        // Goes through SetOptions, so the copied setup is re-owned by the new section.
        copy.SetOptions( this.GetOptions().CloneSetup() );
        copy.fill = ( this.GetFill().Clone() );
        copy.stroke = ( this.GetStroke().Clone() );
        if( deep )
        {
            foreach( BlockNode block in this.GetChildren() )
            {
                copy.GetChildren().Add( block.Copy( true ) );
            }
            foreach( PartContainer part in this.GetPathState() )
            {
                copy.GetPathState().Add( part.Clone( true ) );
            }
        }
        return copy;
    }

    public Section2 Copy( bool deep )
    {
        return (Section2)this.Clone( deep );
    }

    /// <summary>
    /// Same steps as Clone, but the copy is created in the context's target scope, and children and
    /// parts are cloned through the context so references resolve there.
    /// </summary>
    internal override ChildElement CloneFor( CloneContext context, bool deep )
    {
        Section2 copy = new Section2( context.GetTargetScope() );
        copy.SetOptions( this.GetOptions().CloneSetup() );
        copy.fill = ( this.GetFill().Clone() );
        copy.stroke = ( this.GetStroke().Clone() );
        if( deep )
        {
            foreach( BlockNode block in this.GetChildren() )
            {
                copy.GetChildren().Add( (BlockNode)block.CloneFor( context, true ) );
            }
            foreach( PartContainer part in this.GetPathState() )
            {
                copy.GetPathState().Add( (PartContainer)part.CloneCore( context, true ) );
            }
        }
        return copy;
    }

    IEnumerable<ElementCollection> ContainerNode2.GetCollections()
    {
        return new ElementCollection[]{ this.children, this.parts };
    }
}

/// <summary>
/// A meter-like element whose numeric readings come from attributes and are always clamped to a
/// consistent range when read.
/// </summary>
internal sealed class RangedValue
: BaseRequest, IRangedValue, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IElementNode, ILabeled
{
    private readonly ChildCollection4 labels;

    public RangedValue( ContainerHandle handle, string prefix = null )
    :   base( handle, Defaults2.MeterTag, prefix, ElementFlags.None )
    {
        this.labels = new ChildCollection4();
    }

    public Container2 Data()
    {
        return this.labels;
    }

    /// <summary>
    /// Clamped into [MinValue, MaxValue], with 0 used when the attribute is absent. For example,
    /// min 0, max 10 and a value attribute of 15 reads as 10.
    /// </summary>
    public double Value()
    {
        return ( CoreExtensions.Clamp( IntConverter.ToDouble(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.Value), 0d), this.MinValue(), this.MaxValue() ) );
    }

    public void Value( double value )
    {
        // Written with the invariant culture so the attribute text always uses a dot decimal
        // separator, for example "2.5".
        PropertyAccessor.SetAttribute( this, CharsetKeywords.Value, value.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ), false );
    }

    public double MaxValue()
    {
        // Defaults to 1 and is never allowed below MinValue. For example, min 5 with a max
        // attribute of 2 reads as 5.
        return ( CoreExtensions.Clamp( IntConverter.ToDouble(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.Max), 1d), this.MinValue(), double.PositiveInfinity ) );
    }

    public void MaxValue( double value )
    {
        PropertyAccessor.SetAttribute( this, CharsetKeywords.Max, value.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ), false );
    }

    public double MinValue()
    {
        // The only reading that is not clamped; every other getter uses it as its lower bound.
        return ( IntConverter.ToDouble(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.Min), 0d) );
    }

    public void MinValue( double value )
    {
        PropertyAccessor.SetAttribute( this, CharsetKeywords.Min, value.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ), false );
    }

    public double LowerThreshold()
    {
        // Defaults to MinValue and is clamped into [MinValue, MaxValue].
        return ( CoreExtensions.Clamp( IntConverter.ToDouble(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.Low), this.MinValue()), this.MinValue(), this.MaxValue() ) );
    }

    public void LowerThreshold( double value )
    {
        PropertyAccessor.SetAttribute( this, CharsetKeywords.Low, value.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ), false );
    }

    public double UpperThreshold()
    {
        // Defaults to MaxValue and is clamped into [LowerThreshold, MaxValue], so it never falls
        // below the low threshold. For example, min 0, max 10, low 6 and high 4 read as 6.
        return ( CoreExtensions.Clamp( IntConverter.ToDouble(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.High), this.MaxValue()), this.LowerThreshold(), this.MaxValue() ) );
    }

    public void UpperThreshold( double value )
    {
        PropertyAccessor.SetAttribute( this, CharsetKeywords.High, value.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ), false );
    }

    public double MidPoint()
    {
        // Defaults to the centre of the range, for example (0 + 10) * 0.5 = 5, and is clamped into
        // [MinValue, MaxValue].
        return ( CoreExtensions.Clamp( IntConverter.ToDouble(PropertyAccessor.GetAttribute((ElementBase2)this, CharsetKeywords.Optimum), ( ( this.MaxValue() ) + ( this.MinValue() ) ) * 0.5 ), this.MinValue(), this.MaxValue() ) );
    }

    public void MidPoint( double value )
    {
        PropertyAccessor.SetAttribute( this, CharsetKeywords.Optimum, value.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ), false );
    }
}

/// <summary>
/// Public static fields rather than read-only ones, so any code can replace these defaults at run
/// time.
/// </summary>
internal static class FieldDefaults
{
    public static string Title = ResourceNames.PrimaryTitle;

    public static string[] Keywords = new string[]{ ResourceNames.PrimaryExtension };

    public static IContentProvider Policy = Catalog.DefaultProvider;

    public static INamed Handler = CodecRegistry.DefaultCodec;

    public static Level Level = Level.Basic;
}

internal static class AlternateDefaults2
{
    public static string Title = ResourceNames.AlternateTitle;

    public static string[] Keywords = new string[]{ ResourceNames.AlternateExtension };

    /// <summary>
    /// The policy is a combination of three codecs, unlike the single default provider above.
    /// </summary>
    public static IContentProvider Policy = Catalog.Combine( CodecRegistry.PrimaryCodec, CodecRegistry.SecondaryCodec, CodecRegistry.TertiaryCodec );

    /// <summary>
    /// No handler by default, so callers reading this must handle null.
    /// </summary>
    public static INamed Handler = null;

    public static Level Level = Level.Extended;

    public static string[] Tags = new string[]{ ResourceNames.AlternateTag1, ResourceNames.AlternateTag2, ResourceNames.AlternateTag3 };
}

internal static class ColorExtensions
{
    public static LayoutKind ToPresentation( this Alignment3 alignment )
    {
        // Only Center and End have their own mapping; every other alignment value becomes Start.
        switch( alignment )
        {
            case Alignment3.Center:
                return LayoutKind.Center;
            case Alignment3.End:
                return LayoutKind.End;
            default:
                return LayoutKind.Start;
        }
    }

    public static ArgbColor ToColor( this ColorEntry entry, double alpha )
    {
        double red, green, blue;
        // An entry that cannot report RGB components yields ArgbColor.Default2 instead of
        // throwing.
        if( !entry.TryGetRgb( out red, out green, out blue ) )
        {
            return ( ArgbColor.Default2 );
        }
        // Channels are expected as fractions scaled by 255, and the byte cast truncates. For
        // example, alpha 0.5 gives 127 (from 127.5), and red 1.0 gives 255.
        return ( new ArgbColor( (byte)( alpha * 255d ), (byte)( 255d * red ), (byte)( 255d * green ), (byte)( 255d * blue ) ) );
    }
}

/// <summary>
/// A growable char array with a separate used length. Positions from length up to capacity hold
/// stale data that ToString ignores.
/// </summary>
internal sealed class TextBuffer
{
    private char[] buffer;
    private int length;

    public TextBuffer( int capacity )
    {
        // Capacity is never below 16, so new TextBuffer(4) still allocates 16 chars.
        this.buffer = new char[Math.Max( 16, capacity )];
        this.length = 0;
    }

    public TextBuffer()
    : this( 16 )
    {
    }

    public TextBuffer( char value )
    : this()
    {
        this.Append( value );
    }

    public TextBuffer( char[] value )
    : this()
    {
        this.Append( value );
    }

    public char this[int index]
    {
        get
        {
            // Indexes the raw array, so an index between length and capacity returns leftover data
            // instead of throwing.
            return this.buffer[index];
        }
    }

    public int GetLength()
    {
        return this.length;
    }

    public int GetCapacity()
    {
        return this.buffer.Length;
    }

    /// <summary>
    /// Returns the live internal array, not a copy. A later growth replaces it, so a caller holding
    /// the old reference will not see later changes.
    /// </summary>
    public char[] GetBuffer()
    {
        return this.buffer;
    }

    public void Append( char value )
    {
        this.EnsureCapacity( ( this.length + 1 ) );
        this.buffer[this.length] = value;
        this.length++;
    }

    public void Append( char[] value )
    {
        this.EnsureCapacity( ( this.length + value.Length ) );
        // Buffer.BlockCopy counts bytes, so char offsets and counts are doubled. For example,
        // appending 3 chars at length 5 copies 6 bytes to byte offset 10.
        Buffer.BlockCopy( value, 0, this.buffer, ( this.length * 2 ), ( value.Length * 2 ) );
        this.length += value.Length;
    }

    public void Append( string value )
    {
        this.Append( value.ToCharArray() );
    }

    public void Append( TextBuffer value )
    {
        this.EnsureCapacity( ( this.length + value.GetLength() ) );
        // The source array is read after EnsureCapacity, so appending a buffer to itself copies
        // from the array that is current after any growth.
        Buffer.BlockCopy( value.GetBuffer(), 0, this.buffer, ( this.length * 2 ), ( value.GetLength() * 2 ) );
        this.length += value.GetLength();
    }

    public void AppendRange( TextBuffer value, int start, int count )
    {
        this.EnsureCapacity( ( this.length + count ) );
        // Copies count chars from start in the source buffer. There is no range check here, so
        // start + count must stay within the source's array.
        Buffer.BlockCopy( value.GetBuffer(), ( start * 2 ), this.buffer, ( this.length * 2 ), ( count * 2 ) );
        this.length += count;
    }

    public void Insert( int index, char value )
    {
        int position;
        this.EnsureCapacity( ( this.length + 1 ) );
        // Shifts from the end toward the insertion point so no char is overwritten before it
        // moves. For example, inserting 'X' at 2 in "abcd" moves d and then c, then writes X,
        // giving "abXcd".
        for( position = this.length; ( position ) >= ( index + 1 ); position-- )
        {
            this.buffer[(position)] = ( this.buffer[(position) - 1] );
        }
        this.buffer[index] = value;
        this.length++;
    }

    public void Insert( int index, char[] value )
    {
        int count = value.Length;
        this.EnsureCapacity( ( this.length + count ) );
        int position;
        // Walks backwards from the new last slot, moving each char count places right, so the
        // opened gap at index is exactly count chars wide.
        for( position = ( this.length + count - 1 ); ( position ) >= ( index + count ); position-- )
        {
            this.buffer[(position)] = ( this.buffer[(position) - count] );
        }
        Buffer.BlockCopy( value, 0, this.buffer, ( index * 2 ), ( count * 2 ) );
        this.length += count;
    }

    public void Insert( int index, TextBuffer value )
    {
        int count = value.GetLength();
        this.EnsureCapacity( ( this.length + count ) );
        int position;
        for( position = ( this.length + count - 1 ); ( position ) >= ( index + count ); position-- )
        {
            this.buffer[(position)] = ( this.buffer[(position) - count] );
        }
        Buffer.BlockCopy( value.GetBuffer(), 0, this.buffer, ( index * 2 ), ( count * 2 ) );
        this.length += count;
    }

    public void RemoveRange( int index, int count )
    {
        // Closes the gap by moving the tail left. The array keeps its capacity and only the length
        // shrinks.
        Buffer.BlockCopy( this.buffer, ( ( index + count ) * 2 ), this.buffer, ( index * 2 ), ( ( this.length - index - count ) * 2 ) );
        this.length -= count;
    }

    public void EnsureCapacity( int capacity )
    {
        if( ( capacity ) <= ( this.buffer.Length ) )
        {
            return;
        }
        int newCapacity = this.buffer.Length;
        // Doubles from the current size until the request fits. For example, capacity 16 with a
        // request for 40 grows to 32, then 64.
        for( ; ( newCapacity ) < ( capacity ); newCapacity <<= 1 )
        {
        }
        char[] previous = this.buffer;
        this.buffer = new char[newCapacity];
        // Copies the whole old array, not just length chars, so stale slots carry over too.
        Buffer.BlockCopy( previous, 0, this.buffer, 0, ( previous.Length * 2 ) );
    }

    public void Clear()
    {
        // Keeps the array and its contents; only the length resets, so capacity is retained for
        // reuse.
        this.length = 0;
    }

    public override string ToString()
    {
        return new string( this.buffer, 0, this.length );
    }
}

/// <summary>
/// A path segment described by the bounding box of an ellipse.
/// </summary>
internal sealed class EllipseSegment
: PathSegment
{
    private double left;
    private double bottom;
    private double top;
    private double right;

    /// <summary>
    /// The parameter order is left, top, right, bottom, which differs from the field order; Copy
    /// passes values in this same order.
    /// </summary>
    internal EllipseSegment( double left, double top, double right, double bottom )
    {
        this.left = left;
        this.top = top;
        this.right = right;
        this.bottom = bottom;
    }

    public double Left()
    {
        return this.left;
    }

    public double Bottom()
    {
        return this.bottom;
    }

    public double Top()
    {
        return this.top;
    }

    public double Right()
    {
        return this.right;
    }

    public override PathSegmentType SegmentType
    {
        get
        {
            return PathSegmentType.Ellipse;
        }
    }

    internal override PathSegment Copy()
    {
        return new EllipseSegment( this.Left(), this.Top(), this.Right(), this.Bottom() );
    }
}

/// <summary>
/// Turns component sample rows into coefficient blocks and hands them, one multi-block unit at a
/// time, to the entropy encoder. In direct mode it transforms and encodes in one go. In buffered
/// mode it first stores each row group and then encodes from that store.
/// </summary>
internal sealed class TileProcessor
: StateBase
{
    /// <summary>
    /// Selects which routine Process runs; set only by SetMode.
    /// </summary>
    private Phase mode;
    private ImageData image;
    /// <summary>
    /// Index of the current row group. Comparing it with TotalRows - 1 tells the routines when they
    /// are in the final group, where padding applies.
    /// </summary>
    private int rowGroup;
    /// <summary>
    /// Resume point inside the group. When the encoder refuses a unit, the routines save its row
    /// and column here, so the next call restarts at that unit.
    /// </summary>
    private int startColumn;
    private int startRow;
    private int rowsInGroup;
    /// <summary>
    /// In direct mode, row r is a view of the shared pool starting at entry r, so blocks[r][k] and
    /// blocks[r + k][0] are the same buffer. This overlap lets a transform write a run of
    /// consecutive blocks through a single row.
    /// </summary>
    private ShortBuffer[][] blocks = new ShortBuffer[10][];
    /// <summary>
    /// Per-component whole-image stores in buffered mode. Entry 0 being null marks direct mode, and
    /// SetMode checks that.
    /// </summary>
    private BlockList<ShortBuffer>[] bufferedBlocks = new BlockList<ShortBuffer>[10];

    public TileProcessor( ImageData image, bool buffered )
    {
        this.image = image;
        int component;
        if( buffered )
        {
            for( component = 0; ( component ) < image.ComponentCount; component++ )
            {
                // Each component's store is sized by ArrayCopy.RoundUp of SpacingY() by Right()
                // and of Flags by Bottom(), then bound to the image.
                this.bufferedBlocks[component] = Controller.CreateBlockList( ArrayCopy.RoundUp( image.GetComponents()[component].SpacingY(), image.GetComponents()[component].Right() ), ArrayCopy.RoundUp( image.GetComponents()[component].Flags, image.GetComponents()[component].Bottom() ) );
                this.bufferedBlocks[component].Bind( image );
            }
            return;
        }
        int row, column, index;
        ShortBuffer[] pool = new ShortBuffer[10];
        for( index = 0; ( index ) < 10; index++ )
        {
            pool[index] = new ShortBuffer();
        }
        for( row = 0; ( row ) < 10; row++ )
        {
            // Row r holds 10 - r references, pool[r] up to pool[9]. For example, blocks[2][1] and
            // blocks[3][0] both refer to pool[3].
            this.blocks[row] = new ShortBuffer[10 - row];
            for( column = row; ( column ) < 10; column++ )
            {
                this.blocks[row][column - row] = pool[column];
            }
        }
        this.bufferedBlocks[0] = null;
    }

    public void SetMode( Phase phase )
    {
        // Every mode change restarts at the first row group with fresh resume positions.
        this.rowGroup = 0;
        this.StartRowGroup();
        switch( phase )
        {
            case Phase.PassThrough:
                // Direct mode is valid only without stores, and the two buffered modes only with
                // them. A mismatch, or an unknown phase, is reported as BadState.
                if( ( this.bufferedBlocks[0] ) != ( null ) )
                {
                    ((Controller)this.image).ReportError( ErrorCode.BadState );
                }
                break;
            case Phase.SaveAndPass:
                if( ( this.bufferedBlocks[0] ) == ( null ) )
                {
                    ((Controller)this.image).ReportError( ErrorCode.BadState );
                }
                break;
            case Phase.CrankDestination:
                if( ( this.bufferedBlocks[0] ) == ( null ) )
                {
                    ((Controller)this.image).ReportError( ErrorCode.BadState );
                }
                break;
            default:
                ((Controller)this.image).ReportError( ErrorCode.BadState );
                break;
        }
        this.mode = phase;
    }

    public bool Process( byte[][][] input )
    {
        switch( this.mode )
        {
            case Phase.PassThrough:
                return this.ProcessDirect( input );
            case Phase.SaveAndPass:
                return this.ProcessFirstPass( input );
            case Phase.CrankDestination:
                return this.ProcessBuffered();
            default:
                return ( false );
        }
    }

    /// <summary>
    /// Returns false when the encoder cannot take a unit; the saved resume point lets the caller
    /// retry later with the same input. Returns true after a whole row group has been encoded.
    /// </summary>
    bool ProcessDirect( byte[][][] input )
    {
        LayerInfo component;
        int blockIndex, row, column, blockCount, clearIndex, copyIndex, dummyClear, componentIndex, blockRow, dummyCopy, yOffset;
        // The last unit column and the last row group are where dummy blocks are added to fill
        // partial units.
        int lastColumn = this.image.McusPerRow - 1;
        int lastRowGroup = this.image.TotalRows - 1;
        for( row = this.startRow; ( row ) < this.rowsInGroup; row++ )
        {
            for( column = this.startColumn; ( column ) <= ( lastColumn ); column++ )
            {
                blockIndex = 0;
                for( componentIndex = 0; ( componentIndex ) < this.image.ComponentsInScan; componentIndex++ )
                {
                    component = this.image.GetComponents()[this.image.ScanComponentIndices[componentIndex]];
                    // Top() is used as the component's index into both the handler table and the
                    // input planes.
                    DctStage.BlockHandler transform = this.image.Dct.Handlers[component.Top()];
                    // Interior columns use Depth blocks per row. The last column uses Stride,
                    // which can be fewer.
                    blockCount = ( ( ( column ) < ( lastColumn ) ) ? component.Depth : component.Stride );
                    int xOffset = column * component.Count;
                    yOffset = row * component.Row;
                    for( blockRow = 0; ( blockRow ) < component.Span; blockRow++ )
                    {
                        // Real data exists unless this is the final row group and the block row
                        // lies at or past Weight. Those rows become dummy blocks.
                        if( ( ( this.rowGroup ) < ( lastRowGroup ) ) || ( ( ( row ) + blockRow ) < component.Weight ) )
                        {
                            transform( component, input[component.Top()], this.blocks[blockIndex], yOffset, xOffset, blockCount );
                            if( ( blockCount ) < component.Depth )
                            {
                                // The blocks after the transformed ones are zeroed through the
                                // overlapping pool views, so blocks[blockIndex + blockCount][i] is
                                // the (blockCount + i)-th block of this row.
                                for( clearIndex = 0; ( clearIndex ) < ( component.Depth - blockCount ); clearIndex++ )
                                {
                                    System.Array.Clear( this.blocks[blockIndex + blockCount][clearIndex].cells, 0, this.blocks[blockIndex + blockCount][clearIndex].cells.Length );
                                }
                                for( copyIndex = blockCount; ( copyIndex ) < component.Depth; copyIndex++ )
                                {
                                    // Chains coefficient 0 along the row, so each dummy block
                                    // takes the value of the block just before it.
                                    this.blocks[blockIndex + copyIndex][0][0] = ( this.blocks[blockIndex + copyIndex - 1][0][0] );
                                }
                            }
                        }
                        else
                        {
                            // A whole dummy row is zeroed, and each block in it takes coefficient
                            // 0 from the last block written before this row.
                            for( dummyClear = 0; ( dummyClear ) < component.Depth; dummyClear++ )
                            {
                                System.Array.Clear( this.blocks[blockIndex][dummyClear].cells, 0, this.blocks[blockIndex][dummyClear].cells.Length );
                            }
                            for( dummyCopy = 0; ( dummyCopy ) < component.Depth; dummyCopy++ )
                            {
                                this.blocks[blockIndex + dummyCopy][0][0] = ( this.blocks[blockIndex - 1][0][0] );
                            }
                        }
                        // Advances past this row's blocks so the next block row, or the next
                        // component, continues in the same unit array.
                        blockIndex += component.Depth;
                        yOffset += component.Row;
                    }
                }
                if( !( this.image.Entropy.EncodeMcu.Invoke( this.blocks ) ) )
                {
                    this.startRow = row;
                    this.startColumn = column;
                    return false;
                }
            }
            // Only the row that was interrupted resumes mid-row; every following row starts at
            // column 0.
            this.startColumn = 0;
        }
        this.rowGroup++;
        this.StartRowGroup();
        return true;
    }

    /// <summary>
    /// First buffered pass: transforms every component's rows for this row group into the store,
    /// adds padding so each row's block count is a multiple of Right(), then encodes the group from
    /// the store.
    /// </summary>
    bool ProcessFirstPass( byte[][][] input )
    {
        LayerInfo component;
        int blocksAcross;
        ShortBuffer[][] rows;
        int row, componentIndex, factor, padRow, padding, rowCount, clearIndex, padIndex, copyIndex, target, source, group;
        int lastRowGroup = this.image.TotalRows - 1;
        for( componentIndex = 0; ( componentIndex ) < this.image.ComponentCount; componentIndex++ )
        {
            component = this.image.GetComponents()[componentIndex];
            rows = this.bufferedBlocks[componentIndex].GetRows( this.rowGroup * component.Bottom(), component.Bottom() );
            if( ( this.rowGroup ) < ( lastRowGroup ) )
            {
                rowCount = component.Bottom();
            }
            else
            {
                // The final group holds only the remaining rows. For example, Flags 10 and Bottom
                // 4 give 2 rows, while Flags 8 gives 0, which is then treated as a full 4.
                rowCount = component.Flags % component.Bottom();
                if( rowCount == 0 )
                {
                    rowCount = component.Bottom();
                }
            }
            blocksAcross = component.SpacingY();
            factor = component.Right();
            // Pads the row up to the next multiple of factor. For example, 10 blocks with factor 4
            // leaves 2, so padding becomes 2.
            padding = blocksAcross % factor;
            if( padding > 0 )
            {
                padding = factor - padding;
            }
            DctStage.BlockHandler transform = this.image.Dct.Handlers[componentIndex];
            for( row = 0; ( row ) < rowCount; row++ )
            {
                transform( component, input[componentIndex], rows[row], row * component.Row, 0, blocksAcross );
                if( padding > 0 )
                {
                    System.Array.Clear( rows[row][blocksAcross].cells, 0, rows[row][blocksAcross].cells.Length );
                    // The padding blocks take coefficient 0 from the last real block in the row.
                    short lastValue = rows[row][blocksAcross - 1][0];
                    for( padIndex = 0; ( padIndex ) < padding; padIndex++ )
                    {
                        rows[row][blocksAcross + padIndex][0] = lastValue;
                    }
                }
            }
            if( ( this.rowGroup ) == ( lastRowGroup ) )
            {
                // From here the padded width is used, so groupCount covers complete groups only.
                // For example, 10 + 2 blocks with factor 4 gives 3 groups.
                blocksAcross += padding;
                int groupCount = blocksAcross / factor;
                // Rows beyond the image in the final group are zeroed. Each run of factor blocks
                // then copies coefficient 0 from the last block of the matching run in the row
                // above. For example, with factor 2, blocks 0 and 1 both take the value of block 1
                // above.
                for( padRow = rowCount; ( padRow ) < component.Bottom(); padRow++ )
                {
                    for( clearIndex = 0; ( clearIndex ) < blocksAcross; clearIndex++ )
                    {
                        System.Array.Clear( rows[padRow][clearIndex].cells, 0, rows[padRow][clearIndex].cells.Length );
                    }
                    target = 0;
                    source = 0;
                    for( group = 0; ( group ) < groupCount; group++ )
                    {
                        short value = rows[padRow - 1][source + factor - 1][0];
                        for( copyIndex = 0; ( copyIndex ) < factor; copyIndex++ )
                        {
                            rows[padRow][target + copyIndex][0] = value;
                        }
                        target += factor;
                        source += factor;
                    }
                }
            }
        }
        // The first pass leaves startRow and startColumn at 0 and then runs the same encoding loop
        // used for later passes.
        return this.ProcessBuffered();
    }

    bool ProcessBuffered()
    {
        int row, componentIndex, scanIndex, column, blockRow, blockColumn, blockIndex, offset;
        // Holds this row group's store rows for each component in the scan.
        ShortBuffer[][][] componentRows = new ShortBuffer[4][][];
        for( scanIndex = 0; ( scanIndex ) < this.image.ComponentsInScan; scanIndex++ )
        {
            LayerInfo scanned = this.image.GetComponents()[this.image.ScanComponentIndices[scanIndex]];
            // Here Top() selects the store, whereas ProcessFirstPass indexes stores by component
            // position.
            componentRows[scanIndex] = this.bufferedBlocks[scanned.Top()].GetRows( this.rowGroup * scanned.Bottom(), scanned.Bottom() );
        }
        for( row = this.startRow; ( row ) < this.rowsInGroup; row++ )
        {
            for( column = this.startColumn; ( column ) < this.image.McusPerRow; column++ )
            {
                blockIndex = 0;
                for( componentIndex = 0; ( componentIndex ) < this.image.ComponentsInScan; componentIndex++ )
                {
                    LayerInfo component = this.image.GetComponents()[this.image.ScanComponentIndices[componentIndex]];
                    int start, end;
                    int firstBlock = column * component.Depth;
                    for( blockRow = 0; ( blockRow ) < component.Span; blockRow++ )
                    {
                        for( blockColumn = 0; ( blockColumn ) < component.Depth; blockColumn++ )
                        {
                            end = componentRows[componentIndex][blockRow + row].Length;
                            start = firstBlock + blockColumn;
                            // Each unit entry becomes a new array of references running from the
                            // block's position to the end of its stored row. The first element is
                            // the block itself, and the rest are the blocks that follow it.
                            this.blocks[blockIndex] = new ShortBuffer[end - start];
                            for( offset = start; ( offset ) < end; offset++ )
                            {
                                this.blocks[blockIndex][offset - start] = componentRows[componentIndex][blockRow + row][offset];
                            }
                            blockIndex++;
                        }
                    }
                }
                // The same resume protocol as ProcessDirect: save the unit position and return
                // false, so a retry skips units already encoded.
                if( !( this.image.Entropy.EncodeMcu.Invoke( this.blocks ) ) )
                {
                    this.startRow = row;
                    this.startColumn = column;
                    return false;
                }
            }
            this.startColumn = 0;
        }
        this.rowGroup++;
        this.StartRowGroup();
        return true;
    }

    void StartRowGroup()
    {
        // An interleaved scan, with more than one component, encodes one unit row per group. A
        // single-component scan covers Bottom() rows, or Weight rows in the final group.
        if( this.image.ComponentsInScan > 1 )
        {
            this.rowsInGroup = 1;
        }
        else if( ( this.rowGroup ) < ( this.image.TotalRows - 1 ) )
        {
            this.rowsInGroup = this.image.GetComponents()[this.image.ScanComponentIndices[0]].Bottom();
        }
        else
        {
            this.rowsInGroup = this.image.GetComponents()[this.image.ScanComponentIndices[0]].Weight;
        }
        // Clears the resume point, so the new group starts at its first unit.
        this.startColumn = 0;
        this.startRow = 0;
    }
}

/// <summary>
/// A CSS grouping rule that also holds a list of match conditions. The conditions can be read as
/// text and set from text.
/// </summary>
internal sealed class TextNode
: GroupingRuleBase, ICssDocumentRule, INamed2, ICssGroupingRule, ICssRule, ICssNode
{
    private readonly MatchItemList conditions;

    internal TextNode( Container3 owner )
    :   base( owner, NodeKind5.DocumentRule )
    {
        this.conditions = new MatchItemList();
    }

    public string Text()
    {
        // Serialises the current conditions, so after a failed non-throwing parse this returns the
        // text of an empty list.
        return SerializationExtensions.ToText( (ICssNode)this.conditions );
    }

    public void Text( string value )
    {
        // Parses in throwing mode, so invalid text raises a syntax DomException instead of failing
        // quietly.
        this.ParseItems( value, true );
    }

    public ICssRuleSequence GetRules()
    {
        // Returns the condition list, not the nested rules. WriteCss reads the nested rules
        // through GetCssRules.
        return conditions;
    }

    protected override void CopyStateFrom( ICssRule source )
    {
        base.CopyStateFrom( source );
        // The cast assumes the source is also a document rule; any other rule type throws
        // InvalidCastException.
        ICssDocumentRule rule = (ICssDocumentRule)source;
        this.conditions.Clear();
        this.conditions.AddRange( (IEnumerable<MatchItem>)rule.GetRules() );
    }

    public bool ParseItems( string text, bool throwOnError )
    {
        // Needs the owning style sheet's context for its token factory, so the rule must belong to
        // a sheet before parsing.
        TokenFactory factory = ((IStyleSheet)((ElementBase)this).Container()).GetContext().GetService<TokenFactory>();
        IEnumerable<MatchItem> items = ListParser.ParseList( text, factory );
        // Conditions are cleared before the result is checked, so a failed parse leaves the list
        // empty and does not keep the old conditions.
        this.conditions.Clear();
        if( items != null )
        {
            this.conditions.AddRange( items );
            return true;
        }
        if( throwOnError )
        {
            throw new DomException( ExceptionCode.Syntax );
        }
        return false;
    }

    public override void WriteCss( System.IO.TextWriter writer, ITextJoiner joiner )
    {
        string rules = joiner.JoinLines( this.GetCssRules() );
        // Joins the serialised conditions and the nested rules' lines through the joiner, using
        // the EncodedStrings.Text03 separator.
        writer.Write( joiner.JoinWithSeparator( EncodedStrings.Text03, this.Text(), rules ) );
    }
}
