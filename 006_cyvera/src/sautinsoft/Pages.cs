/*
 * Turns an RTF byte array into the page-tree node of a PDF, holding every generated Page as a
 * child. The constructor builds the font, colour, picture and resource helpers and writes the
 * /Type /Pages entry. PageManager runs FirstView once to read the font table, colour table, page
 * size and margins and to seed default formatting runs. It then calls AddPage until the result
 * says to stop, and writes the collected fonts and pictures into the resources. All pages share
 * the same TextFormat, PageProperties and helper objects, so parsing resumes where the previous
 * page ended; WriteKids and WriteCount should follow PageManager so they see every page.
 */
using System;
using System.Collections;

namespace sautinsoft
{
    public class Pages : CustomObject
    {
        /// <summary>
        /// Page objects in creation order; WriteKids and WriteCount read this list.
        /// </summary>
        ArrayList kids;
        PageProperties pp;//see page properties

        /// <summary>
        /// Formatting runs and parse position shared by every page; FirstView seeds it and each
        /// Page continues from it.
        /// </summary>
        TextFormat tf;
        Fonts fontDriver;
        Colors colDriver;
        Pictures imgDriver;
        Resources resources;

        public Pages( XRef xref, ePageStyle ps )
            : base( xref )
        {
            this.kids = new ArrayList();
            pp = new PageProperties( ps );

            tf = new TextFormat();

            fontDriver = new Fonts( xref );
            colDriver = new Colors();
            imgDriver = new Pictures( xref );

            int imgCount = imgDriver.ImgTable.Count;

            resources = new Resources( xref );

            s.Add( "/Type /Pages\r" );
            
            this.type = ObjectType.Pages;
        }
        /// <summary>
        /// Returns the index of the unescaped } that closes the group already open at posStart;
        /// count starts at 1 for that group. For "{a{b}c}" with posStart 1, the { at 2 raises count
        /// to 2, the } at 4 and 6 raise count2 to 1 and 2, so 6 is returned. If the braces never
        /// balance, the document length is returned.
        /// </summary>
        int CutBrackets( byte[] rtfByte, int posStart )//finds } by }
        {
            int count = 1;
            int count2 = 0;
            int pos = posStart;

            while( count != count2 && pos < rtfByte.Length )
            {
                pos++;

                if( pos > rtfByte.Length - 1 )//to avoid exception - don't must!!!
                    break;

                if( rtfByte[pos - 1] != '\\' && rtfByte[pos] == '}' )
                    count2++;

                if( rtfByte[pos - 1] != '\\' && rtfByte[pos] == '{' )
                    count++;
            }

            return pos;
        }
        public void PageManager( XRef xref, byte[] rtfByte, eTextStyle ts, ePageStyle ps )
        {
            // Scanning from index 1 treats the { at index 0 as the open group, so posEndRtf is the
            // end of the whole document group.
            int posEndRtf = CutBrackets( rtfByte, 1 );

            FirstView( xref, rtfByte, fontDriver, colDriver, posEndRtf, ts, ps );//set document begin property (tabs, colors, fonts)

            // A result of 0 or 1 from AddPage keeps the loop going; 2 or any other value ends it.
            int fCont = 0;
            while( fCont == 0 )
            {
                fCont = AddPage( xref, rtfByte, posEndRtf, ts, ps );//posEndRtf depend on ffirstView

                switch( fCont )
                {
                    case 1: //Convert less than 10 pages
                        {
                            fCont = 0;

                            break;
                        }
                    case 2://Convert just 10 pages
                        {
                            break;
                        }
                }
            }

            // Runs after the last page so fonts and pictures met on any page are included.
            resources.WriteFont( this.fontDriver );
            resources.WritePics( this.imgDriver );

        }
        /// <summary>
        /// Builds one Page from the current parse position, appends a footer to its content stream
        /// and returns 2 to stop or another value from the page parser.
        /// </summary>
        int AddPage( XRef xref, byte[] rtfByte, int posEndRtf, eTextStyle ts, ePageStyle ps )
        {
            int exitTest;

            Parser ps2 = new Parser();

            // posRtf is still 0 only before the first page has parsed anything, so paragraph
            // alignment is read once.
            if( tf.posRtf == 0 )
                ps2.GetAlignmentPar( rtfByte, 0, tf, pp, ts );

            Page p = new Page(xref, rtfByte, pp, tf, fontDriver, colDriver, imgDriver);
            p.WriteMediaBox( pp.pageWidth, pp.pageHeight );
            p.WriteResources( xref );
            p.WriteContents( xref );

            // Adds a link region from x 15 to x 213 just above y 10, the area of the footer text
            // and line drawn below.
            UrlStruct urlStr = new UrlStruct();
            urlStr.posClose = 5;
            urlStr.bposx = 15f;
            urlStr.bposy = 10f;
            urlStr.eposx = 213f;
            urlStr.eposy = -9f;

            urlStr.UrlAddres.Add("www.pdfvendor.example/products/renlaza/order.php");

            tf.arUrlAddres.Add( urlStr );

            exitTest = p.LaunchParser( xref, ps2, posEndRtf, ts, ps );

            // Once pp.curPage reaches 10 the result is forced to 2, which ends PageManager's loop
            // after this page.
            if( pp.curPage >= 10 )
                exitTest = 2;

            if( exitTest == 2 )
            {
                // PDF text objects: rg sets a grey or blue fill, Tf picks font F0 and size, Tm
                // places the line, Tj shows it; three lines at y 46, 28 and 10.
                ps2.toStream.Add( " BT .50 .50 .50 rg\r /F0 14.70 Tf\r 1 0 0 1 15.00 46.00 Tm\r" );
                ps2.toStream.Add( "(Converted by trial version of the RenlaZa .NET) Tj\rET\r" );
                ps2.toStream.Add( " BT .50 .50 .50 rg\r /F0 14.70 Tf\r 1 0 0 1 15.00 28.00 Tm\r" );
                ps2.toStream.Add( "(Trial version converts only first 10 pages!) Tj\rET\r" );
                ps2.toStream.Add( " BT .50 .50 .90 rg\r /F0 14.70 Tf\r 1 0 0 1 15.00 10.00 Tm\r" );
                ps2.toStream.Add( "(Get the full featured version now!) Tj\rET\r" );
            }
            else
            {
                // Single smaller footer line at y 10 for pages that do not end the conversion.
                ps2.toStream.Add( " BT .50 .50 .90 rg\r /F0 8.21 Tf\r 1 0 0 1 15.00 10.00 Tm\r" );
                ps2.toStream.Add( "(unregistered version, please register on www.pdfvendor.example) Tj\rET\r" );
            }

            // Strokes a blue line from (15, 8) to (213, 8) under the footer text on every page.
            ps2.toStream.Add( ".50 .50 .90 RG " );
            ps2.toStream.Add( " 15 8 " );
            ps2.toStream.Add( " m " );
            ps2.toStream.Add( " 213 8" );
            ps2.toStream.Add( " l S\r" );

            p.WriteLinks( xref );

            this.kids.Add( p );

            return exitTest;
        }
        public void WriteKids()
        {
            // Emits "/Kids [ r1 r2 ... ]" with one reference per page, in creation order.
            s.Add( "/Kids [" );
            for( int i = 0; i < this.kids.Count; i++ )
            {
                s.Add( " " );
                s.Add( ( ( Page )kids[i] ).GetRef() );
            }
            s.Add( "]\r" );
        }
        public void WriteCount()
        {
            s.Add( "/Count " );
            s.Add( this.kids.Count.ToString() );
            s.Add( "\r" );
        }

