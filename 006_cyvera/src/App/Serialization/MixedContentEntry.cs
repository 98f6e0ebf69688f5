using System;
using System.IO;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;

namespace App.Serialization
{
	internal class MixedContentEntry : MixedContentBase
	{
		//FIELDS

		private byte[] imageData;

		//FILE POSITIONS
		private int headerLength;
		private int dataLength;

		internal MixedContentEntry(MixedContentBase obj) : base()
		{
			this.o = obj.o;
			this.offset = obj.offset;
			this.s = obj.s;
			this.rawData = obj.rawData;
			this.doc = obj.doc;
			ReadContent();
		}

		static MixedContentEntry()
		{
		}

		private void ReadContent()
		{
			Match match = Regex.Match(s, PatternLookup.al(""));
			headerLength = match.Index + match.Value.Length;
			dataLength = offset-headerLength; 

			long dataStart = (long)o + headerLength;
			if (dataLength < 0 || dataStart < 0 || dataStart + dataLength > doc.ks2sN7hYO.Length)
			{
				throw new InvalidDataException();
			}

			imageData = new byte[dataLength];

			doc.ks2sN7hYO.Seek(o+headerLength, SeekOrigin.Begin);
			doc.ks2sN7hYO.Read(imageData, 0, dataLength);

			doc.ks2sN7hYO.Seek(o, SeekOrigin.Begin);

			StreamReader sr3 = new StreamReader(doc.ks2sN7hYO);
			char[] c = new char[headerLength];
			
			sr3.ReadBlock(c, 0, headerLength);

			StringBuilder sb = new StringBuilder(); 

			sb.Append(c);					
			
			s = sb.ToString();
		}

		internal override void ApplyMetadata(Hashtable ht)
		{
			base.ApplyMetadata(ht);
		}

		internal override long WriteToStream(Stream output)
		{
			StreamWriter sw = new StreamWriter(output);

			sw.Write(s);
			sw.Flush();
			new MemoryStream(imageData).WriteTo(output);
			sw.Flush(); 
			return dataLength+s.Length;
		}
	}
}
