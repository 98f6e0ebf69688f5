using System;
using System.Collections;
using System.Text;
using OGQXB3GQCFpv7tVuBv;
using VU87hZjxUcxMZwezjrpQX;
using PrivovanSoft.RenlaZa;
using cyvera;

namespace cyvera
{
	public partial class Parser
	{
		bool ProcessSpecialSymbol (byte[] rtfByte, ByteClass newLine,
				     ref byte[] txtRtf, ref int outputLength, XRef xref, Fonts f, Colors c, 
				       Pictures image, PageProperties pp, TextFormat tf, PrivovanSoft.RenlaZa.CTextStyle ts, CPageStyle cps, Table newtbl,
				         ref nyWiihPN1D1ROqbFZY TransperentAccept)
        {
			if (rtfByte [tf.posRtf] == '\\')
            {
					txtRtf = CS6YnRRqj (rtfByte, ref tf.posRtf, tf);
					if (tf.posRtf > outputLength)
						return true;
					if (txtRtf [1] == 't' && txtRtf [2] == 'a' &&
					    txtRtf [3] == 'b' && OoSrPttvb (txtRtf [4])) {
						if (newLine != null) {
							newLine.Add (ep5l9QKye (tf, pp, c));
							newLine.Add (gXgepDIQC (tf, pp));
						}
						if (tf.kolSpaceResult == 0) {
							tf.posEndWordRtf--;
							
						}
						tf.posEndWordRtf = tf.posRtf;
						if (!tf.spaceWrite){
							tf.widthIdle = 0;
						}

					}
					TransperentAccept = uOpqw8YVr (rtfByte, txtRtf, xref, f, c, image, pp, tf, ts, cps);

					switch (TransperentAccept) {
					   case nyWiihPN1D1ROqbFZY.IAb2K1AvG:
							tf.posRtf = bECJTxOJr (tf, tf.posRtf - 1);
							tf.posRtf--;
							tf.symbolUnicodDeleteNext = false;
							break;
					   case nyWiihPN1D1ROqbFZY.IB2HGfUfq:
						    tf.symbolWrite = true;
						    tf.posRtf++;
						    break;
					   case nyWiihPN1D1ROqbFZY.Gkyfec5LL:
						    tf.symbolHexWrite = true;
						    break;
					   case nyWiihPN1D1ROqbFZY.MP9TWyYYx:
						    tf.symbolUnicod = true;
						    if (tf.valueUnicod == -1)
							    return true;
						    if (!tf.writeProp) {
							    if (newLine != null) {
								    newLine.Add (GWhmFZgqE (c, pp, tf));
							    }
							    tf.writeProp = true;
						    }
						    break;
					   case nyWiihPN1D1ROqbFZY.GWhmFZgqE:
						    if (!tf.writeProp) {
							    if (newLine != null) {
								    newLine.Add (GWhmFZgqE (c, pp, tf));
							    }
							    tf.writeProp = true;
						    }
						    tf.symbolUnicodDeleteNext = false;
						    break;
					   case nyWiihPN1D1ROqbFZY.OoSrPttvb:
						    break;
				}//switch (TransperentAccept)
if (!tf.endLine && !tf.symbolHexWrite && !tf.symbolWrite && !tf.symbolUnicodDeleteNext &&
							tbl.view12 == 1 && !tf.symbolUnicod)
						return true;
					
                    if (tbl.flag == 0) {
						if (tbl.view12 == 2) {
							if (newLine != null) {
								int len = newLine.len;
								newLine.AddToStart (fv6RhB8J9 (c, tf));
								if (pp.curPage == -1 && tf.posNumPages != 0)
									tf.posNumPages += newLine.len - len;
								newLine.Add (hViSMJtjV (c, tf, pp));
							}
						}
						tbl.flag = -1;
					}
                    
					if (tbl.view12 == 2) {
						if (tbl.flag == 1 || tbl.flag == 2) {
							if (tbl.r >= 0 && tbl.c >= 0) {
								if (newLine != null) {
									if ((tbl.c < ((ArrayList)tbl.arTrow [tbl.r]).Count)){
										if (tbl.GetCell (tbl.r, tbl.c).btext == tbl.GetCell (tbl.r, tbl.c).etext 
											&& tbl.GetCell (tbl.r, tbl.c).mrgv != 1) {
												tbl.GetCell (tbl.r, tbl.c).y2 = pp.cury;
												if (tbl.r != newtbl.r)
													newtbl.Clear ();
												if (newtbl.arTrow.Count == 0 && tbl.arTrow.Count != 0) {
													tbl.TableCopy (newtbl);
													newtbl.arTrow.Clear ();
                                                    newtbl.arTrow.Add(new ArrayList());

												}
																																								
												Cell cell = new Cell ();
                                                ((ArrayList)newtbl.arTrow[0]).Add(cell);
												
											}
								
										else {
											int lenS = newLine.len;
											newLine.AddToStart (gGHibi4w4 (tbl.r, tbl.c, f, c, image, tf, pp, rtfByte, xref, ts, cps, newtbl));
                                            Cell cell = (Cell)((ArrayList)tbl.arTrow[tbl.r])[tbl.c];

											GetPropertyBeforeText (rtfByte, cell.etext + 6, tf, pp, ts);
											if ((tbl.c + 1) == tbl.cn) {	
                                                for (int tblr = 0; tblr < newtbl.arTrow.Count; tblr++)
                                                {
                                                    bool endTableRow = true;
                                                    for (int tblri = 0; tblri < ((ArrayList)newtbl.arTrow[tblr]).Count; tblri++)
                                                    {
                                                        Cell newTblCell = (Cell)((ArrayList)newtbl.arTrow[tblr])[tblri];
												
                                                        if (newTblCell.btext != newTblCell.etext)
                                                            endTableRow = false;
													}
													
													if (endTableRow)
													{
                                                        newtbl.arTrow.RemoveAt(tblr);
                                                        tblr--;
                                                    }
												}
												int flyS = tbl.flag;
												DispatchRow (xref, rtfByte, f, c, image, pp, tf, ts, cps);
												tf.posEndWordRtf = tf.posRtf;
												if (tbl.flag != -1)
													tbl.flag = 0;
												else
													tbl.flag = -1;
												if (tbl.flag == 0 && tbl.view12 == 2) {
													if (newLine != null) {
														int len = newLine.len;
														newLine.AddToStart (fv6RhB8J9 (c, tf));
														if (pp.curPage == -1 && tf.posNumPages != 0)
															tf.posNumPages += newLine.len - len;
														newLine.Add (hViSMJtjV (c, tf, pp));
													}
												}
												tbl.flag = flyS;
												tbl.c = -1;
											}//if (tbl.c + 1 == tbl.cn)
											if (pp.curPage == -1 && tf.posNumPages != 0)
												tf.posNumPages += newLine.len - lenS;
											if ((tbl.c + 1) == tbl.cn) {
                                                newtbl.r = newtbl.arTrow.Count - 1;
												bool endPage = ScanTblForEndPage (newtbl);
												tf.endPage = endPage;
                                                if (newtbl.arTrow.Count > 0)
													tf.endPage = true;
											}
											if ((tbl.c + 1) == tbl.cn && (tbl.r + 1) < tbl.arTrow.Count)
                                                tbl.arTrow.RemoveAt(0);
									  }
									}
								}//if (newLine != null) {
							return true;
							}
						}
					}
					if (tbl.flag != -1)
						return true;
					if (!tf.endLine && !tf.symbolHexWrite && !tf.symbolWrite && !tf.symbolUnicodDeleteNext && !tf.symbolUnicod)
						return true;

			}//if (rtfByte [tf.posRtf] == '\\')----------
			if (tbl.flag == 1 && tbl.view12 == 1)
				return true;
					//----------------------------------    	
			if (tf.shpPosClose == tf.posRtf) {
						//write line
						if (tf.shpType == eShp.Line) {
							if (newLine != null) {
								if (!tf.writeProp)
								{
									newLine.Add (GWhmFZgqE (c, pp, tf));
								}
								newLine.Add (am.bs("IABFAFQADQA="));
								if (tf.shpLineColor != -1)
								{
									newLine.Add (tFFAVJvkQ (tf.shpLineColor));
									newLine.Add (am.bs("IABSAEcAIAA="));
								}
								else
									newLine.Add (am.bs("MAAgADAAIAAwACAAUgBHACAA"));
								if (tf.shpLineWidth != -1)
								{
									newLine.Add ((tf.shpLineWidth / 12700).ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
									newLine.Add (am.bs("IAB3ACAAMQAgAEoAIAA="));
								}
								else
									newLine.Add (am.bs("MQAgAHcAIAAxACAASgAgAA=="));
								//position where write line
								newLine.Add (tf.shpLeft.ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add ((pp.pageHeight - tf.shpTop).ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add (am.bs("bQAgAA=="));
								newLine.Add (tf.shpRight.ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add ((pp.pageHeight - tf.shpBottom).ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add (am.bs("bAAgAFMADQA="));
								newLine.Add (am.bs("IABCAFQADQA="));
								if (!tf.writeProp)
									newLine.Add (MP9TWyYYx (xref, f, c, tf, pp, ts));
							}
						}
						//write rectangle
						if (tf.shpType == eShp.BkGround) {
							if (newLine != null) {
								if (!tf.writeProp)
									newLine.Add (GWhmFZgqE (c, pp, tf));								
								newLine.Add (am.bs("IABFAFQADQA="));
								string fillColor = tFFAVJvkQ (tf.shpFillColor);
								newLine.Add (fillColor + am.bs("IAByAGcAIAA="));
								newLine.Add (fillColor + am.bs("IABSAEcAIAANAA=="));
								newLine.Add (tf.shpLeft.ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add ((pp.pageHeight - tf.shpBottom).ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add (am.bs(""));
								newLine.Add ((tf.shpRight - tf.shpLeft).ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add ((0 - tf.shpTop + tf.shpBottom).ToString (am.bs("IwAuADAAMAA="), new System.Globalization.CultureInfo ("")));
								newLine.Add (am.bs("IAA="));
								newLine.Add (am.bs(""));
								tf.shpTop = -1;

								newLine.Add (am.bs("IABCAFQADQA="));
								if (!tf.writeProp)
									newLine.Add (MP9TWyYYx (xref, f, c, tf, pp, ts));
							}
						}
						tf.shpType = eShp.None;
					}
			
			if (rtfByte [tf.posRtf] == '}' && !tf.symbolHexWrite && !tf.symbolWrite && !tf.endLine && !tf.endLinePar) {
						if (tf.headerFooterWrite > tf.posRtf)
							tf.headerFooterWrite = -1;
				if ((tf.pnText > 0) && (tf.pnText >= tf.posRtf)) {
							tf.pnText = 0;
							tf.posRtf = tf.thisBulletParEnd - 1;
							tf.thisBulletParStart = 0;
							tf.thisBulletParEnd = 0;
					
							d8HbhORU3 (tf, pp);
							MWEUNffGy (tf, pp);
				}
				if (tf.arColorBkWidth.Count > 0) {
					for (int i = tf.arColorBkWidth.Count - 1; i >= 0; i--) {
						if (((ColorBkStruct)tf.arColorBkWidth [i]).dposy == 0) {
							if (((ColorBkStruct)tf.arColorBkWidth [i]).posClose > tf.posRtf)
								break;
							else
								((ColorBkStruct)tf.arColorBkWidth [i]).dposy = pp.cury - ((ColorBkStruct)tf.arColorBkWidth [tf.arColorBkWidth.Count - 1]).bposy;
						}
					}
				}
					for (int i = tf.arFont.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arFont [i]).epos > tf.posRtf)
							break;
						tf.arFont.RemoveAt (i);
					}
					for (int i = tf.arBold.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arBold [i]).epos > tf.posRtf)
							break;
						tf.arBold.RemoveAt (i);
					}
					for (int i = tf.arItalic.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arItalic [i]).epos > tf.posRtf)
							break;
						tf.arItalic.RemoveAt (i);
					}
					for (int i = tf.arCaps.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arCaps [i]).epos <= tf.posRtf)
							tf.arCaps.RemoveAt (i);
					}
					for (int i = tf.arV.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arV [i]).epos <= tf.posRtf)
							tf.arV.RemoveAt (i);
					}
					for (int i = tf.arUline.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arUline [i]).epos > tf.posRtf)
							break;
						if (((PosStruct)tf.arUline [i]).item == 1) {
							((PosStruct)tf.arUline [i]).item = 3;
							((PosStruct)tf.arUline [i]).item2 = ((PosStruct)tf.arColor [tf.arColor.Count - 1]).item;
						}
					    else
						    tf.arUline.RemoveAt (i);
					}
					for (int i = tf.arStrike.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arStrike [i]).epos > tf.posRtf)
							break;
						if (((PosStruct)tf.arStrike [i]).item == 1) {
							((PosStruct)tf.arStrike [i]).item = 3;
						}
						else
							tf.arStrike.RemoveAt (i);
					}
					for (int i = tf.arColorBk.Count - 1; i >= 0; i--) {
						if (((ColorBkStruct)tf.arColorBk [i]).posClose > tf.posRtf)
							break;
						if (((ColorBkStruct)tf.arColorBk [tf.arColorBk.Count - 1]).dposx <= 1)
						{							
							((ColorBkStruct)tf.arColorBk [tf.arColorBk.Count - 1]).dposx = pp.curx - ((ColorBkStruct)tf.arColorBk [tf.arColorBk.Count - 1]).bposx;
						}
					}
					for (int i = tf.arColorBk2.Count - 1; i >= 0; i--) {
					if (((ColorBkStruct)tf.arColorBk2 [i]).posClose > tf.posRtf)
							break;
						if (((ColorBkStruct)tf.arColorBk2 [tf.arColorBk2.Count - 1]).dposx <= 1)
						{							
							((ColorBkStruct)tf.arColorBk2 [tf.arColorBk2.Count - 1]).dposx = pp.curx - ((ColorBkStruct)tf.arColorBk2 [tf.arColorBk2.Count - 1]).bposx;
						}
					}
				for (int i = tf.arColor.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arColor [i]).epos > tf.posRtf)
							break;
						tf.arColor.RemoveAt (i);
					}
					for (int i = tf.arFi.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arFi [i]).epos > tf.posRtf)
							break;
						tf.arFi.RemoveAt (i);
					}		
					if (tf.shpGrpPosClose != -1 && (tf.shpGrpPosClose <= tf.posRtf)) {
						tf.shpGrpPosClose = -1;
						tf.shpGrpLeft = -1;
						tf.shpGrpTop = -1;
						tf.shpGrpRight = -1;
						tf.shpGrpBottom = -1;
					}
					if (tf.shpPosClose != -1 && tf.shpPosClose <= tf.posRtf) {
						tf.shpPosClose = -1;
						tf.shpLeft = 0;
						tf.shpTop = 0;
						tf.shpRight = 0;
						tf.shpBottom = 0;
						tf.shpwr = 3;
					}
					if (tf.shpRslt != -1 && tf.shpRslt <= tf.posRtf) {
						tf.shpRslt = -1;
					}
					for (int i = tf.arFs.Count - 1; i >= 0; i--) {
						if ((((PosStruct)tf.arFs [i]).epos <= tf.posRtf)) {
							tf.arFs.RemoveAt (i);
						}
					}
					for (int i = tf.arUpDn.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arUpDn [i]).epos > tf.posRtf)
							break;
						tf.arUpDn.RemoveAt (i);
					}
					for (int i = tf.arExpnd.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arExpnd [i]).epos > tf.posRtf)
							break;
						tf.arExpnd.RemoveAt (i);
					}
					for (int i = tf.arSuperSub.Count - 1; i >= 0; i--) {
						if (((PosStruct)tf.arSuperSub [i]).epos > tf.posRtf)
							break;
						tf.arSuperSub.RemoveAt (i);
					}		
				for (int i = tf.arUrlAddres.Count - 1; i >= 0; i--) {
						if (((UrlStruct)tf.arUrlAddres [i]).posClose != tf.posRtf)
							break;
						((UrlStruct)tf.arUrlAddres [tf.arUrlAddres.Count - 1]).eposx = pp.curx;
						((UrlStruct)tf.arUrlAddres [tf.arUrlAddres.Count - 1]).eposy = tf.maxHeigthLine;
						if (tf.maxImageHeigth > 0)
						    ((UrlStruct)tf.arUrlAddres[tf.arUrlAddres.Count - 1]).yImg = tf.maxImageHeigth;
					}
					if (!tf.writeProp) {
						if (newLine != null) {
							newLine.Add (GWhmFZgqE (c, pp, tf));
						}
						tf.writeProp = true;
					}
					return true;
			}
					if (((PosStruct)tf.arV [tf.arV.Count - 1]).item == 0) {
						if (((PosStruct)tf.arV [tf.arV.Count - 1]).epos <= tf.posRtf) {
							for (int i = tf.arV.Count - 1; i >= 0; i--) {
								if (((PosStruct)tf.arV [i]).epos <= tf.posRtf)
									tf.arV.RemoveAt (i);
							}
						}
						else
							return true;
					}

					if (rtfByte [tf.posRtf] == '\r' || rtfByte [tf.posRtf] == '\0' || rtfByte [tf.posRtf] == '\n' || rtfByte [tf.posRtf] == '\r') {
						if (!tf.endLine)
							return true;
					}
					if (!tf.symbolWrite && !tf.endLine) {
						if (rtfByte [tf.posRtf] == '{' || rtfByte [tf.posRtf] == '}')
							return true;
					}
                    return false;
        }

		void ProcessSpace (XRef xref, byte[] txtRtf, TextFormat f, PageProperties pp, ByteClass newLine, Fonts fonts, Colors c, byte[] rtfByte)
        {
			if (txtRtf [f.posRtf] == ' ' || ReadHex (rtfByte, 2, 2) == ' ') {
				if (!f.endLine) {
					if (newLine == null) {
						if (!f.spaceWrite) {
							f.spaceWrite = true;
							f.kolSpace2 = f.kolSpace;
						}
						f.kolSpace++;
					}
					else {
						if (f.alignmentText == 4) {
							if (f.spaceWidth >= 0)
								pp.curx += f.spaceWidth;
							if (!f.writeProp) {
								newLine.Add (IB2HGfUfq (xref, fonts, c, f, pp));
								if (f.FootnoteWrite)
									((FootNote)f.arFootnote [f.arFootnote.Count - 1]).arPos.Add (newLine.len - 6);
							}
						}
					}
				}
			}
        }

		bool SkipDeletedUnicodeSymbol (TextFormat tf)
		{
			if (tf.symbolUnicodDeleteNext) {
				tf.symbolUnicodDeleteNext = false;
				if (tf.symbolHexWrite) {
					if (tf.fCharSet == 128 || tf.fCharSet == 129 || tf.fCharSet == 130 || tf.fCharSet == 136
						|| tf.fCharSet == 134 || tf.fCharSet == 134)
								tf.posRtf = tf.posRtf + 4;

				}
				tf.symbolHexWrite = false;
				return true;
			}
			return false;
		}

		bool SkipLeadingSpace (byte[] rtfByte, TextFormat f) {
			if (rtfByte [f.posRtf] == ' ' && f.deleteSpaceBeginLine == 0) {
				f.symbolWrite = false;
				return true;
			}
			if (rtfByte [f.posRtf] != ' ' && !f.endLine && !f.endLinePar)
				f.deleteSpaceBeginLine = 1;

			return false;
		}
		void BeginBulletText (byte[] rtfByte, TextFormat tf, PageProperties pp, PrivovanSoft.RenlaZa.CTextStyle ts) {

			if (tf.thisBulletParStart != 0) {

				//workin a strings where the marked list. In this places completed line in which
				//case incrementing is not performed, so here the insert the necessary values,
				//after which to complete line.
				tf.thisBulletParEnd = tf.posRtf;
				tf.posRtf = tf.thisBulletParStart;
				tf.thisBulletParStart = 0;
				tf.pnText = bECJTxOJr (tf, tf.posRtf);
				GetPropertyBeforeText (rtfByte, tf.pnText, tf, pp, ts);
			}

		}
		void ContinueUrlOnNewLine (TextFormat f, PageProperties pp) {
			if (((UrlStruct)f.arUrlAddres[f.arUrlAddres.Count - 1]).eposx != 0 && ((UrlStruct)f.arUrlAddres[f.arUrlAddres.Count - 1]).posClose > f.posRtf) {
				UrlStruct urlStruct = new UrlStruct (((UrlStruct)f.arUrlAddres[f.arUrlAddres.Count - 1]).UrlAddres, pp.curx, 0, pp.cury, 0, 0, ((UrlStruct)f.arUrlAddres[f.arUrlAddres.Count - 1]).posClose);
				f.arUrlAddres.Add (urlStruct);
			}
		}
		void SelectTtfFontForSymbol (XRef xref, ref int[] key, ref FontOne fo, ref Fonts fonts,
			ref PrivovanSoft.RenlaZa.CTextStyle ts, ref TextFormat f)
		{
			int s = 0;
			//enter if this font bold and italic
			for (s = 0; s < fo.arFontTtf.Count; s++) {
				ao fT = (ao)fo.arFontTtf [s];
				if (fT.HCrXCDgKe == fo.fsBold && fT.faFBKE39V == fo.fsItalic) {
					foreach (DictionaryEntry de in fo.HTKeys) {
						key = fT.wUVE4hYOu (((int[])de.Value) [2]);	
						if (key == null)
							break;
					}
					if (key != null || fo.HTKeys.Count <= 0) {
						key = fT.wUVE4hYOu (f.valueUnicod);
						if (key != null) {
							fo.currentFontTtf = s;
							fo.Gkp2iWAkn = fT;
							fo.fnamePdf.Clear ();
							fo.fnamePdf.AddToStart (am.bs("UwBTAFUATgBJAEMA") + xref.Items.Count + am.bs("KwA=")
								+ fT.se32PmdgMO
								+ am.bs("KAA=") + fo.fnameRtf.ByteToString().Replace (am.bs ("IAA="), "") + am.bs("KQA="));
							return;
						}
					}
				}
			}//for
			s = 0;
			for (; s < fo.arFontTtf.Count; s++) {
				ao fT = (ao)fo.arFontTtf [s];
				if (fT.HCrXCDgKe != fo.fsBold || fT.faFBKE39V != fo.fsItalic) {
					foreach (DictionaryEntry de in fo.HTKeys) {
						key = fT.wUVE4hYOu (((int[])de.Value) [2]);
						if (key == null)
							break;
					}
					if (key != null || fo.HTKeys.Count <= 0) {
						key = fT.wUVE4hYOu (f.valueUnicod);
						if (key != null) {
							fo.currentFontTtf = s;
							fo.Gkp2iWAkn = fT;
							return;
						}

					}
				}
			}
		}



        public void ReplaseTextToUnicod(XRef xref, Fonts f, Colors c, TextFormat tf, PageProperties pp, PrivovanSoft.RenlaZa.CTextStyle ts, byte[] rtfByte, ByteClass newLine, byte[] keyWord)
        {
            if (tf.symbolHexWrite || tf.symbolUnicod || tf.symbolUnicodDeleteNext || tf.symbolWrite || tf.endLine || tf.endLinePar)
                return;
            if (rtfByte[tf.posRtf] < 128)
                return;

            int c1 = rtfByte[tf.posRtf];
            string word = "";

            word += (char)c1;
            int codePage = tf.fCharSet;
            if (codePage != 161 && codePage != 162 && codePage != 177 &&
                codePage != 178 && codePage != 179 && codePage != 180 &&
                codePage != 181 && codePage != 204 && codePage != 222 &&
                codePage != 238 && codePage != 0 && codePage != 2 &&
                codePage != 186)
                return;

            if (codePage == 0)
                word = gu(word, Encoding.GetEncoding(1252), Encoding.Unicode);
            if (codePage == 161)
                word = gu(word, Encoding.GetEncoding(1253), Encoding.Unicode);
            if (codePage == 162)
                word = gu(word, Encoding.GetEncoding(1254), Encoding.Unicode);
            if (codePage == 177)
                word = gu(word, Encoding.GetEncoding(1255), Encoding.Unicode);
            if (codePage == 178)
                word = gu(word, Encoding.GetEncoding(1256), Encoding.Unicode);
            if (codePage == 179)
                word = gu(word, Encoding.GetEncoding(1256), Encoding.Unicode);
            if (codePage == 180)
                word = gu(word, Encoding.GetEncoding(1256), Encoding.Unicode);
            if (codePage == 181)
                word = gu(word, Encoding.GetEncoding(1255), Encoding.Unicode);
            if (codePage == 186)
                word = gu(word, Encoding.GetEncoding(1257), Encoding.Unicode);
            if (codePage == 238)
                word = gu(word, Encoding.GetEncoding(1250), Encoding.Unicode);
            if (codePage == 204)
                word = gu(word, Encoding.GetEncoding(1251), Encoding.Unicode);
            if (codePage == 222)
                word = gu(word, Encoding.GetEncoding(874), Encoding.Unicode);

            tf.valueUnicod = word[0];
            tf.symbolUnicodDeleteNext = false;
            tf.posRtf--;
            tf.symbolHexWrite = false;
            tf.symbolUnicod = true;
            tf.unicodeWrite = 1;

            if (!tf.writeProp)
            {
                if (newLine != null)
                    newLine.Add(GWhmFZgqE(c, pp, tf));
                tf.writeProp = true;
            }
            tf.fontNamePdf = ((FontOne)f.GetFontByNum(xref, tf, ts)).fnamePdf;
        }


	}
}
