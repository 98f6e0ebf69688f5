using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using System.IO;


namespace cyvera
{
    public partial class Converter
    {
		//
		//parse the <table...>...</table> (and </body>,</html>)
		//

		table_types ParseTable(ByteClass html, int i, int end, table_params tp)
		{
			table_types ret = table_types.TABLE_UNCLOSED ;

			int j = i;
			int maxcol = 0;
			tp.rows = 0;
			tp.cols = 0;

			int tablesh = 1;
			int strsh1 = 0;

			int str_begin2 = 0 , line_cn2 = 0 , strsh2 = 0;

			bool bStartNewRow = false;
			bool bStartRow = false;
			bool bAnyTd = false;
			int posBoldBegin = 0;

			Tag tag = new Tag();
			
			//determination of begin of tag 
			go_to_end_htm_tag(html , ref j) ;
			j ++;
			
			for ( ; j < end ; j++)
			{
				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='a' || html.b[j+3]=='A')
							if (html.b[j+4]=='b' || html.b[j+4]=='B')
								if (html.b[j+5]=='l' || html.b[j+5]=='L')
									if (html.b[j+6]=='e' || html.b[j+6]=='E')
										if (html.b[j+7]=='>') 
										{
											ret = table_types.TABLE_NORMAL ; 
											break;
										} ; 

				if (html.b[j]=='<' && (html.b[j+1]=='t' || html.b[j+1] == 'T'))
					if (html.b[j+2]=='a' || html.b[j+2] == 'A')
						if (html.b[j+3]=='b' || html.b[j+3] == 'B')
							if (html.b[j+4]=='l' || html.b[j+4] == 'L')
								if (html.b[j+5]=='e' || html.b[j+5] == 'E')
									if (html.b[j+6]=='>' || IsSpaceByte(html.b[j+6])) 
									{
										j+=6;
										tablesh ++;

										for ( ; tablesh > 1 && j < end ; j++)
										{
											if (html.b[j]=='<' && html.b[j+1]=='/')
												if (html.b[j+2]=='t' || html.b[j+2]=='T')
													if (html.b[j+3]=='a' || html.b[j+3]=='A')
														if (html.b[j+4]=='b' || html.b[j+4]=='B')
															if (html.b[j+5]=='l' || html.b[j+5]=='L')
																if (html.b[j+6]=='e' || html.b[j+6]=='E')
																	if (html.b[j+7]=='>') 
																	{
																		tablesh --;
																		j+=6;
																		continue;
																	} ; 

											if (html.b[j]=='<')
												if (html.b[j+1]=='t' || html.b[j+1] == 'T')
													if (html.b[j+2]=='a' || html.b[j+2] == 'A')
														if (html.b[j+3]=='b' || html.b[j+3] == 'B')
															if (html.b[j+4]=='l' || html.b[j+4] == 'L')
																if (html.b[j+5]=='e' || html.b[j+5] == 'E')
																	if (html.b[j+6]=='>'
																		|| IsSpaceByte(html.b[j+6]))
																		tablesh ++;
										}

										go_to_end_htm_tag(html, ref j);
										continue;
									}; 

				if (html.b[j]=='<' && (html.b[j+1]=='t' || html.b[j+1] == 'T'))
					if (html.b[j+2]=='h' || html.b[j+2] == 'H')
						if (html.b[j+3]=='e' || html.b[j+3] == 'E')
							if (html.b[j+4]=='a' || html.b[j+4] == 'A')
								if (html.b[j+5]=='d' || html.b[j+5] == 'D')
									if (html.b[j+6]=='>') 
									{
										tp.rows ++;
										if (maxcol < tp.cols + strsh1) 
											maxcol = tp.cols + strsh1;
										tp.cols = 0 ;
										strsh1 = 0;
										bStartNewRow = true ;
										j += 6;
										continue;
									} ; 
								
				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='h' || html.b[j+3]=='H')
							if (html.b[j+4]=='e' || html.b[j+4]=='E')
								if (html.b[j+5]=='a' || html.b[j+5]=='A')
									if (html.b[j+6]=='d' || html.b[j+6]=='D')
										if (html.b[j+7]=='>') 
										{
											j += 7;
											bStartNewRow = false;
											continue;
										} ; 
		
