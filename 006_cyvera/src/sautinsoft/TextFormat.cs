/*
 * Defines the plain data holders used to record formatting by position, and TextFormat, which
 * groups them. Each attribute list in TextFormat (color, font, bold, italic, underline, fi, fs,
 * up/down, super/sub) holds PosStruct entries. Backgrounds use ColorBkStruct, links use UrlStruct
 * and images use ImgStruct. Scalar fields carry line spacing, line, paragraph and page flags,
 * margins and widths. TextFormatCopy overwrites one TextFormat with another's values and rebuilds
 * every list entry as a new object, so edits to one list do not appear in the other.
 */
using System;
using System.Collections;

namespace sautinsoft
{
	/// <summary>
	/// An image placed at bposx/bposy with dposx/dposy, pixel size width by heigth, an ePosRtf
	/// position and a typeImage code. The default constructor sets dposx and dposy to 1 and every
	/// other number to 0.
	/// </summary>
	public class ImgStruct : Object
	{
		public float bposx;
		public float bposy;
						
		public float dposx;
		public float dposy;
						
		public int width;
		public int heigth;

		public int ePosRtf;
		public int typeImage;

		public ByteClass image;

		public ImgStruct()
		{
			width = 0;
			heigth = 0;
			bposx = 0;
			bposy = 0;
			dposx = 1;
			dposy = 1;
			ePosRtf = 0;
			typeImage = 0;
			image = new ByteClass();
		}

		/// <summary>
		/// Creates a fresh ByteClass and adds img to it, so this struct does not hold the caller's
		/// buffer object itself.
		/// </summary>
		public ImgStruct(float bx, float by, float dx, float dy, int w, int h, int endPosRtf, int typeImg, ByteClass img)
		{
			width = w;
			heigth = h;
			bposx = bx;
			bposy = by;
			dposx = dx;
			dposy = dy;
			ePosRtf = endPosRtf;
			typeImage = typeImg;
			image = new ByteClass();
			image.Add(img);
		}
	}

	/// <summary>
	/// One formatting run: a float bpos, an int epos and an int item, all 0 by default. The
	/// attribute lists in TextFormat hold these.
	/// </summary>
	public class PosStruct : Object
	{
		public float bpos;
		public int epos;
		public int item;

		public PosStruct()
		{
			bpos = 0;
			epos = 0;
			item = 0;
		}

		public PosStruct(float b, int e, int n)
		{
			bpos = b;
			epos = e;
			item = n;
		}
	}
	/// <summary>
	/// A link: the address bytes in UrlAddres, a box from bposx/bposy to eposx/eposy, and posClose.
	/// The constructor adds Url into a new ByteClass rather than keeping the caller's buffer
	/// object.
	/// </summary>
	public class UrlStruct : Object
	{
		public ByteClass UrlAddres;
						
		public float bposx;
		public float eposx;
		public float bposy;
		public float eposy;

		public int  posClose;

		public UrlStruct()
		{
			UrlAddres = new ByteClass();
			bposx = 0;
			eposx = 0;
			bposy = 0;
			eposy = 0;
			posClose = 0;
		}

		public UrlStruct(ByteClass Url, float bx, float ex, float by, float ey, int posCl)
		{
			UrlAddres = new ByteClass();
			UrlAddres.Add(Url);
			bposx = bx;
			eposx = ex;
			bposy = by;
			eposy = ey;
			posClose = posCl;
		}
	}

    /// <summary>
    /// A background color span: color, box coordinates, posClose and shading. The default
    /// constructor sets shading to 10000 and color and posClose to 0.
    /// </summary>
    public class ColorBkStruct : Object
	{
		public int color;
						
		public float bposx;
		public float dposx;
		public float bposy;
		public float dposy;

		public int  posClose;
        public int shading;

		public ColorBkStruct()
		{
			color = 0;
			bposx = 0; bposx = 0;
			dposy = 0; dposy = 0;
			posClose = 0;
            shading = 10000;

		}

