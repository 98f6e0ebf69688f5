/*
 * Parses a byte array into a Hashtable of Box2 objects keyed by type, and can write them back to a
 * stream. The constructor reads a record count at Ho.q, then twelve-byte entries of id, offset and
 * length. Each entry is checked against the array bounds before one Box2 is made from it. Save
 * writes the count, a freshly computed entry table, and each box's bytes packed after the table.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;

internal sealed class RecordIndex:System.Collections.Hashtable
{
	private static readonly string newLine;
	/// <summary>
	/// Fixed by the static constructor: the count sits at Ho.q, and the entry table begins four
	/// bytes after it.
	/// </summary>
	private static readonly int countOffset,entriesOffset;
	private int recordCount;
	private System.Collections.ArrayList records=System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList(10));
	protected internal RecordIndex(byte[] data)
	{recordCount=gv.jvj(data,countOffset);
	            // The long arithmetic keeps recordCount*12 from overflowing; for example,
	            // 200,000,000 records would need 2.4e9 bytes, beyond int range. A negative count
	            // or a table that runs past the array throws before any entry is read.
	            if(recordCount<0||(long)entriesOffset+(long)recordCount*12>data.Length)
	            throw new ArgumentOutOfRangeException("data");
	            int position=entriesOffset;int index;for(index=0;index<recordCount;index++){
	            int id=gv.jvj(data,position);int offset=gv.jvj(data,position+4);int length=gv.jvj(data,position+8);
	            // Comparing offset against data.Length-length avoids overflow in offset+length.
	            // For example, with a 100-byte array, offset 90 and length 20 fail because 90 >
	            // 80.
	            if(offset<0||length<0||offset>data.Length-length)
	            throw new ArgumentOutOfRangeException("data");
	            records.Add(new IndexRecord(id,offset,length));position+=12;}
	            IEnumerator enumerator=records.GetEnumerator();while(enumerator.MoveNext()){
	            IndexRecord record=(IndexRecord)enumerator.Current;Box2 box=Box2.Create(record.Id,data,record.Offset,record.Length);
	            // Boxes are keyed by box.Type, so a later box of the same type replaces an earlier
	            // one and Count can be less than recordCount.
	            this[box.Type]=box;}}
	static RecordIndex(){
	            newLine=System.Environment.NewLine;countOffset=Ho.q;entriesOffset=countOffset+4;}
	/// <returns></returns>
	/// <summary>Returns a string that represents the current object.</summary>
	public override string ToString(){
	            System.Text.StringBuilder result=new StringBuilder(ResourceStringDecoder.GetString(508270230)+recordCount.ToString()+ResourceStringDecoder.GetString(508268917));
	            System.Text.StringBuilder entries=new StringBuilder(ResourceStringDecoder.GetString(508296919));
	            ICollection keys=Keys;
	            IEnumerator enumerator=keys.GetEnumerator();
	            while(enumerator.MoveNext()){
	            int key=(int)enumerator.Current;
	            Box2 box=(Box2)this[key];
	            entries.Append(newLine).Append(box.ToString());}
	            result.Append(ConvertOptions.Z(ResourceStringDecoder.GetString(508296919),entries));
	            return result.Append(']').ToString();}
	public static RecordIndex Load(byte[] data){return new RecordIndex(data);}
	public void Save(System.IO.FileStream stream){
	            Box2 box;
	            // total is the Hashtable's Count, not the recordCount that was read.
	            int dataPosition,entryPosition,total=Count;
	            int countPosition=Ho.q/* Count */;int firstEntry=countPosition+4 /* FirstEntriesOffset */;
	            // The data area starts after the 12-byte entries. With Ho.q = 8 and three boxes,
	            // entries start at 12 and data at 48.
	            int dataStart=firstEntry+3*total*4;
	            stream.Seek(countPosition,System.IO.SeekOrigin.Begin);
	            // BinaryWriter writes the int as four little-endian bytes. The writers are never
	            // disposed, so the stream stays open.
	            new BinaryWriter(stream).Write(total);
	            entryPosition=firstEntry;dataPosition=dataStart;IEnumerator enumerator=Values.GetEnumerator();
	            while(enumerator.MoveNext()){
	            box=(Box2)enumerator.Current;
	            stream.Seek(entryPosition,System.IO.SeekOrigin.Begin);new BinaryWriter(stream).Write(box.Type);
	            new BinaryWriter(stream).Write(dataPosition);
	            new BinaryWriter(stream).Write(box.Length);
	            // The entry position moves by IndexRecord.EntrySize (12), matching the three
	            // four-byte writes above.
	            entryPosition+=IndexRecord.EntrySize;
	            stream.Seek(dataPosition,SeekOrigin.Begin);
	            stream.Write(box.Payload,box.Start,box.Length);
	            // Boxes are written back to back, one per type, so offsets are recomputed rather
	            // than copied.
	            dataPosition+=box.Length;}}
	/// <summary>
	/// One parsed table entry, held only until the constructor has built the boxes.
	/// </summary>
	private sealed class IndexRecord
	{
		internal int Id;
		internal int Offset;
		internal int Length;
		public static readonly int EntrySize;
		internal IndexRecord(int id,int offset,int length){Id=id;Offset=offset;Length=length;}
		static IndexRecord(){EntrySize=12;}
	}
}
