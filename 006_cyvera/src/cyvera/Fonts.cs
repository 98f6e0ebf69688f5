using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Text;
using PrivovanSoft.RenlaZa;

namespace cyvera {
public class Fonts {

    public ArrayList FontTable;

    public Fonts(XRef xref) {
        FontTable           = new ArrayList();
    }

    public void AddFont (XRef xref, Int32 nrtf, ByteClass fnameRtf, CTextStyle ts, Int32 fCharSet) {

        FontOne     fItem   = new FontOne(new XRef(), nrtf, fnameRtf, 0, 0, 0, ts, fCharSet );
        Boolean     fFound  = false;
        Int32       i       = FontTable.Count;

        if (FontTable.Count > 0) {
            while (!fFound && (i--) > 0) {
                if (((FontOne)FontTable[i]).fnamePdf.IndexOf(fItem.fnamePdf.ByteToString()) == 0 && ((FontOne)FontTable[i]).fCharset == fCharSet) {
                    ((FontOne)FontTable[i]).nrtf.Add(nrtf); return;
                }
            }
        }

        fItem = new FontOne(xref, nrtf, fnameRtf, 0,0,0, ts, fCharSet);
        fItem.SetPdfFontNum(FontTable.Count);
        fItem.WriteFontName();
        fItem.WriteBaseFont(xref, ts);
        if (fItem.fnamePdf.IndexOf("Symbol") == -1 && fItem.fnamePdf.IndexOf("ZapfDingbats") == -1)
            fItem.WriteEncoding();

        FontTable.Add(fItem);

        return;
    }

    public object GetFontByNum (XRef xref, TextFormat tf, CTextStyle ts) {
        int     i;
        int     j;
        Boolean fFound = false;

        i = FontTable.Count;
        while (!fFound && (i--) > 0) {

            for (j = 0; j < ((FontOne)FontTable[i]).nrtf.Count; j++) {
                if ((Int32)((FontOne)FontTable[i]).nrtf[j] == ((PosStruct)tf.arFont[tf.arFont.Count-1]).item && ((FontOne)FontTable[i]).fsBold == ((PosStruct)(tf.arBold[tf.arBold.Count - 1])).item && ((FontOne)FontTable[i]).fsItalic == ((PosStruct)(tf.arItalic[tf.arItalic.Count - 1])).item && ((FontOne)FontTable[i]).fsUnicod == tf.unicodeWrite)
                    fFound = true;

                if ((Int32)((FontOne)FontTable[i]).nrtf[j] == ((PosStruct)tf.arFont[tf.arFont.Count - 1]).item)
                    tf.fCharSet = ((FontOne)FontTable[i]).fCharset;
            }
        }

        if (fFound == true) {
            tf.fontNamePdf = ((FontOne)FontTable[i]).fnamePdf;
            return FontTable[i];
        }

        ByteClass fName = new ByteClass(200); fName.Add("unknown");
        for (i = 0; i < FontTable.Count;i++)
            for (j = 0; j < ((FontOne)FontTable[i]).nrtf.Count;j++) 
                if (((PosStruct)tf.arFont[tf.arFont.Count-1]).item == (Int32)((FontOne)FontTable[i]).nrtf[j]) {
                    fName = ((FontOne)FontTable[i]).fnameRtf;
                    break;
                }


        FontOne f;
        f = new FontOne(xref, ((PosStruct)tf.arFont[tf.arFont.Count-1]).item, fName, ((PosStruct)(tf.arBold[tf.arBold.Count - 1])).item, ((PosStruct)(tf.arItalic[tf.arItalic.Count - 1])).item, tf.unicodeWrite, ts, tf.fCharSet);

        f.SetPdfFontNum(FontTable.Count);
        //Write Font Name
        f.WriteFontName();
        if (tf.unicodeWrite != 0 && f.embeddedFont != null) {
            f.WriteCustomFont(xref);
        }
        else {
            f.WriteBaseFont(xref, ts);
            if (f.fnamePdf.IndexOf("Symbol") == -1 && f.fnamePdf.IndexOf("ZapfDingbats") == -1)
                f.WriteEncoding();
        }

        FontTable.Add(f);

        //set platform fontname ID to Tf operator
        tf.fontNamePdf = f.fnamePdf;
        return f;
    }

}

}
