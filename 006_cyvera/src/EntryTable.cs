/*
 * Loads a table of three-field entries when constructed and keeps them in a synchronized Hashtable
 * keyed by each entry's first field. The count comes from two bytes of the buffer, and each entry
 * is six bytes split at offsets 0, 2 and 4 by gv.jvi. FindKey searches by the third field, the
 * Lookup methods index by the first field, and ToString dumps them all.
 */
using System;
using System.Collections.Generic;

internal sealed class EntryTable:pv
{
	/// <summary>
	/// The count read from the header. Entries that share a first field overwrite each other, so
	/// the table can end up holding fewer than this.
	/// </summary>
	private int count;
	private System.Collections.Hashtable entries=System.Collections.Hashtable.Synchronized(new System.Collections.Hashtable());
	public EntryTable(eM stream,int offset):base(stream,offset)
	{Read();}
	static EntryTable(){pv.u=1667523942;}
	public int EntryCount(){return count;}
	private void Read(){byte[] buffer=new byte[8];
	            // Masking with 65535 keeps the low 16 bits, so the count is never negative and
	            // never exceeds 65535.
	            y.eMFgZ(D);y.eMFgZ(buffer,0,2);count=gv.jvi(buffer,0)&65535;
	            // position points just past the two-byte count field.
	            int position=D+2;y.eMFgZ(position);
	            for(int index=0;index<count;index++){
	            y.eMFgZ(buffer,0,6);gv.jvi(buffer,0);
	            int[] entry=new int[3];
	            entry[0]=ReadFirst(buffer);
	            entry[1]=ReadSecond(buffer);
	            entry[2]=ReadThird(buffer);
	            // A later entry with the same first field replaces the earlier one.
	            entries[entry[0]]=entry;}}
	/// <summary>
	/// Linear scan returning the first field of an entry whose third field equals value. Hashtable
	/// order is unspecified, so with several matches the winner is not fixed. With no match the
	/// input comes back unchanged; for example, with one entry {5,x,9}, FindKey(9) is 5 and
	/// FindKey(7) is 7.
	/// </summary>
	public int FindKey(int value){System.Collections.IEnumerator keys=entries.Keys.GetEnumerator();
	            while(keys.MoveNext())
	            {int[] entry=(int[])entries[keys.Current];if(value==ThirdOf(entry))return FirstOf(entry);}
	            return value;}
	/// <summary>
	/// For a key not in the table the indexer returns null, and reading entry[1] then throws
	/// NullReferenceException. The same holds for LookupThird.
	/// </summary>
	public int LookupSecond(int key){int[] entry=(int[])entries[key];return SecondOf(entry);}
	public int LookupThird(int key){int[] entry=(int[])entries[key];return ThirdOf(entry);}
	/// <summary>
	/// Builds a bracketed dump: the count, then each entry's three fields in Hashtable enumeration
	/// order.
	/// </summary>
	public override string ToString(){
	            System.Text.StringBuilder result=(new System.Text.StringBuilder(ResourceStringDecoder.GetString(508296954)))
	            .Append(gcu).Append(ResourceStringDecoder.GetString(508296919));result.Append(ResourceStringDecoder.GetString(508296864))
	            .Append(System.Convert.ToString(count));System.Collections.IEnumerator keys=
	            entries.Keys.GetEnumerator();while(keys.MoveNext()){int[] entry=
	            (int[])entries[keys.Current];result.Append(gcu).Append(ResourceStringDecoder.GetString(508296919))
	            .Append(ResourceStringDecoder.GetString(508296878)).Append(System.Convert.ToString(FirstOf(entry)))
	            .Append(ResourceStringDecoder.GetString(508184828)).Append(ResourceStringDecoder.GetString(508296889)).Append(System.Convert.ToString(SecondOf(entry)))
	            .Append(ResourceStringDecoder.GetString(508184828)).Append(ResourceStringDecoder.GetString(508296837)).Append(System.Convert.ToString(ThirdOf(entry)));}
	            result.Append(']');return result.ToString();}
	private int ReadFirst(byte[] buffer){
	            return gv.jvi(buffer,0);}
	private int ReadSecond(byte[] buffer){
	            return gv.jvi(buffer,2);}
	private int ReadThird(byte[] buffer){
	            return gv.jvi(buffer,4);}
	private int FirstOf(int[] entry){
	            return entry[0];}
	private int SecondOf(int[] entry){
	            return entry[1];}
	private int ThirdOf(int[] entry){
	            return entry[2];}
}
