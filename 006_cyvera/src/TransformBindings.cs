/*
 * Reads and writes five three-number arrays inside one sub-dictionary of the viewer preferences,
 * found under PdfName.s9. Each getter returns null when the sub-dictionary or its array is
 * missing; otherwise it builds a ColorEntry from array items 0 to 2. Each setter removes its array
 * on null, splits the value into three doubles, throws if that split fails, creates the
 * sub-dictionary on demand and stores a new three-item array. The pairs differ only in their keys:
 * Zh, oh, Z9, fy and hS.
 */
using System;

internal sealed class TransformBindings:ObjectBase
{
	/// <summary>
	/// Every accessor looks up the dictionary again through preferences, so nothing read here is
	/// cached.
	/// </summary>
	private readonly ViewerPreferences preferences;
	internal TransformBindings(ViewerPreferences preferences){this.preferences=preferences;}
	internal override ObjectOwner Host{get{return null;}}
	/// <summary>
	/// The as casts mean an entry of the wrong object kind reads as absent rather than throwing.
	/// NumericValue.GetSingle() supplies the first ColorEntry argument, and the three array items
	/// supply the rest.
	/// </summary>
	public System.Nullable<ColorEntry> Translation()
	{PdfDictionary dictionary=DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary})
	            as PdfDictionary;if(dictionary==null)return null;PdfArray values=DictionaryAccess.C(dictionary,PdfName.Zh,true,new ObjectKind[]{ObjectKind.Array})
	            as PdfArray;if(values==null)return null;return new ColorEntry(NumericValue.GetSingle(),ArrayAccess.Z<LiteralParser>(values,0,LiteralParser.bii).Z(),
	            ArrayAccess.Z<LiteralParser>(values,1,LiteralParser.bii).Z(),ArrayAccess.Z<LiteralParser>(values,2,LiteralParser.bii).Z());}
	/// <summary>
	/// The direct cast differs from the getter's as, so an s9 entry of another kind makes the cast
	/// throw InvalidCastException. Clearing removes only Zh and leaves the sub-dictionary in place
	/// even if it becomes empty.
	/// </summary>
	public void Translation(System.Nullable<ColorEntry> value)
	{PdfDictionary dictionary=(PdfDictionary)DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary});
	            if(!value.HasValue)
	            {if(dictionary!=null)dictionary.Remove(PdfName.Zh);return;}
	            double first,second,third;
	            // The value is checked before anything is created, so a value that u rejects
	            // leaves the preferences unchanged.
	            if(!value.Value.u(out first,out second,out third))
	            throw ExceptionFactory.InvalidArgumentNoMessage();
	            if(dictionary==null)
	            {dictionary=PdfDictionary.kbu();NodeExtensions.ToKa(preferences)[PdfName.s9]=dictionary.yaFgZ(true);}
	            // Any existing array under Zh is replaced by a new one, never edited in place.
	            dictionary[PdfName.Zh]=PdfArray.u<LiteralParser>(new LiteralParser[]{LiteralParser.hml(first),LiteralParser.hml(second),LiteralParser.hml(third)});
	            }
	/// <summary>
	/// Same as Translation, but reads the array under PdfName.oh; a missing array or sub-dictionary
	/// gives null.
	/// </summary>
	public System.Nullable<ColorEntry> Rotation()
	{PdfDictionary dictionary=DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary})
	            as PdfDictionary;if(dictionary==null)return null;PdfArray values=DictionaryAccess.C(dictionary,PdfName.oh,true,new ObjectKind[]{ObjectKind.Array})
	            as PdfArray;if(values==null)return null;return new ColorEntry(NumericValue.GetSingle(),ArrayAccess.Z<LiteralParser>(values,0,LiteralParser.bii).Z(),
	            ArrayAccess.Z<LiteralParser>(values,1,LiteralParser.bii).Z(),ArrayAccess.Z<LiteralParser>(values,2,LiteralParser.bii).Z());}
	/// <summary>
	/// Same steps as the Translation setter under PdfName.oh. Null removes only that key, and a
	/// failed split throws before any change.
	/// </summary>
	public void Rotation(System.Nullable<ColorEntry> value)
	{PdfDictionary dictionary=(PdfDictionary)DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary});
	            if(!value.HasValue)
	            {if(dictionary!=null)dictionary.Remove(PdfName.oh);return;}
	            double first,second,third;
	            if(!value.Value.u(out first,out second,out third))
	            throw ExceptionFactory.InvalidArgumentNoMessage();
	            if(dictionary==null)
	            {dictionary=PdfDictionary.kbu();NodeExtensions.ToKa(preferences)[PdfName.s9]=dictionary.yaFgZ(true);}
	            dictionary[PdfName.oh]=PdfArray.u<LiteralParser>(new LiteralParser[]{LiteralParser.hml(first),LiteralParser.hml(second),LiteralParser.hml(third)});
	            }
	/// <summary>
	/// Same as Translation, but reads the array under PdfName.Z9.
	/// </summary>
	public System.Nullable<ColorEntry> Scale()
	{PdfDictionary dictionary=DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary})
	            as PdfDictionary;if(dictionary==null)return null;PdfArray values=DictionaryAccess.C(dictionary,PdfName.Z9,true,new ObjectKind[]{ObjectKind.Array})
	            as PdfArray;if(values==null)return null;return new ColorEntry(NumericValue.GetSingle(),ArrayAccess.Z<LiteralParser>(values,0,LiteralParser.bii).Z(),
	            ArrayAccess.Z<LiteralParser>(values,1,LiteralParser.bii).Z(),ArrayAccess.Z<LiteralParser>(values,2,LiteralParser.bii).Z());}
	/// <summary>
	/// Same steps as the Translation setter under PdfName.Z9, including creating s9 only when
	/// storing.
	/// </summary>
	public void Scale(System.Nullable<ColorEntry> value)
	{PdfDictionary dictionary=(PdfDictionary)DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary});
	            if(!value.HasValue)
	            {if(dictionary!=null)dictionary.Remove(PdfName.Z9);return;}
	            double first,second,third;
	            if(!value.Value.u(out first,out second,out third))
	            throw ExceptionFactory.InvalidArgumentNoMessage();
	            if(dictionary==null)
	            {dictionary=PdfDictionary.kbu();NodeExtensions.ToKa(preferences)[PdfName.s9]=dictionary.yaFgZ(true);}
	            dictionary[PdfName.Z9]=PdfArray.u<LiteralParser>(new LiteralParser[]{LiteralParser.hml(first),LiteralParser.hml(second),LiteralParser.hml(third)});
	            }
	/// <summary>
	/// Same as Translation, but reads the array under PdfName.fy.
	/// </summary>
	public System.Nullable<ColorEntry> Anchor()
	{PdfDictionary dictionary=DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary})
	            as PdfDictionary;if(dictionary==null)return null;PdfArray values=DictionaryAccess.C(dictionary,PdfName.fy,true,new ObjectKind[]{ObjectKind.Array})
	            as PdfArray;if(values==null)return null;return new ColorEntry(NumericValue.GetSingle(),ArrayAccess.Z<LiteralParser>(values,0,LiteralParser.bii).Z(),
	            ArrayAccess.Z<LiteralParser>(values,1,LiteralParser.bii).Z(),ArrayAccess.Z<LiteralParser>(values,2,LiteralParser.bii).Z());}
	/// <summary>
	/// Same steps as the Translation setter under PdfName.fy; the other four arrays in s9 are left
	/// untouched.
	/// </summary>
	public void Anchor(System.Nullable<ColorEntry> value)
	{PdfDictionary dictionary=(PdfDictionary)DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary});
	            if(!value.HasValue)
	            {if(dictionary!=null)dictionary.Remove(PdfName.fy);return;}
	            double first,second,third;
	            if(!value.Value.u(out first,out second,out third))
	            throw ExceptionFactory.InvalidArgumentNoMessage();
	            if(dictionary==null)
	            {dictionary=PdfDictionary.kbu();NodeExtensions.ToKa(preferences)[PdfName.s9]=dictionary.yaFgZ(true);}
	            dictionary[PdfName.fy]=PdfArray.u<LiteralParser>(new LiteralParser[]{LiteralParser.hml(first),LiteralParser.hml(second),LiteralParser.hml(third)});
	            }
	/// <summary>
	/// Same as Translation, but reads the array under PdfName.hS.
	/// </summary>
	public System.Nullable<ColorEntry> Offset()
	{PdfDictionary dictionary=DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary})
	            as PdfDictionary;if(dictionary==null)return null;PdfArray values=DictionaryAccess.C(dictionary,PdfName.hS,true,new ObjectKind[]{ObjectKind.Array})
	            as PdfArray;if(values==null)return null;return new ColorEntry(NumericValue.GetSingle(),ArrayAccess.Z<LiteralParser>(values,0,LiteralParser.bii).Z(),
	            ArrayAccess.Z<LiteralParser>(values,1,LiteralParser.bii).Z(),ArrayAccess.Z<LiteralParser>(values,2,LiteralParser.bii).Z());}
	/// <summary>
	/// Same steps as the Translation setter under PdfName.hS; null removes only this key.
	/// </summary>
	public void Offset(System.Nullable<ColorEntry> value)
	{PdfDictionary dictionary=(PdfDictionary)DictionaryAccess.C(NodeExtensions.ToKa(preferences),PdfName.s9,true,new ObjectKind[]{ObjectKind.Dictionary});
	            if(!value.HasValue)
	            {if(dictionary!=null)dictionary.Remove(PdfName.hS);return;}
	            double first,second,third;
	            if(!value.Value.u(out first,out second,out third))
	            throw ExceptionFactory.InvalidArgumentNoMessage();
	            if(dictionary==null)
	            {dictionary=PdfDictionary.kbu();NodeExtensions.ToKa(preferences)[PdfName.s9]=dictionary.yaFgZ(true);}
	            dictionary[PdfName.hS]=PdfArray.u<LiteralParser>(new LiteralParser[]{LiteralParser.hml(first),LiteralParser.hml(second),LiteralParser.hml(third)});
	            }
}