				if (html.b[j]=='<' && (html.b[j+1]=='t' || html.b[j+1] =='T'))
					if (html.b[j+2]=='r' || html.b[j+2] == 'R')
						if (html.b[j+3]=='>' || IsSpaceByte(html.b[j+3]))
						{
							if (bStartNewRow || bStartRow)
								if (tp.cols == 0)
								{
									bStartRow = true;
									bStartNewRow = false;
									continue;
								}

							tp.rows ++;
							if (maxcol < tp.cols + strsh1) 
								maxcol = tp.cols + strsh1;
							tp.cols = 0;
							strsh1 = 0;
							bStartNewRow = false;
							bStartRow = true;
							bAnyTd = false;
							go_to_end_htm_tag(html, ref j);
							continue;
						}

				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='r' || html.b[j+3]=='R')
							if (html.b[j+4]=='>') 
							{
								j+=4;
								if (bStartRow == false && tp.cols >0)
								{
									tp.rows ++;
									if (maxcol < tp.cols + strsh1) 
										maxcol = tp.cols + strsh1;
									tp.cols = 0 ;
									strsh1 = 0;
								}
								else if (tp.cols > 0 && maxcol < tp.cols + strsh1)
									maxcol = tp.cols + strsh1;

								bStartRow = false;
								bAnyTd = false;
								continue;
							} ; 

