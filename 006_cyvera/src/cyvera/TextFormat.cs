using System;
using System.Collections;

namespace cyvera
{
  public class TextFormat
  {
    public TextFormat()
    {
      arColor = new ArrayList();
      arColorBk = new ArrayList();
      arColorBk2 = new ArrayList();
      arColorBkWidth = new ArrayList();
      arFont = new ArrayList();
      arBold = new ArrayList();
      arItalic = new ArrayList();
      arStrike = new ArrayList();
      arCaps = new ArrayList();
      arV = new ArrayList();
      arUline = new ArrayList();
      arFi = new ArrayList();
      arFs = new ArrayList();
      arTabTx = new ArrayList();
      arUpDn = new ArrayList();
      arExpnd = new ArrayList();
      arSuperSub = new ArrayList();
      arUrlAddres = new ArrayList();
      arImage = new ArrayList();
      HeaderFooter = new ArrayList();
      arPosOpenBrackets = new ArrayList();
      arPosCloseBrackets = new ArrayList();
      shpLeft = 0; shpTop = 0; shpRight = 0; shpBottom = 0; shpPosClose = -1; shpwr = 3;
      shpFillColor = shpLineColor = shpLineWidth = -1;
      shpGrpLeft = shpGrpTop = shpGrpRight = shpGrpBottom = -1; shpGrpPosClose = shpGrpName = -1;
      shpPosMinPos = 100000; shpRslt = -1; shpMaxHeigth = -1;
      shpType = eShp.None;
      arFootnote = new ArrayList(); FootnoteWrite = false;
      posEndY = 0;
      numFootnote = 1;
      valueUnicod = -1;
      fontNamePdf = new ByteClass(20);
      fCharSet = 0;
      symbolPdf = new ByteClass(10);
      topText = new ByteClass();
      numPageInSect = 0;
      sectNumber = 0;
      sectSbk = new ArrayList();
      arAllFooterInEveryPage = new ArrayList();
      posRtf = 0;
      lineSpacing = 1;
      lineSpacingBeforePar = lineSpacingAfterPar = 0;
      expshrtn = false;
      maxHeigthLine = 0;
      maxUpAdd = 0; maxDnAdd = 0;
      posStartLine = 0;
      endLine = true;
      endLinePar = true;
      endLineLine = true;
      endPage = true;
      imageWrite = false;
      alignmentText = 1;
      widthIdle = 0;
      deleteSpaceBeginLine = 2;
      pageLi = pageRi = 0;
      pnText = 0;
      spaceWidth = 0;
      unicodeWrite = 0;
      startPosRtfImage = 0;
      maxImageHeigth = 0;
      imageWriteWidth = imageWriteHeigth = false;
      getParamParagraph = false;
      headerFooterWrite = -1;
      headerTitlepg = false;
      ignorTrowd = true;
      nesting = 0;
      nestingLastRow = -1;
      nestingNeedAddLine = false;
      RowEnd = false;
      itap = 0;
      isemb = false;
      pgnStart = 1;
      pgnCyrX = 0;
      pgnCyrY = 0;
      pgnSize = 0;
      pgnCurNumber = 0;
      pgnAlignment = 1;
      posNumPages = 0;
      arPosNumPages = new ArrayList();
      errors = new Exception();
      kolSpace = 0;
      kolSpace2 = 0;
      kolSpaceResult = 0;
      writeProp = false;
      spaceWrite = false;
      symbolWrite = false;
      symbolHexWrite = false;
      symbolUnicodDeleteNext = false;
      symbolUnicod = false;
      posEndWordRtf = 0;
      firstLine = eFirsLineInPage.First;
      thisBulletParStart = 0;
      thisBulletParEnd = 0;
      th = 96;
    }
    public ArrayList arColor;
    public ArrayList arColorBk;
    public ArrayList arColorBk2;
    public ArrayList arColorBkWidth;
    public ArrayList arFont;
    public ArrayList arBold;
    public ArrayList arItalic;
    public ArrayList arStrike;
    public ArrayList arCaps;
    public ArrayList arV;
    public ArrayList arUline;
    public ArrayList arFi;
    public ArrayList arFs;
    public ArrayList arTabTx;
    public ArrayList arUpDn;
    public ArrayList arExpnd;
    public ArrayList arSuperSub;
    public ArrayList arUrlAddres;
    public ArrayList arImage;
    public ArrayList arPosOpenBrackets;
    public ArrayList arPosCloseBrackets;
    public int maxUpAdd;
    public int maxDnAdd;
    public float shpLeft;
    public float shpTop;
    public float shpRight;
    public float shpBottom;
    public int shpPosClose;
    public int shpwr;
    public float shpGrpLeft;
    public float shpGrpTop;
    public float shpGrpRight;
    public float shpGrpBottom;
    public int shpGrpPosClose;
    public int shpGrpName;
    public float shpPosMinPos;
    public float shpRslt;
    public float shpMaxHeigth;
    public int shpFillColor;
    public int shpLineColor;
    public int shpLineWidth;
    public eShp shpType;