        #region First View
        /// <summary>
        /// Every lookahead past either end of the array yields 0, which TestCloseWord treats as a
        /// delimiter.
        /// </summary>
        byte ByteAt( byte[] rtfByte, int pos )//returns 0 outside the document
        {
            if( pos < 0 || pos >= rtfByte.Length )
                return 0;

            return rtfByte[pos];
        }
        /// <summary>
        /// Reads an unsigned decimal starting at PosStringRtf and leaves PosStringRtf on its last
        /// digit, so the caller's next i++ moves past it. For "720\" at p the result is 720 and
        /// PosStringRtf becomes p + 2. A non-digit first byte, including a minus sign, returns -1
        /// and leaves the position unchanged.
        /// </summary>
        int ReadInt( byte[] rtfByte, ref int PosStringRtf )//convert numbers. If '\' or '}' then exit
        {
            int digit = 0;
            int res = 0;

            if( ByteAt( rtfByte, PosStringRtf + digit ) < 48 || ByteAt( rtfByte, PosStringRtf + digit ) > 57 )
                return -1;

            while( ByteAt( rtfByte, PosStringRtf + digit ) >= 48 && ByteAt( rtfByte, PosStringRtf + digit ) <= 57 )
            {
                res *= 10;
                res += rtfByte[PosStringRtf + digit] - 48;
                digit++;
            }

            PosStringRtf = PosStringRtf + digit - 1;

            return res;
        }
        /// <summary>
        /// True for bytes that end an RTF control word: space, braces, backslash, CR, LF, the 0
        /// returned by ByteAt, or a digit that starts its parameter.
        /// </summary>
        bool TestCloseWord( byte simvol )
        {
            if( simvol == ' ' || simvol == '{' || simvol == '}' || simvol == '\\' || simvol == 13 || simvol == 10 || simvol == 0 || ( simvol >= 48 && simvol <= 57 ) )
                return true;

            return false;
        }
        /// <summary>
        /// Scans the document up to posEndRtf for header control words, then seeds default
        /// formatting runs and applies the caller's text and page settings over what was read.
        /// </summary>
        void FirstView( XRef xref, byte[] rtfByte, Fonts f, Colors c, int posEndRtf, eTextStyle ts, ePageStyle ps )
        {
            int i = 0;
            int counter = posEndRtf;

            ByteClass tempBC = new ByteClass( 20 );

            tempBC.Add( "Times" );

            // A fallback Times font is registered before anything from the document.
            f.AddFont( xref, -2007, tempBC );
            tempBC.Clear();

            // Stopping 8 bytes short of the end keeps the unchecked rtfByte[i + 8] reads inside
            // the array.
            while( i < counter - 8 )
            {
                if( rtfByte[i] == '\\' )
                {
                    // The RTF font table is read only when the caller has not forced a font face.
                    if( ts.FontFace.FontFace == -1 && rtfByte[i + 1] == 'f' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'n' && rtfByte[i + 4] == 't' && rtfByte[i + 5] == 't' && rtfByte[i + 6] == 'b' && rtfByte[i + 7] == 'l' && TestCloseWord( rtfByte[i + 8] ) ) //find FONTTABLE
                    {
                        int counter2 = CutBrackets( rtfByte, i );

                        i = i + 8;

                        // For an entry such as "{\f0\fswiss Arial;}" the font number is 0; the
                        // inner loop skips \fswiss up to its last letter and collects " Arial;" as
                        // the name bytes passed to AddFont.
                        for( ; i < counter2; i++ )
                        {
                            if( ByteAt( rtfByte, i + 1 ) == '\\' && ByteAt( rtfByte, i + 2 ) == 'f' && TestCloseWord( ByteAt( rtfByte, i + 3 ) ) ) //find font
                            {
                                i = i + 3;

                                int fontNumber = ReadInt( rtfByte, ref i );

                                i++; // if \f0?

                                int counter3 = CutBrackets( rtfByte, i );

                                ByteClass tempBC2 = new ByteClass( 200 );
                                for( ; i < counter3; i++ )
                                {
                                    // Destination groups starting "{\*" are skipped whole so their
                                    // text does not enter the font name.
                                    if( rtfByte[i] == '{' && ByteAt( rtfByte, i + 1 ) == '\\' && ByteAt( rtfByte, i + 2 ) == '*' )
                                        i = CutBrackets( rtfByte, i );

                                    else if( rtfByte[i] == '\\' )
                                    {
                                        // Advances i to the last letter or digit of the control
                                        // word; the outer loop's i++ then steps onto the
                                        // delimiter.
                                        for( ; i + 1 < rtfByte.Length && ( !TestCloseWord( rtfByte[i + 1] ) || ( rtfByte[i + 1] >= 48 && rtfByte[i + 1] <= 57 ) ); i++ )
                                        { }
                                    }
                                    else
                                        tempBC2.Add( rtfByte[i] );
                                }
                                f.AddFont( xref, fontNumber, tempBC2 );
                            }
                        }
                        // i already sits at the end of the font table, so the shared i++ is
                        // skipped.
                        continue;
                    }
                    else if( rtfByte[i + 1] == 'c' && rtfByte[i + 2] == 'o' && rtfByte[i + 3] == 'l' && rtfByte[i + 4] == 'o' && rtfByte[i + 5] == 'r' && rtfByte[i + 6] == 't' && rtfByte[i + 7] == 'b' && rtfByte[i + 8] == 'l' )//Get list colors
                    {
                        // Skips "\colortbl" itself so CutBrackets counts from inside the table
                        // group.
                        i = i + 9;

                        int counter4 = CutBrackets( rtfByte, i );

                        int red = 0;
                        int green = 0;
                        int blue = 0;

                        for( ; i <= counter4; i++ )
                        {
                            // Expects \red, \green and \blue in that order with no spaces: from
                            // the last red digit, +7 passes "\green" to its first digit, and +6
                            // passes "\blue".
                            if( ByteAt( rtfByte, i ) == '\\' && ByteAt( rtfByte, i + 1 ) == 'r' && ByteAt( rtfByte, i + 2 ) == 'e' && ByteAt( rtfByte, i + 3 ) == 'd' && TestCloseWord( ByteAt( rtfByte, i + 4 ) ) )
                            {
                                i = i + 4;
                                red = ReadInt( rtfByte, ref i );
                                i = i + 7;
                                green = ReadInt( rtfByte, ref i );
                                i = i + 6;
                                blue = ReadInt( rtfByte, ref i );
                            }
                            // Each ; closes one entry, so an empty leading ";" adds black (0, 0,
                            // 0) and later entries add their read values.
                            if( ByteAt( rtfByte, i ) == ';' )
                            {
                                c.AddColor( red, green, blue );
                                red = green = blue = 0;
                            }
                        }
                    }

                    if( ByteAt( rtfByte, i + 1 ) == 'p' && ByteAt( rtfByte, i + 2 ) == 'a' && ByteAt( rtfByte, i + 3 ) == 'p' && ByteAt( rtfByte, i + 4 ) == 'e' && ByteAt( rtfByte, i + 5 ) == 'r' && ByteAt( rtfByte, i + 6 ) == 'h' && TestCloseWord( ByteAt( rtfByte, i + 7 ) ) )//find page height
                    {
                        i = i + 7;
                        // RTF sizes are in twips, 20 per point; integer division turns
                        // \paperh15840 into 792.
                        pp.pageHeight = ReadInt( rtfByte, ref i ) / 20;
                        continue;
                    }
                    else if( ByteAt( rtfByte, i + 1 ) == 'p' && ByteAt( rtfByte, i + 2 ) == 'a' && ByteAt( rtfByte, i + 3 ) == 'p' && ByteAt( rtfByte, i + 4 ) == 'e' && ByteAt( rtfByte, i + 5 ) == 'r' && ByteAt( rtfByte, i + 6 ) == 'w' && TestCloseWord( ByteAt( rtfByte, i + 7 ) ) )//find page width
                    {
                        i = i + 7;
                        pp.pageWidth = ReadInt( rtfByte, ref i ) / 20;
                        continue;
                    }
                    else if( ByteAt( rtfByte, i + 1 ) == 'm' && ByteAt( rtfByte, i + 2 ) == 'a' && ByteAt( rtfByte, i + 3 ) == 'r' && ByteAt( rtfByte, i + 4 ) == 'g' && ByteAt( rtfByte, i + 5 ) == 'l' && TestCloseWord( ByteAt( rtfByte, i + 6 ) ) )//find margins parameters
                    {
                        i = i + 6;
                        pp.pageMarginLeft = ReadInt( rtfByte, ref i ) / 20;
                        continue;
                    }
                    else if( ByteAt( rtfByte, i + 1 ) == 'm' && ByteAt( rtfByte, i + 2 ) == 'a' && ByteAt( rtfByte, i + 3 ) == 'r' && ByteAt( rtfByte, i + 4 ) == 'g' && ByteAt( rtfByte, i + 5 ) == 'r' && TestCloseWord( ByteAt( rtfByte, i + 6 ) ) )//find rigth mergin
                    {
                        i = i + 6;
                        pp.pageMarginRight = ReadInt( rtfByte, ref i ) / 20;
                        continue;
                    }
                    else if( ByteAt( rtfByte, i + 1 ) == 'm' && ByteAt( rtfByte, i + 2 ) == 'a' && ByteAt( rtfByte, i + 3 ) == 'r' && ByteAt( rtfByte, i + 4 ) == 'g' && ByteAt( rtfByte, i + 5 ) == 'b' && TestCloseWord( ByteAt( rtfByte, i + 6 ) ) )//find bottom mergin
                    {
                        i = i + 6;
                        pp.pageMarginBottom = ReadInt( rtfByte, ref i ) / 20;
                        continue;
                    }
                    else if( ByteAt( rtfByte, i + 1 ) == 'm' && ByteAt( rtfByte, i + 2 ) == 'a' && ByteAt( rtfByte, i + 3 ) == 'r' && ByteAt( rtfByte, i + 4 ) == 'g' && ByteAt( rtfByte, i + 5 ) == 't' && TestCloseWord( ByteAt( rtfByte, i + 6 ) ) )//find top mergin
                    {
                        i = i + 6;
                        pp.pageMarginTop = ReadInt( rtfByte, ref i ) / 20;
                        continue;
                    }
                }
                i++;
            }

            // ZapfDingbats is registered under number -1 so it reaches both the font table and the
            // resources.
            tempBC.Add( "zapfDingbats" );

            // ZapfDingbats also write in fonttable and in resource
            f.AddFont( xref, -1, tempBC );
            tempBC.Clear();


            // A forced face (1 Courier, 2 Helvetica, 3 Times) is added as font 0, and the default
            // run uses the last-added font's nrtf.
            if( ts.FontFace.FontFace != -1 )
            {
                if( ts.FontFace.FontFace == 1 )
                {
                    tempBC.Add( "Courier" );
                }

                if( ts.FontFace.FontFace == 2 )
                {
                    tempBC.Add( "Helvetica" );
                }

                if( ts.FontFace.FontFace == 3 )
                {
                    tempBC.Add( "Times" );
                }

                f.AddFont( xref, 0, tempBC );
                this.tf.arFont.Add( new PosStruct( 0, rtfByte.Length, ( ( FontOne )f.FontTable[f.FontTable.Count - 1] ).nrtf ) );
            }
            else
            {
                tempBC.Add( "Helvetica" );

                // Helvetica is added only when fewer than 3 fonts exist; the default run uses the
                // first FontTable entry.
                if( f.FontTable.Count < 3 )
                    f.AddFont( xref, 0, tempBC );

                this.tf.arFont.Add( new PosStruct( 0, rtfByte.Length, ( ( FontOne )f.FontTable[0] ).nrtf ) );
            }

            // Ensures colour index 0 exists for the default colour run.
            if( c.ColorTable.Count < 1 )
                c.AddColor( 0, 0, 0 );

            this.tf.arColor.Add( new PosStruct( 0, rtfByte.Length, 0 ) );

            // Any caller colour component other than -1 replaces the whole colour table with that
            // one colour at index 0.
            if( ts.FontColor.r != -1 || ts.FontColor.g != -1 || ts.FontColor.b != -1 )
            {
                c.ColorTable.Clear();
                c.AddColor( ts.FontColor.r, ts.FontColor.g, ts.FontColor.b );
                this.tf.arColor.Clear();
                this.tf.arColor.Add( new PosStruct( 0, rtfByte.Length, 0 ) );
            }

            // Each default run spans the whole document so every position has a value until the
            // parser adds narrower runs.
            this.tf.arBold.Add( new PosStruct( 0, rtfByte.Length, 0 ) );

            this.tf.arItalic.Add( new PosStruct( 0, rtfByte.Length, 0 ) );

            this.tf.arFi.Add( new PosStruct( 0, rtfByte.Length, 0 ) );

            // A font size of 0 from the caller means the default of 12.
            if( ts.FontSize == 0 )
                this.tf.arFs.Add( new PosStruct( 0, rtfByte.Length, 12 ) );
            else
                this.tf.arFs.Add( new PosStruct( 0, rtfByte.Length, ts.FontSize ) );

            this.tf.arUpDn.Add( new PosStruct( 1, rtfByte.Length, 0 ) );

            this.tf.arSuperSub.Add( new PosStruct( 1, rtfByte.Length, 1 ) );

            ByteClass tmpBC = new ByteClass();
            this.tf.arUrlAddres.Add( new UrlStruct( tmpBC, 1, 1, 1, 1, 1 ) );

            this.tf.arColorBk.Add( new ColorBkStruct( 0, 10000, 1, 1, 1, 1, rtfByte.Length ) );
            this.tf.arColorBk2.Add( new ColorBkStruct( 0, 10000, 1, 1, 1, 1, rtfByte.Length ) );


            if( ts.TextAligment.TextAlignment != -1 )
                this.tf.alignmentText = ts.TextAligment.TextAlignment;

            // Margins and sizes set by the caller win over values read from the RTF header.
            if( !ps.PageMarginLeft.GetAuto() )
                this.pp.pageMarginLeft = ps.PageMarginLeft.PageMargin;

            if( !ps.PageMarginRigth.GetAuto() )
                this.pp.pageMarginRight = ps.PageMarginRigth.PageMargin;

            if( !ps.PageMarginTop.GetAuto() )
                this.pp.pageMarginTop = ps.PageMarginTop.PageMargin;

            if( !ps.PageMarginBottom.GetAuto() )
                this.pp.pageMarginBottom = ps.PageMarginBottom.PageMargin;

            if( ps.PageSize.PageHeight != -1F )
                this.pp.pageHeight = ps.PageSize.PageHeight;
            if( ps.PageSize.PageWidth != -1F )
                this.pp.pageWidth = ps.PageSize.PageWidth;

            // Non-landscape swaps dimensions when the page is wider than tall and non-portrait
            // swaps when taller than wide, so a 842 x 595 portrait request becomes 595 x 842.
            if( ps.PageOrientation.PageOrientation != PageOrientation.ePageOrientation.DEFAULT )
            {
                if( ps.PageOrientation.PageOrientation != PageOrientation.ePageOrientation.LANDSCAPE && pp.pageWidth > pp.pageHeight )
                {
                    float temp = pp.pageWidth;

                    pp.pageWidth = pp.pageHeight;
                    pp.pageHeight = temp;
                }

                if( ps.PageOrientation.PageOrientation != PageOrientation.ePageOrientation.PORTRAET && pp.pageWidth < pp.pageHeight )
                {
                    float temp = pp.pageWidth;

                    pp.pageWidth = pp.pageHeight;
                    pp.pageHeight = temp;
                }
            }

            // With a 612 x 792 page and 72 margins this gives a 468 x 648 text area; cury starts
            // at 720 because PDF y grows upward from the bottom edge.
            this.pp.textWidth = this.pp.pageWidth - this.pp.pageMarginRight - this.pp.pageMarginLeft;
            this.pp.textHeight = this.pp.pageHeight - this.pp.pageMarginTop - this.pp.pageMarginBottom;
            this.pp.curx = this.pp.pageMarginLeft;
            this.pp.cury = this.pp.pageHeight - this.pp.pageMarginTop;
        }
        #endregion
    }
}