				if (html.b[j]=='<' && (html.b[j+1]=='t' || html.b[j+1] == 'T'))
					if (html.b[j+2]=='d' || html.b[j+2] == 'D' || html.b[j+2] == 'H' || html.b[j+2] == 'h')
						if (html.b[j+3]=='>' || IsSpaceByte(html.b[j+3])) 
						{
							if (bStartRow == false)
							{
								ByteClass BC = new ByteClass();
								BC.Add(q.am("PAB0AHIAPgA="));
								html.Insert(BC,j);
								j += BC.len ;						
								bStartRow = true;
								tp.cols = 0;
								strsh1 = 0;
							}
							line_cn2 = 0;

							int ignored = -1111 ;
							ParseCellAttributes(html, j , end, ref str_begin2, ref line_cn2, ref strsh2, null, ignored, ref ignored, null, ref ignored, ref ignored, ref ignored);
						
							if (line_cn2 >1) 
								strsh1 += line_cn2 -1;

							tp.cols ++ ;
							bAnyTd = true;
							go_to_end_htm_tag(html, ref j);
							continue;
						} 

				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='d' || html.b[j+3]=='D' || html.b[j+3]=='h' || html.b[j+3]=='H')
							if (html.b[j+4]=='>') 
							{
								posBoldBegin = j;
								j+=4;
								bAnyTd = false;
								continue;
							} 
		
				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='b' || html.b[j+2]=='B')
						if (html.b[j+3]=='o' || html.b[j+3]=='O')
							if (html.b[j+4]=='d' || html.b[j+4]=='D')
								if (html.b[j+5]=='y' || html.b[j+5]=='Y')
									if (html.b[j+6]=='>') 
									{
										ByteClass BC = new ByteClass();
										BC.Add(q.am("PAAvAHQAYQBiAGwAZQA+AA=="));
										html.Insert(BC,j);
										j += BC.len;
									
										j += 6;
										ret = table_types.TABLE_NORMAL;

										return ret;
									} 

				if (html.b[j]=='<')
					go_to_end_htm_tag(html, ref j) ;
				else
					if (!IsSpaceByte(html.b[j]))
						if (bStartRow && !bAnyTd)
						{
							html.b[posBoldBegin] = (byte)' ';
							html.b[posBoldBegin+1] = (byte)' ';
							html.b[posBoldBegin+2] = (byte)' ';
							html.b[posBoldBegin+3] = (byte)' ';
							html.b[posBoldBegin+4] = (byte)' ';
							bAnyTd = true ;
						}
			}
			
			if (maxcol > tp.cols)
				tp.cols = maxcol;
			return ret ;
		}

		//it is another version of TableBeautifier for STRING data;
		//
		//parse the <table...>...</table> (and </body>,</html>)
		//
		void BeautifyTable(ByteClass html, int i, table_params tp)
		{
			int j = i;
			int cols = 0;

			int tablesh = 1;
			int strsh1 = 0;

			int str_begin2 = 0 , line_cn2 = 0 , strsh2 = 0;

			bool bStartNewRow = false;
			bool bStartRow = false;
			bool bAnyTd = false;
			int posBoldBegin = 0;

			Tag tag = new Tag(); 

			//determination of begin of tag 
			go_to_end_htm_tag(html , ref j) ; 
			j ++; 
			
			for ( ; j < html.len ; j++)
			{
				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='a' || html.b[j+3]=='A')
							if (html.b[j+4]=='b' || html.b[j+4]=='B')
								if (html.b[j+5]=='l' || html.b[j+5]=='L')
									if (html.b[j+6]=='e' || html.b[j+6]=='E')
										if (html.b[j+7]=='>') 
										{
											break;
										} ; 

				if (html.b[j]=='<')
					if (html.b[j+1]=='t' || html.b[j+1]=='T')
						if (html.b[j+2]=='a' || html.b[j+2]=='A')
							if (html.b[j+3]=='b' || html.b[j+3]=='B')
								if (html.b[j+4]=='l' || html.b[j+4]=='L')
									if (html.b[j+5]=='e' || html.b[j+5]=='E')
										if (html.b[j+6]=='>' || IsSpaceByte(html.b[j+6]) ) 
										{
											j+=6;
											tablesh ++;

											for ( ; tablesh > 1 && j < html.len ; j++)
											{
												if (html.b[j]=='<' && html.b[j+1]=='/')
													if (html.b[j+2]=='t' || html.b[j+2]=='T')
														if (html.b[j+3]=='a' || html.b[j+3]=='A')
															if (html.b[j+4]=='b' || html.b[j+4]=='B')
																if (html.b[j+5]=='l' || html.b[j+5]=='L')
																	if (html.b[j+6]=='e' || html.b[j+6]=='E')
																		if (html.b[j+7]=='>') 
																		{
																			tablesh --;
																			j+=6;
																			continue;
																		} ; 

												if (html.b[j]=='<')
													if (html.b[j+1]=='t' || html.b[j+1]=='T')
														if (html.b[j+2]=='a' || html.b[j+2]=='A')
															if (html.b[j+3]=='b' || html.b[j+3]=='B')
																if (html.b[j+4]=='l' || html.b[j+4]=='L')
																	if (html.b[j+5]=='e' || html.b[j+5]=='E')
																		if (html.b[j+6]=='>' || IsSpaceByte(html.b[j+6]) )
																			tablesh ++;
											}

											go_to_end_htm_tag(html, ref j);
											continue;
										}; 
			
				if (html.b[j]=='<')
					if (html.b[j+1]=='t' || html.b[j+1]=='T')
						if (html.b[j+2]=='h' || html.b[j+2]=='H')
							if (html.b[j+3]=='e' || html.b[j+3]=='E')
								if (html.b[j+4]=='a' || html.b[j+4]=='A')
									if (html.b[j+5]=='d' || html.b[j+5]=='D')
										if (html.b[j+6]=='>') 
										{
											cols = 0 ;
											strsh1 = 0;
											bStartNewRow = true;
											j += 6;
											continue;
										} ; 
			
				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='h' || html.b[j+3]=='H')
							if (html.b[j+4]=='e' || html.b[j+4]=='E')
								if (html.b[j+5]=='a' || html.b[j+5]=='A')
									if (html.b[j+6]=='d' || html.b[j+6]=='D')
										if (html.b[j+7]=='>') 
										{
											j += 7;
											bStartNewRow = false;
											continue;
										} ; 
				
				if (html.b[j]=='<')
					if (html.b[j+1]=='t' || html.b[j+1]=='T')
						if (html.b[j+2]=='r' || html.b[j+2]=='R')
							if (html.b[j+3]=='>' || IsSpaceByte(html.b[j+3]))
							{
								if (bStartNewRow || bStartRow)
									if (cols == 0)
									{
										bStartRow = true;
										bStartNewRow = false;
										continue;
									}

								cols = 0 ;
								strsh1 = 0;
								bStartNewRow = false;
								bStartRow = true;
								bAnyTd = false;
								go_to_end_htm_tag(html, ref j);
								continue;
							} ; 

				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='r' || html.b[j+3]=='R')
							if (html.b[j+4]=='>') 
							{
								//pad the row with empty cells
								for (int col = cols + strsh1; col < tp.cols; col++)
								{
									ByteClass BC = new ByteClass();
									BC.Add(q.am("PAB0AGQAPgA8AC8AdABkAD4A"));
									html.Insert(BC,j);
									j += BC.len;
								}

								j+=4;
								if (bStartRow == false && cols >0)
								{
									cols = 0 ;
									strsh1 = 0;
								}

								bStartRow = false;
								bAnyTd = false; 
								continue;
							} ; 

				if (html.b[j]=='<')
					if (html.b[j+1]=='t' || html.b[j+1]=='T')
						if (html.b[j+2]=='d' || html.b[j+2]=='D' || html.b[j+2]=='H' || html.b[j+2]=='h')
							if (html.b[j+3]=='>' || IsSpaceByte(html.b[j+3])) 
							{
								if (bStartRow == false)
								{
									ByteClass BC = new ByteClass();
									BC.Add(q.am("PAB0AHIAPgA="));
									html.Insert(BC,j);
									j += BC.len ;						
									bStartRow = true;
									cols = 0;
									strsh1 = 0;
								};
								line_cn2 = 0;

								int ignored = -1111 ;
								ParseCellAttributes(html, j , html.len , ref str_begin2, ref line_cn2, ref strsh2, null, ignored, ref ignored, null, ref ignored, ref ignored, ref ignored);
								if (line_cn2 >1) 
									strsh1 += line_cn2 -1;
								cols ++ ;
								bAnyTd = true;
								go_to_end_htm_tag(html , ref j );
								continue;
							} 
				
				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='t' || html.b[j+2]=='T')
						if (html.b[j+3]=='d' || html.b[j+3]=='D' || html.b[j+3]=='h' || html.b[j+3]=='H')
							if (html.b[j+4]=='>') 
							{
								posBoldBegin = j;
								j+=4; 
								bAnyTd = false;
								continue;
							} 

				if (html.b[j]=='<' && html.b[j+1]=='/')
					if (html.b[j+2]=='b' || html.b[j+2]=='B')
						if (html.b[j+3]=='o' || html.b[j+3]=='O')
							if (html.b[j+4]=='d' || html.b[j+4]=='D')
								if (html.b[j+5]=='y' || html.b[j+5]=='Y')
									if (html.b[j+6]=='>') 
									{
										ByteClass BC = new ByteClass();
										BC.Add(q.am("PAAvAHQAYQBiAGwAZQA+AA=="));
										html.Insert(BC,j);
										j += BC.len;

										j += 6;
										break;
									} ; 

				if (html.b[j]=='<')
					go_to_end_htm_tag(html, ref j) ;
				else
					if (!IsSpaceByte(html.b[j]))
						if (bStartRow && !bAnyTd)
						{
							html.b[posBoldBegin] = (byte)' ';
							html.b[posBoldBegin+1] = (byte)' ';
							html.b[posBoldBegin+2] = (byte)' ';
							html.b[posBoldBegin+3] = (byte)' ';
							html.b[posBoldBegin+4] = (byte)' ';
							bAnyTd = true ;
						}
			}
		}

        /// <summary>
		/// convertion of file name to directory name
		/// </summary>
		void TrimToDirectory(ByteClass sdt)
		{
			int len ;
			int p ;
			len = sdt.len;
			for (p=len;p>0 && sdt.b[p]!='\\' && sdt.b[p]!='/';p--)
				;
			sdt.len = p+1 ;
		}

		//extraction of the last part of the sdt path
		void GetLastPathPart(ByteClass sdt , ByteClass lastPart)
		{
			int len = sdt.len - 1;
			int j = len ;

			while (j > 0 && sdt.b[j] != (byte)'\\' && sdt.b[j] != (byte)'/')
				j -- ;

			while (j < sdt.len - 1)
			{
				lastPart.Add(sdt.b[j+1]);
				j++;
			}
		}

		string GetAbsoluteUrl(string baseDirectory , string fileHref)
		{
			string absoluteFileName = "";
			int iBaseDirSh = 0;
			int iDotSh = 0;
			int i = 0;
			int ndir = 0;
			int istart = 0;
			
			if (baseDirectory.Length > 8)
				for (i = 7 ; i < baseDirectory.Length ; i++)
				{
					if (baseDirectory[i] == '/')
					{
						istart = i;
						break;
					}
				}
			else
				return absoluteFileName;

			iDotSh = istart;
			for(i = baseDirectory.Length -1 ; i > istart ; i--)
			{
				if (baseDirectory [i] == '.')
				{
					iDotSh = i;
					break ;
				}
			}

			for(i = baseDirectory.Length -1 ; i > iDotSh ; i--)
			{
			   if ( baseDirectory[i] == '/')
				   ndir ++;
			}

			if (fileHref.Length > 0)
			{
				if (fileHref[0] == '/')
					iBaseDirSh = ndir;
				else if (fileHref[0] == '.')
				{
					i = 0;
					while (i + 3 < fileHref.Length)
					{
						if (fileHref[i] != '.'
							||  fileHref[i+1] != '.'
							||  fileHref[i+2] != '/')
							break;
						else
						{
							fileHref = fileHref.Remove(0,3);
							i = 0;
							iBaseDirSh ++;
						}
					}
				}
				else
					iBaseDirSh = 0;
			} 

			absoluteFileName = baseDirectory;
			
			ndir = 0;
			for (i = baseDirectory.Length -2 ; i >= iDotSh ; i--)
			{
				if (baseDirectory [i] == '/')
				{   
					ndir ++;
					absoluteFileName = baseDirectory.Remove(i, 
									   baseDirectory.Length - i);
				}
				if ( ndir >= iBaseDirSh)
					break;
			}
			
			absoluteFileName = absoluteFileName + "/" + fileHref;
			
			for (i = iDotSh ; i < absoluteFileName.Length - 1 ; i++)
			{
				if (absoluteFileName[i] == '/' 
					&& absoluteFileName[i+1] == '/')
					absoluteFileName = absoluteFileName.Remove(i,1);
			}
			
			return absoluteFileName;
		}
		
		void CombineLocalPath(ByteClass BaseDir , ByteClass FileHref)
		{
			int  i ;
			int len1 ;
			int len2;	
			int nFinddots = 0;
			int shGoodRef;
	
			ByteClass baseFileName = new ByteClass();

			//if there is a path 
			if (char.IsLetter((char)FileHref.b[0])
				&& FileHref.b[1] == (byte)':' 
				&& FileHref.b[2] == (byte)'\\')
			{
				BaseDir.Clear();
				for (i=0 ; i< FileHref.len ; i++)
					BaseDir.Add(FileHref.b[i]);
				return;
			}

			//remove from BaseDir file name
			for (i = 0; i < 9; i++)
			{
				baseFileName.Add(BaseDir.b[i]);
				if (BaseDir.b[i] == (byte)'\\')
				{
					i ++;
					baseFileName.b[i] = 0;
					break;
				}
			}
			
			len1 = baseFileName.len ;
			len2 = BaseDir.len;

			//determination of the beginning of refernce 
			for (i=0 ; i< FileHref.len ; i++) 
			{
				if (FileHref.b[i] != (byte)'.' && FileHref.b[i]!=(byte)'\\')
					break;
				else
					if ( FileHref.b[i] == (byte)'.'
						&& FileHref.b[i+1] == (byte)'.' 
						&& FileHref.b[i+2] == (byte)'\\')
						nFinddots ++;
			}
			shGoodRef = i;
			
			//determination of base directory
			for (i=len2 - 2; i>= len1 -1 && nFinddots >0; i--)
			{
				if (BaseDir.b[i] == (byte)'\\')
					nFinddots --;
				if (nFinddots == 0)
				{
					i++;
					BaseDir.b[i] = 0;
					BaseDir.len = i +1;
					break;
				}
			}

			//if root didn't be shoted then unite path and refernce
			if (BaseDir.len > len1) 
				for (i=shGoodRef; i < FileHref.len; i++)
					BaseDir.Add(FileHref.b[i]);
			else
			{
				//restore root of past path
				BaseDir.Clear();
				for (i=0 ; i< baseFileName.len ; i++)
					BaseDir.Add(baseFileName.b[i]);

				//unite it with refernce
				for (i=shGoodRef; i < FileHref.len; i++)
					BaseDir.Add(FileHref.b[i]);
			}
		}

		static string Recode(string html , System.Text.Encoding enc , System.Text.Encoding outenc )
		{ 
			System.Text.Decoder d = enc.GetDecoder();
			
			byte [] originalByte = outenc.GetBytes(html) ; 

			int theChars = d.GetCharCount(originalByte,0,originalByte.Length) ; 

			char[] chars = new char[theChars] ; 
			
			d.GetChars ( originalByte, 0, originalByte.Length, chars, 0 );
			
			return new String(chars) ; 
		}

		int StringToBytes(string str , ByteClass html , int codepage)
		{
			html.Clear();
			for (int i = 0; i < str.Length; ++i)
			{	
				//for skipping BOM
				if (i == 0 && str[0] == 239 && str[1] == 187 && str[2] == 191)
				{
					i += 2;
					continue;
				}
				html.Add((byte)str[i]);
			}

			if (codepage == 65001)
			{
				string codeString = System.Text.Encoding.UTF8.GetString(html.b, 0, html.len);
				html.Clear();

				for (int i = 0; i < codeString.Length; ++i)
				{
					if (codeString[i] > 255)
						html.Add("&#" + ((int)codeString[i]).ToString() + ";");
					else
						html.Add((byte)codeString[i]);
				}
			}
			return 0;
		}

		static string DecodeUtf7(string str)
		{
			System.Text.Encoding enc = System.Text.Encoding.GetEncoding(q.am(""));
			System.Text.Encoding utf7 = System.Text.Encoding.UTF7;
			byte[] bytes = enc.GetBytes(str);
			return utf7.GetString(bytes);
		}

		public delegate void BeforeImageDownloadEventHanfler(System.Net.HttpWebRequest webFileWebRequest);
		/// <summary>
		/// Change Download Image Options
		/// </summary>
		public event BeforeImageDownloadEventHanfler BeforeImageDownload
		{
			add
			{
				beforeImageDownloadHandler += value;
			}
			remove
			{
				beforeImageDownloadHandler -= value;
			}
		}


		//call User-defined code before image downloads
		internal void OnBeforeImageDownload(System.Net.HttpWebRequest webFileRequest)
		{
			if (webFileRequest == null)
				throw new System.ArgumentNullException(q.am("YQBXAGUAYgBSAGUAcQB1AGUAcwB0AA=="));
			
			if (beforeImageDownloadHandler != null)
				beforeImageDownloadHandler(webFileRequest);
		}


		//search an array of images for a specified image
		bool ContainsImage(string pathToFind , System.Collections.ArrayList images , ref HtmlBeautifierImage outimage)
		{
			bool ret = false;
			for (int i = 0; i <images.Count; i++)
			{
				if (((HtmlBeautifierImage)images[i]).path == pathToFind)
				{
					ret = true;
					break;
				}
			}
			return ret;
		}

		/// <summary>
		/// Convert HTML to Text. 
		/// </summary>
		/// <returns>Text. 
		/// </returns>
		/// <param name="htmlString">String (bytecode in ANSI or UTF8) with HTML.</param>
        public string ConvertString(string htmlString)
		{
			string str = "";
			
			try
			{
				str = HtmlToRtfDocument(htmlString , null);

				return str;
			}
			catch
			{					
                return "";
			}
		}

		/// <summary>
		/// Convert HTML to Text with saving images from HTML.
		/// </summary>
		/// <returns> return Text. 
		/// </returns>
		/// <param name="htmlString"> String (bytecode in ANSI or UTF8) with HTML.</param>
		/// <param name="ImageList"> You can get an ArrayList with
		/// the descriptions of images from HTML. 
		/// NOTE! You have to create our own HtmlBeautifierImage.
		/// Fill properties path and data for each HtmlBeautifierImage.
		/// </param>
		public string ConvertString(string htmlString , ArrayList ImageList)
		{
			string str = "";

			try
			{
				str = HtmlToRtfDocument(htmlString , ImageList);

				return str;
			}
			catch
			{
				return "";
			}
		}

		/// <summary>
		/// Convert HTML file to TXT file 
		/// </summary>
		/// <param name="htmlFile">HTML file</param>
		/// <param name="outFolder">path for a result file.</param>
		/// <returns> Return 0 if all successfully converted 
		/// Return 1 if convertation is failed
		/// </returns>
		public int ConvertFile(string htmlFile , string outFolder)
		{
			ByteClass html = new ByteClass();
			ByteClass txt = new ByteClass();
			
			//Load source code from Web Site
			string sCode = "";
			string sUrl = "";
			bool bCode = false;

			//if htmlfile refers to the URL
			if (htmlFile[0] == 'h' || htmlFile[0] == 'H')
				if (htmlFile[1] == 't' || htmlFile[1] == 'T')
					if (htmlFile[2] == 't' || htmlFile[2] == 'T')
						if (htmlFile[3] == 'p' || htmlFile[3] == 'P')
							if (htmlFile[4] == ':' && htmlFile[5] == '/' && htmlFile[6] == '/')
							{
								//sUrl value will be == "" if no HTTP stream was retrieved
								sUrl   = DownloadPageText(htmlFile);
								sHTMLPath = check_url_addr(htmlFile);
							}

			if (sUrl.Length > 0)
			{
				bCode = true;
				sCode = sUrl;
			}

			//check if the htmlFile exists
			if (!bCode && !File.Exists(htmlFile))
				return 1;

			//it works only if htmlFile is a local file
			if (!bCode)
			{
				//open the html file
				FileStream fi = new FileStream(htmlFile , FileMode.Open, 
												FileAccess.Read, FileShare.Read);
				
				ByteClass Code = new ByteClass((int)fi.Length);
				
				try
				{
					Code.Clear();
					
					Code.len = fi.Read(Code.b , 0 , (int)fi.Length);
					
					fi.Close();

					sCode = Code.ByteToString();
				}
				catch (Exception)
				{
					return 1;
				}
			}

            //
            //checking for output directory - file existance
            //

			bool fileNameInOutputDir = false;
			bool dotReached = false;
			int ch;

			string sOutputDir = "";

			//проход с конца строки outFolder
			for (ch = outFolder.Length - 1; ch > 0; ch--)
			{
				if (outFolder[ch] == '.')
				   dotReached = true;

				if (outFolder[ch] == '\\' || outFolder[ch] == '/')
				{
				   if (dotReached == false)
				      break;

                   fileNameInOutputDir = true;
				   break;
				}
			}
			//a file name with no folder before it
			if (ch == 0 && dotReached && !Directory.Exists(outFolder))
				fileNameInOutputDir = true;

			if (File.Exists(outFolder))
			{
				if ((File.GetAttributes(outFolder) & FileAttributes.Directory) == FileAttributes.Directory)
				{
					sOutputDir = Path.GetFullPath(outFolder);

					if (sOutputDir[sOutputDir.Length - 1] != '\\'
						|| sOutputDir[sOutputDir.Length - 1] != '/')
						sOutputDir = sOutputDir + "\\";
				}
				else
				{
					if (fileNameInOutputDir == false)
					{
						sOutputDir = Path.GetDirectoryName(Path.GetFullPath(outFolder));

						if (sOutputDir[sOutputDir.Length - 1] != '\\'
							|| sOutputDir[sOutputDir.Length - 1] != '/')
							sOutputDir = sOutputDir + "\\";
					}
					else
					{
						sOutputDir = outFolder;
					}
				}
			}
			else
			{
				try
				{
					//может быть папка без слеша на конце, например:
					// ... hh.chm::/res
					if ((File.GetAttributes(outFolder) & FileAttributes.Directory) == FileAttributes.Directory)
					{
						sOutputDir = Path.GetFullPath(outFolder);

						if (sOutputDir[sOutputDir.Length - 1] != '\\'
							&& sOutputDir[sOutputDir.Length - 1] != '/')
							sOutputDir = sOutputDir + "\\";
					}
					else
					{
						sOutputDir = Path.GetDirectoryName(outFolder);

						if (sOutputDir[sOutputDir.Length - 1] != '\\'
							|| sOutputDir[sOutputDir.Length - 1] != '/')
							sOutputDir = sOutputDir + "\\";
					}
				}
				catch (Exception)
				{
					sOutputDir = outFolder;
				}
			}

            //
            //name of file
            //

			string strFileName = Path.GetFileNameWithoutExtension(htmlFile);
			string outputFormatName ;

			if (iOutputTextFormat == eOutputTextFormat.Doc)
				strFileName = strFileName + ".doc";
			else if (iOutputTextFormat == eOutputTextFormat.TextUnicode ||	iOutputTextFormat == eOutputTextFormat.TextAnsi )
				strFileName = strFileName + ".txt";			
			else if (iOutputTextFormat == eOutputTextFormat.Html)
				strFileName = strFileName + ".htm";
			else
				strFileName = strFileName + ".rtf";

			outputFormatName = sOutputDir;

			if (fileNameInOutputDir == false)
				outputFormatName = outputFormatName + strFileName;

			if (bCode == false)
			{
				sHTMLPath = Path.GetDirectoryName(Path.GetFullPath(htmlFile));

				if (sHTMLPath[sHTMLPath.Length - 1] != '\\')
					sHTMLPath = sHTMLPath + "\\";
			}

			try
			{
				string cnvtxt = ConvertString(sCode);
				
				if (cnvtxt.Length == 0)
					return 3;

				if (iOutputTextFormat == eOutputTextFormat.TextAnsi ||
					iOutputTextFormat == eOutputTextFormat.Html)
				{
					FileStream fo = new FileStream(outputFormatName , FileMode.Create , FileAccess.Write);
					
					byte[] txtbyte = new byte[cnvtxt.Length];
					
					for (int i = 0; i < cnvtxt.Length; ++i)
						txtbyte[i] = (byte)cnvtxt[i];

					fo.Write(txtbyte , 0, txtbyte.Length);
					fo.Close();
				}
				else
				{
					StreamWriter fo = new StreamWriter(outputFormatName, false);
                    fo.Write(cnvtxt);
					fo.Close();
				}
			}
			catch (Exception)
			{
				return 3;
			}
			return 0;
		}

  
		/// <summary>
		/// Convert HTML file to String()
		/// </summary>
		/// <param name="htmlFile">HTML file name that will be converted</param>
		/// <returns>Returns an empty string if the HTML to Text convertation is failed
		/// or Returns a well-formatted string representing the content of the converted document
		/// </returns>
		public string ConvertFileToString(string htmlFile)
		{
			string str = "";

			// проверка на то , называется ли WEB страницей
			//  то - считываем ее и конвертируем

			//if htmlfile refers to the URL
			if (htmlFile[0] == 'h' || htmlFile[0] == 'H')
				if (htmlFile[1] == 't' || htmlFile[1] == 'T')
					if (htmlFile[2] == 't' || htmlFile[2] == 'T')
						if (htmlFile[3] == 'p' || htmlFile[3] == 'P')
							if (htmlFile[4] == ':' && htmlFile[5] == '/' && htmlFile[6] == '/')
							{
								string sUrl;

								//sUrl value will be == "" if no HTTP stream was retrieved
								sUrl = DownloadPageText(htmlFile);
								sHTMLPath = check_url_addr(htmlFile);   
	            
								if (sUrl.Length > 0)
									str = ConvertString(sUrl);
								
								return str;
							}

			//check if the htmlFile exists
			if (!File.Exists(htmlFile))
				return "";

			sHTMLPath = Path.GetDirectoryName(Path.GetFullPath(htmlFile));

			if (sHTMLPath[sHTMLPath.Length - 1] != '\\')
				sHTMLPath = sHTMLPath + "\\";


			//open the html file
			FileStream fi = new FileStream(htmlFile , FileMode.Open, FileAccess.Read);
			ByteClass Code = new ByteClass((int)fi.Length);
			try
			{
				Code.Clear();
				Code.len = fi.Read(Code.b , 0 , (int)fi.Length);
				fi.Close();
				string str2 = Code.ByteToString();

				if (str2.Length > 0)
					str = ConvertString(str2);
			}
			catch (Exception ex)
			{
				Console.WriteLine("The file could not be read:");
				Console.WriteLine(ex.Message);
			}

			return str;
		}


		/// <summary>
		/// Convert HTML string to TXT file 
		/// </summary>
		/// <param name="htmlString">HTML string</param>
		/// <param name="rtfFile">path for a result file.</param>
		/// <returns> Return 0 if all successfully converted 
		/// Return 1 if convertation is failed
		/// </returns>
		public int ConvertStringToFile(string htmlString, string rtfFile)
		{
			string txt = "";

			try
			{
 				//convert html to rtf
				txt = ConvertString(htmlString);
                    
				if (txt.Length == 0)
					return 3;

				//write the txt file
				if (iOutputTextFormat == eOutputTextFormat.TextAnsi)
				{
					FileStream fo = new FileStream(rtfFile , FileMode.Create , FileAccess.Write);
					
					byte[] txtbyte = new byte[txt.Length];
					
					for (int i = 0; i < txt.Length; ++i)
						txtbyte[i] = (byte)txt[i];

					fo.Write(txtbyte , 0, txtbyte.Length);
					fo.Close();
				}
				else
				{
					StreamWriter fo = new StreamWriter(rtfFile, false);
                    fo.Write(txt);
					fo.Close();
				}
			}
			catch (Exception ex)
			{
                Console.WriteLine("The file could not be read:");
				Console.WriteLine(ex.Message);
				return 1;
			}
			return 0;
		}
    }
}