    public ArrayList arFootnote;
    public bool FootnoteWrite;
    public int numFootnote;
    public float posEndY;
    public bool symbolWrite = false;
    public bool symbolHexWrite = false;
    public bool symbolUnicodDeleteNext = false;
    public bool symbolUnicod = false;

    public int startPosRtfImage;
    public float maxImageHeigth;
    public float lineSpacing;
    public float lineSpacingBeforePar;
    public float lineSpacingAfterPar;
    public bool expshrtn;
    public int posRtf;
    public int maxHeigthLine;
    public float posEndWordPdf;
    public float posStartLine;
    public bool endLine;
    public bool endLinePar;
    public bool endLineLine;
    public bool endPage;
    public bool imageWrite;
    public bool imageWriteWidth;
    public bool imageWriteHeigth;
    public int headerFooterWrite;
    public bool headerTitlepg;
    public int deleteSpaceBeginLine;
    public int alignmentText;
    public float widthIdle;
    public float spaceWidth;
    public int unicodeWrite;
    public ByteClass fontNamePdf;
    public int fCharSet;
    public ByteClass symbolPdf;
    public ByteClass topText;
    public int valueUnicod;
    public ArrayList HeaderFooter;
    public int numPageInSect;
    public int sectNumber;
    public ArrayList sectSbk;
    public ArrayList arAllFooterInEveryPage;
    public bool getParamParagraph;
    public float pageLi;
    public float pageRi;
    public int pnText;
    public bool ignorTrowd;
    public int nesting;
    public int nestingLastRow;
    public bool nestingNeedAddLine;
    public bool RowEnd;
    public int itap;
    public bool isemb;
    public int pgnStart;
    public float pgnCyrX;
    public float pgnCyrY;
    public int pgnSize;
    public int pgnFont;
    public int pgnCurNumber;
    public int pgnTitle;
    public int pgnAlignment;
    public int posNumPages;
    public ArrayList arPosNumPages;
    public Exception errors;
    public int kolSpace;
    public int kolSpace2;
    public int kolSpaceResult;
    public bool writeProp;
    public bool spaceWrite;
    public int posEndWordRtf;
    public eFirsLineInPage firstLine;
    public int thisBulletParStart;
    public int thisBulletParEnd;
    public int th;


