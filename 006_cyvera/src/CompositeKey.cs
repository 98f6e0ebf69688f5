/*
 * Pairs two INamed values into one key, and also provides two static sentinel keys, Primary and
 * Secondary, which hold ColorValue2.bma in both slots and differ only by kind. GetLabel gives
 * fixed text for each sentinel. It gives the first label alone when the second part equals
 * ColorValue2.D, and otherwise joins both labels with a decoded separator.
 */
using System;

internal sealed partial class CompositeKey:System.IEquatable<CompositeKey>,uy,INamed
{
	private readonly INamed first;
	private readonly INamed second;
	private readonly KeyKind kind;
	private CompositeKey(KeyKind kind){first=ColorValue2.bma;second=ColorValue2.bma;this.kind=kind;}
	public CompositeKey(INamed first,INamed second){this.first=first;this.second=second;kind=KeyKind.Composite;}
	public static readonly CompositeKey Primary=new CompositeKey(KeyKind.Primary);
	public static readonly CompositeKey Secondary=new CompositeKey(KeyKind.Secondary);
	public INamed First(){return first;}
	public INamed Second(){return second;}
	public string GetLabel
	{
		get
		{
			if(Equals(Primary))
				return wA.fg;
			if(Equals(Secondary))
				return wA.Lg;
			if(second.Equals(ColorValue2.D))
				return first.GetLabel;
			return first.GetLabel+ResourceStringDecoder.GetString(508186923)+second.GetLabel;
		}
	}
	/// <summary>
	/// Both parts are compared by reference, so two composites built from equal but distinct INamed
	/// objects are not equal. Between the two sentinels only kind differs, since both share the
	/// same placeholder parts.
	/// </summary>
	public bool Equals(CompositeKey other){return kind==other.kind&&ReferenceEquals(second,other.second)&&ReferenceEquals(first,other.first);}
}
