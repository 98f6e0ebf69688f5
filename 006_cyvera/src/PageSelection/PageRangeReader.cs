using System;
using System.IO;
using System.Text.RegularExpressions;
using XJw6LBT9lTAx9ewJ9J;

namespace PageSelection
{
	//----------------------
	// page selection of a pdf document
	//----------------------
	internal class PageRangeReader
	{		
		//---------
		// field
		//---------		
		private spojD6hwXPB8K8Nvuv.ProgressHandler progressHandler;

		//---------
		// property
		//---------
		public string SourcePath;		 // source filename
		internal string PageSpec;       // page range
		public int PageCount;            // when page range empty, all pages are selected

		public PageRangeReader() 
		{ 
			progressHandler = new spojD6hwXPB8K8Nvuv.ProgressHandler(OnProgressDefault);
		}

		void OnProgressDefault(int a, int b) { }
		internal event spojD6hwXPB8K8Nvuv.ProgressHandler Progress
		{ 
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { progressHandler += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { progressHandler -= value; }
		}

		//---------
		// method
		//---------

		// convert the page range in integer array
		public int[] SelectedPages()
		{
			System.Collections.ArrayList arr = new System.Collections.ArrayList();

			if(PageSpec == null || PageSpec.Length == 0)
			{
				for(int i=0; i<PageCount; i++)
				{
					arr.Add(i);
				}
			}
			else
			{
				// get an array of page range, ex: 1,3,6-9
				string[] a = PageSpec.Split(new char[]{',',' ', ';'}, StringSplitOptions.RemoveEmptyEntries);

				// select item
				foreach(string s in a)
				{
					// range page "-"
					if(Regex.IsMatch(s, ""))
					{
						int m = int.Parse(s.Split('-')[0]);
						int n = int.Parse(s.Split('-')[1]);

						if(m > n)
						{
							return new int[1];
						}

						for(int i=m ; i<=n; i++)
						{	
							arr.Add(i-1);
						}
					}
					else
					{
						// single
						arr.Add(int.Parse(s)-1);
					}
				}
			}
			
			return arr.ToArray(typeof(int)) as int[];
		}

		// read the page count of the specified file
		public void LoadFromFile(string a)
		{
			SourcePath = a;

			Stream b = File.OpenRead(a);
			PdfReader c = new PdfReader(b);
			c.hc += new spojD6hwXPB8K8Nvuv.ProgressHandler(OnProgress);
			c.IB2HGfUfq();

			PageCount = c.F8s91CF6V();
			b.Close();
		}

		// read the page count of the specified array of data
		public void LoadFromBytes(byte[] a)
		{
			Stream b = new MemoryStream(a);
			PdfReader c = new PdfReader(b);
			c.hc += new spojD6hwXPB8K8Nvuv.ProgressHandler(OnProgress);
			c.IB2HGfUfq();

			PageCount = c.F8s91CF6V();
			b.Close();
		}

		private void OnProgress(int a, int b)
		{
			progressHandler(a, b);			// notify current progress	
		}

	}
}