    public void TextFormatCopy(TextFormat tf)
    {
      if (tf == null)
        return;

      arColor.Clear();
      for (int i = 0; i < tf.arColor.Count; i++)
      {
        arColor.Add(new PosStruct((PosStruct)tf.arColor[i]));
      }

      arColorBk.Clear();
      for (int i = 0; i < tf.arColorBk.Count; i++)
      {
        arColorBk.Add(new ColorBkStruct(((ColorBkStruct)tf.arColorBk[i]).color,
          ((ColorBkStruct)tf.arColorBk[i]).shading,
          ((ColorBkStruct)tf.arColorBk[i]).bposx,
          ((ColorBkStruct)tf.arColorBk[i]).dposx,
          ((ColorBkStruct)tf.arColorBk[i]).bposy,
          ((ColorBkStruct)tf.arColorBk[i]).dposy,
          ((ColorBkStruct)tf.arColorBk[i]).posClose));
      }
      arColorBk2.Clear();
      for (int i = 0; i < tf.arColorBk2.Count; i++)
      {
        arColorBk2.Add(new ColorBkStruct(((ColorBkStruct)tf.arColorBk2[i]).color,
          ((ColorBkStruct)tf.arColorBk2[i]).shading,
          ((ColorBkStruct)tf.arColorBk2[i]).bposx,
          ((ColorBkStruct)tf.arColorBk2[i]).dposx,
          ((ColorBkStruct)tf.arColorBk2[i]).bposy,
          ((ColorBkStruct)tf.arColorBk2[i]).dposy,
          ((ColorBkStruct)tf.arColorBk2[i]).posClose));
      }
      arColorBkWidth.Clear();
      for (int i = 0; i < tf.arColorBkWidth.Count; i++)
      {
        arColorBkWidth.Add(new ColorBkStruct(((ColorBkStruct)tf.arColorBkWidth[i]).color,
          ((ColorBkStruct)tf.arColorBkWidth[i]).shading,
          ((ColorBkStruct)tf.arColorBkWidth[i]).bposx,
          ((ColorBkStruct)tf.arColorBkWidth[i]).dposx,
          ((ColorBkStruct)tf.arColorBkWidth[i]).bposy,
          ((ColorBkStruct)tf.arColorBkWidth[i]).dposy,
          ((ColorBkStruct)tf.arColorBkWidth[i]).posClose));
      }

      arFont.Clear();
      for (int i = 0; i < tf.arFont.Count; i++)
      {
        arFont.Add(new PosStruct((PosStruct)tf.arFont[i]));
      }

      arBold.Clear();
      for (int i = 0; i < tf.arBold.Count; i++)
      {
        arBold.Add(new PosStruct((PosStruct)tf.arBold[i]));
      }

      arItalic.Clear();
      for (int i = 0; i < tf.arItalic.Count; i++)
      {
        arItalic.Add(new PosStruct((PosStruct)tf.arItalic[i]));
      }
      arStrike.Clear();
      for (int i = 0; i < tf.arStrike.Count; i++)
      {
        arStrike.Add(new PosStruct((PosStruct)tf.arStrike[i]));
      }
      arCaps.Clear();
      for (int i = 0; i < tf.arCaps.Count; i++)
      {
        arCaps.Add(new PosStruct((PosStruct)tf.arCaps[i]));
      }
      arV.Clear();
      for (int i = 0; i < tf.arV.Count; i++)
      {
        arV.Add(new PosStruct((PosStruct)tf.arV[i]));
      }
      arUline.Clear();
      for (int i = 0; i < tf.arUline.Count; i++)
      {
        arUline.Add(new PosStruct((PosStruct)tf.arUline[i]));
      }
      arFi.Clear();
      for (int i = 0; i < tf.arFi.Count; i++)
      {
        arFi.Add(new PosStruct((PosStruct)tf.arFi[i]));
      }
      arFs.Clear();
      for (int i = 0; i < tf.arFs.Count; i++)
      {
        arFs.Add(new PosStruct((PosStruct)tf.arFs[i]));
      }

      arUpDn.Clear();
      for (int i = 0; i < tf.arUpDn.Count; i++)
      {
        arUpDn.Add(new PosStruct((PosStruct)tf.arUpDn[i]));
      }
      arExpnd.Clear();
      for (int i = 0; i < tf.arExpnd.Count; i++)
      {
        arExpnd.Add(new PosStruct((PosStruct)tf.arExpnd[i]));
      }

      arSuperSub.Clear();
      for (int i = 0; i < tf.arSuperSub.Count; i++)
      {
        arSuperSub.Add(new PosStruct((PosStruct)tf.arSuperSub[i]));
      }
      arUrlAddres.Clear();
      for (int i = 0; i < tf.arUrlAddres.Count; i++)
      {
        UrlStruct us = new UrlStruct();
        ByteClass bc = new ByteClass();
        us.UrlAddres.Clear();
        bc.Add(((UrlStruct)tf.arUrlAddres[i]).UrlAddres);
        us.UrlAddres.Add(bc);
        us.bposx = ((UrlStruct)tf.arUrlAddres[i]).bposx;
        us.eposx = ((UrlStruct)tf.arUrlAddres[i]).eposx;
        us.bposy = ((UrlStruct)tf.arUrlAddres[i]).bposy;
        us.eposy = ((UrlStruct)tf.arUrlAddres[i]).eposy;
        us.posClose = ((UrlStruct)tf.arUrlAddres[i]).posClose;
        arUrlAddres.Add(us);
      }

      arImage.Clear();
      for (int i = 0; i < tf.arImage.Count; i++)
      {
        arImage.Add(new ImgStruct(((ImgStruct)tf.arImage[i]).bposx,
          ((ImgStruct)tf.arImage[i]).bposy,
          ((ImgStruct)tf.arImage[i]).dposx,
          ((ImgStruct)tf.arImage[i]).dposy,
          ((ImgStruct)tf.arImage[i]).scalx,
          ((ImgStruct)tf.arImage[i]).scaly,
          ((ImgStruct)tf.arImage[i]).width,
          ((ImgStruct)tf.arImage[i]).heigth,
          ((ImgStruct)tf.arImage[i]).ePosRtf,
          ((ImgStruct)tf.arImage[i]).typeImage,
          ((ImgStruct)tf.arImage[i]).image));
      }

      HeaderFooter.Clear();
      for (int i = 0; i < tf.HeaderFooter.Count; i++)
      {
        HeaderFooter.Add(new HeaderFooterStruct((HeaderFooterStruct)tf.HeaderFooter[i]));
      }

      arFootnote.Clear();
      for (int i = 0; i < tf.arFootnote.Count; i++)
      {
        arFootnote.Add(new FootNote((FootNote)tf.arFootnote[i]));
      }
      FootnoteWrite = tf.FootnoteWrite;
      posEndY = tf.posEndY;
      numFootnote = tf.numFootnote;

      sectSbk.Clear();      for (int i = 0; i < tf.sectSbk.Count; i++)
      {
        sectSbk.Add(tf.sectSbk[i]);
      }
      arPosNumPages.Clear();
      for (int i = 0; i < tf.arPosNumPages.Count; i++)
      {
        arPosNumPages.Add(tf.arPosNumPages[i]);
      }
      arPosOpenBrackets.Clear();
      for (int i = 0; i < tf.arPosOpenBrackets.Count; i++)
      {
        arPosOpenBrackets.Add(tf.arPosOpenBrackets[i]);
      }
      arPosCloseBrackets.Clear();
      for (int i = 0; i < tf.arPosCloseBrackets.Count; i++)
      {
        arPosCloseBrackets.Add(tf.arPosCloseBrackets[i]);
      }
      arTabTx.Clear();
      for (int i = 0; i < tf.arTabTx.Count; i++)
      {
        arTabTx.Add((float)tf.arTabTx[i]);
      }

      symbolPdf.Clear();
      symbolPdf.Add(tf.symbolPdf);

      topText.Clear();

      valueUnicod = tf.valueUnicod;
      lineSpacing = tf.lineSpacing;
      lineSpacingBeforePar = tf.lineSpacingBeforePar;
      lineSpacingAfterPar = tf.lineSpacingAfterPar;
      expshrtn = tf.expshrtn;
      posRtf = tf.posRtf;
      maxHeigthLine = tf.maxHeigthLine;
      maxUpAdd = tf.maxUpAdd; maxDnAdd = tf.maxDnAdd;
      posEndWordPdf = tf.posEndWordPdf;
      posStartLine = tf.posStartLine;
      endLine = tf.endLine;
      endLinePar = tf.endLinePar;
      endLineLine = tf.endLineLine;
      endPage = tf.endPage;
      imageWrite = tf.imageWrite;
      alignmentText = tf.alignmentText;
      widthIdle = tf.widthIdle;
      spaceWidth = tf.spaceWidth;
      unicodeWrite = tf.unicodeWrite;
      fCharSet = tf.fCharSet;
      fontNamePdf = tf.fontNamePdf;
      pageLi = tf.pageLi;
      pageRi = tf.pageRi;
      pnText = tf.pnText;
      startPosRtfImage = tf.startPosRtfImage;
      thisBulletParStart = tf.thisBulletParStart;
      thisBulletParEnd = tf.thisBulletParEnd;
      maxImageHeigth = tf.maxImageHeigth;
      imageWriteWidth = tf.imageWriteWidth;
      imageWriteHeigth = tf.imageWriteHeigth;
      headerFooterWrite = tf.headerFooterWrite;
      headerTitlepg = tf.headerTitlepg;
      getParamParagraph = tf.getParamParagraph;
      sectNumber = tf.sectNumber;
      nesting = tf.nesting;
      nestingLastRow = tf.nestingLastRow;
      nestingNeedAddLine = tf.nestingNeedAddLine;
      RowEnd = tf.RowEnd;
      ignorTrowd = tf.ignorTrowd;
      itap = tf.itap;
      isemb = tf.isemb;
      numPageInSect = tf.numPageInSect;
      pgnStart = tf.pgnStart;
      pgnCyrX = tf.pgnCyrX;
      pgnCyrY = tf.pgnCyrY;
      pgnSize = tf.pgnSize;
      pgnFont = tf.pgnFont;
      pgnCurNumber = tf.pgnCurNumber;
      posNumPages = tf.posNumPages;
      shpLeft = tf.shpLeft;
      shpTop = tf.shpTop;
      shpRight = tf.shpRight;
      shpBottom = tf.shpBottom;
      shpPosClose = tf.shpPosClose;
      shpwr = tf.shpwr;
      shpFillColor = tf.shpFillColor;
      shpLineColor = tf.shpLineColor;
      shpLineWidth = tf.shpLineWidth;
      shpType = tf.shpType;
      shpGrpLeft = tf.shpGrpLeft;
      shpGrpTop = tf.shpGrpTop;
      shpGrpRight = tf.shpGrpRight;
      shpGrpBottom = tf.shpGrpBottom;
      shpGrpPosClose = tf.shpGrpPosClose;
      shpGrpName = tf.shpGrpName;
      shpPosMinPos = tf.shpPosMinPos;
      shpRslt = tf.shpRslt;
      shpMaxHeigth = tf.shpMaxHeigth;
      kolSpace = tf.kolSpace;
      kolSpace2 = tf.kolSpace2;
      kolSpaceResult = tf.kolSpaceResult;
      writeProp = tf.writeProp;
      spaceWrite = tf.spaceWrite;
      symbolWrite = tf.symbolWrite;
      symbolHexWrite = tf.symbolHexWrite;
      symbolUnicodDeleteNext = tf.symbolUnicodDeleteNext;
      symbolUnicod = tf.symbolUnicod;
      posEndWordRtf = tf.posEndWordRtf;
      firstLine = tf.firstLine;
    }
  };
}