        /// <summary>
        /// Argument order differs from field order: shad comes second, and ex and ey are stored in
        /// dposx and dposy, so callers pass dposx and dposy in the ex and ey slots.
        /// </summary>
        public ColorBkStruct(int c, int shad, float bx, float ex, float by, float ey, int posCl)
		{
			color = c;
			bposx = bx;
			dposx = ex;
			bposy = by;
			dposy = ey;
			posClose = posCl;
            shading = shad;
		}
	}



	/// <summary>
	/// The attribute lists start empty and grow as runs are added. arTabTx holds boxed float
	/// values, and every other list holds one of the struct types above.
	/// </summary>
	public class TextFormat : Object
	{
		public ArrayList arColor;
		public ArrayList arColorBk;
        public ArrayList arColorBk2;
        public ArrayList arColorBkWidth;
		public ArrayList arFont;
		public ArrayList arBold;
		public ArrayList arItalic;
		public ArrayList arUline;
		public ArrayList arFi;
		public ArrayList arFs;
        public ArrayList arTabTx;
        public ArrayList arUpDn;
		public ArrayList arSuperSub;

		public ArrayList arUrlAddres;
		public ArrayList arImage;
		
		public int maxUpAdd;
		public int maxDnAdd;
		public int startPosRtfImage;
		
		public float maxImageHeigth;

		public float lineSpacing;
		public float lineSpacingBeforePar;
		public float lineSpacingAfterPar;

		public int posRtf;
		public int maxHeigthLine;
		
		public float posEndWordPdf;
		public float posStartLine;

		public bool endLine;
		public bool endLinePar;
		public bool endPage;
		public bool imageWrite;
		public bool imageWriteWidth;
		public bool imageWriteHeigth;

		public int headerFooterWrite;
		
		public int deleteSpaceBeginLine;
        	
		public int alignmentText;

		public float widthIdle;
		public float spaceWidth;
		
		public ByteClass fontNamePdf;
		
		public float pageLi;
		public float pageRi;

		public int pnText;

		/// <summary>
		/// Starts with lineSpacing 1, endLine, endLinePar and endPage true, alignmentText 1,
		/// deleteSpaceBeginLine 2 and headerFooterWrite -1. posEndWordPdf keeps the language
		/// default 0, and fontNamePdf stays null until it is assigned.
		/// </summary>
		public TextFormat()
		{
			arColor = new ArrayList ();
			arColorBk = new ArrayList ();
            arColorBk2 = new ArrayList();
            arColorBkWidth = new ArrayList();
			arFont = new ArrayList ();
			arBold = new ArrayList ();
			arItalic = new ArrayList ();
			arUline = new ArrayList ();
			arFi = new ArrayList ();
			arFs = new ArrayList ();
			arTabTx = new ArrayList ();
			arUpDn = new ArrayList ();
			arSuperSub = new ArrayList ();

			arUrlAddres = new ArrayList ();
			arImage = new ArrayList ();

			posRtf = 0;

			lineSpacing = 1;
			lineSpacingBeforePar = 0;
			lineSpacingAfterPar  = 0;
			maxHeigthLine = 0;
			maxUpAdd = 0;
			maxDnAdd = 0;
			posStartLine = 0;
						
			endLine = true;
			endLinePar = true;
			endPage = true;
			imageWrite = false;

			alignmentText = 1;

			widthIdle = 0;
			
			deleteSpaceBeginLine = 2;

			pageLi = 0;
			pageRi = 0;

			pnText = 0;

			spaceWidth = 0;

			startPosRtfImage = 0;

			maxImageHeigth = 0;
			imageWriteWidth = false;
			imageWriteHeigth = false;
			headerFooterWrite = -1;
		}

		/// <summary>
		/// Unlike CellCopy and TableCopy, this copies from tf into this object.
		/// </summary>
		public void TextFormatCopy ( TextFormat tf)

		{
			// Each list is cleared first, so entries already in this object are replaced, not
			// merged with tf's.
			arColor.Clear();
			int i = 0;
			for (; i < tf.arColor.Count; i++)
			{
				arColor.Add (new PosStruct (((PosStruct)tf.arColor[i]).bpos, ((PosStruct)tf.arColor[i]).epos, ((PosStruct)tf.arColor[i]).item));
			}
			
			arColorBk.Clear();
			i = 0;
			for (; i < tf.arColorBk.Count; i++)
			{
                // The source shading is passed in the shading slot, as in arColorBk2.
                arColorBk.Add(new ColorBkStruct(((ColorBkStruct)tf.arColorBk[i]).color, ((ColorBkStruct)tf.arColorBk[i]).shading, ((ColorBkStruct)tf.arColorBk[i]).bposx, ((ColorBkStruct)tf.arColorBk[i]).dposx, 
                    ((ColorBkStruct)tf.arColorBk[i]).bposy, ((ColorBkStruct)tf.arColorBk[i]).dposy,((ColorBkStruct)tf.arColorBk[i]).posClose));
			}

            arColorBk2.Clear();
            i = 0;
            for (; i < tf.arColorBk2.Count; i++)
            {
                arColorBk2.Add(new ColorBkStruct(((ColorBkStruct)tf.arColorBk2[i]).color, ((ColorBkStruct)tf.arColorBk2[i]).shading, ((ColorBkStruct)tf.arColorBk2[i]).bposx, ((ColorBkStruct)tf.arColorBk2[i]).dposx,
                    ((ColorBkStruct)tf.arColorBk2[i]).bposy, ((ColorBkStruct)tf.arColorBk2[i]).dposy, ((ColorBkStruct)tf.arColorBk2[i]).posClose));
            }

            arColorBkWidth.Clear();
            i = 0;
            for (; i < tf.arColorBkWidth.Count; i++)
            {
                // This list keeps the source shading too.
                arColorBkWidth.Add(new ColorBkStruct(((ColorBkStruct)tf.arColorBkWidth[i]).color, ((ColorBkStruct)tf.arColorBkWidth[i]).shading, ((ColorBkStruct)tf.arColorBkWidth[i]).bposx, ((ColorBkStruct)tf.arColorBkWidth[i]).dposx,
                    ((ColorBkStruct)tf.arColorBkWidth[i]).bposy, ((ColorBkStruct)tf.arColorBkWidth[i]).dposy, ((ColorBkStruct)tf.arColorBkWidth[i]).posClose));
            }

			arFont.Clear();
			i = 0;
			for (; i < tf.arFont.Count; i++)
			{
				arFont.Add (new PosStruct (((PosStruct)tf.arFont[i]).bpos, ((PosStruct)tf.arFont[i]).epos, ((PosStruct)tf.arFont[i]).item));
			}

			arBold.Clear();
			i = 0;
			for (; i < tf.arBold.Count; i++)
			{
				arBold.Add (new PosStruct (((PosStruct)tf.arBold[i]).bpos, ((PosStruct)tf.arBold[i]).epos, ((PosStruct)tf.arBold[i]).item));
			}

			arItalic.Clear();
			i = 0;
			for (; i < tf.arItalic.Count; i++)
			{
				arItalic.Add (new PosStruct (((PosStruct)tf.arItalic[i]).bpos, ((PosStruct)tf.arItalic[i]).epos, ((PosStruct)tf.arItalic[i]).item));
			}

			arUline.Clear();
			i = 0;
			for (; i < tf.arUline.Count; i++)
			{
				arUline.Add (new PosStruct (((PosStruct)tf.arUline[i]).bpos, ((PosStruct)tf.arUline[i]).epos, ((PosStruct)tf.arUline[i]).item));
			}

			arFi.Clear();
			i = 0;
			for (; i < tf.arFi.Count; i++)
			{
				arFi.Add (new PosStruct (((PosStruct)tf.arFi[i]).bpos, ((PosStruct)tf.arFi[i]).epos, ((PosStruct)tf.arFi[i]).item));
			}

			arFs.Clear();
			i = 0;
			for (; i < tf.arFs.Count; i++)
			{
				arFs.Add (new PosStruct (((PosStruct)tf.arFs[i]).bpos, ((PosStruct)tf.arFs[i]).epos, ((PosStruct)tf.arFs[i]).item));
			}

			arUpDn.Clear();
			i = 0;
			for (; i < tf.arUpDn.Count; i++)
			{
				arUpDn.Add (new PosStruct (((PosStruct)tf.arUpDn[i]).bpos, ((PosStruct)tf.arUpDn[i]).epos, ((PosStruct)tf.arUpDn[i]).item));
			}


			arSuperSub.Clear();
			i = 0;
			for (; i < tf.arSuperSub.Count; i++)
			{
				arSuperSub.Add (new PosStruct (((PosStruct)tf.arSuperSub[i]).bpos, ((PosStruct)tf.arSuperSub[i]).epos, ((PosStruct)tf.arSuperSub[i]).item));
			}

			arUrlAddres.Clear();
			i = 0;
			for (; i < tf.arUrlAddres.Count; i++)
			{
				// The address goes through a new ByteClass b and is then added to a.UrlAddres, so
				// the copy builds its own address buffer.
				UrlStruct a = new UrlStruct();
				ByteClass b = new ByteClass();
				a.UrlAddres.Clear();
				b.Add(((UrlStruct)tf.arUrlAddres[i]).UrlAddres);
				a.UrlAddres.Add(b);
				a.bposx = ((UrlStruct)tf.arUrlAddres[i]).bposx;
				a.eposx = ((UrlStruct)tf.arUrlAddres[i]).eposx;
				a.bposy = ((UrlStruct)tf.arUrlAddres[i]).bposy;
				a.eposy = ((UrlStruct)tf.arUrlAddres[i]).eposy;
				a.posClose = ((UrlStruct)tf.arUrlAddres[i]).posClose;

				arUrlAddres.Add(a);
			}
 
			arImage.Clear();
			i = 0;
			for (; i < tf.arImage.Count; i++)
			{
				// The ImgStruct constructor creates a new ByteClass for the image, so the copy
				// gets its own image buffer object.
				arImage.Add (new ImgStruct (((ImgStruct)tf.arImage[i]).bposx, ((ImgStruct)tf.arImage[i]).bposy,
					                        ((ImgStruct)tf.arImage[i]).dposx, ((ImgStruct)tf.arImage[i]).dposy, 
											((ImgStruct)tf.arImage[i]).width, ((ImgStruct)tf.arImage[i]).heigth, 
											((ImgStruct)tf.arImage[i]).ePosRtf, ((ImgStruct)tf.arImage[i]).typeImage,
											((ImgStruct)tf.arImage[i]).image));
			}

			arTabTx.Clear();
			i = 0;
			for (; i < tf.arTabTx.Count; i++)
			{
                // The unboxing cast requires every entry to be a boxed float; a boxed double or
                // int here throws InvalidCastException.
                arTabTx.Add((float)tf.arTabTx[i]);
			}
	
			lineSpacing = tf.lineSpacing;
			lineSpacingBeforePar = tf.lineSpacingBeforePar;
			lineSpacingAfterPar  = tf.lineSpacingAfterPar;

			posRtf = tf.posRtf;
			maxHeigthLine = tf.maxHeigthLine;
			maxUpAdd = tf.maxUpAdd;
			maxDnAdd = tf.maxDnAdd;

			posEndWordPdf = tf.posEndWordPdf;
			posStartLine = tf.posStartLine;
						
			endLine = tf.endLine;
			endLinePar = tf.endLinePar;
			endPage = tf.endPage;
			imageWrite = tf.imageWrite;

			alignmentText = tf.alignmentText;

			widthIdle = tf.widthIdle;
			
			spaceWidth = tf.spaceWidth;

			// This is a reference assignment, so both formats hold the same ByteClass object.
			fontNamePdf = tf.fontNamePdf;

			pageLi = tf.pageLi;
			pageRi = tf.pageRi;

			pnText = tf.pnText;

			startPosRtfImage = tf.startPosRtfImage;
			
			maxImageHeigth  = tf.maxImageHeigth;
			imageWriteWidth = tf.imageWriteWidth;
			imageWriteHeigth = tf.imageWriteHeigth;
			headerFooterWrite = tf.headerFooterWrite;
		}
	}
}
