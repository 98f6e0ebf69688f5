/*
 * Maps a character to its advance width in each of the 14 standard PDF fonts, one method per font,
 * and defines two data holders, FootNote and HeaderFooterStruct. The width methods are pure
 * switches on the char and read no fields, so any instance works and calls can come in any order.
 * Helvetica-Oblique and Helvetica-BoldOblique delegate to their upright tables, the four Courier
 * methods ignore their argument, and ZapfDingbats tells apart only the space. FootNote and
 * HeaderFooterStruct bundle float offsets with ByteClass streams. Their copy constructors build
 * their own ArrayList and ByteClass instances rather than reusing the source's.
 */
using System.IO;
using System.Collections;

using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using cyvera;

namespace cyvera
{
    /// <summary>
    /// Lookup of glyph advance widths for the 14 standard PDF fonts. Widths are in
    /// thousandths of the font size, so a 12 pt space of 250 units advances 250 * 12 / 1000 = 3
    /// points.
    /// </summary>
    public class FontWidth
    {
        /// <summary>
        /// Times-Roman widths, keyed by char, with one character per case label rather than grouped
        /// by width. It covers ASCII 32-126, a set of codes between 133 and 255, and a set of code
        /// points above 255. Anything else falls through to 600.
        /// </summary>
        public int timesRomanWidthsTab(char byteSimvol)
        {
            // ch is only a local alias of the argument, and switching on byteSimvol directly would
            // give the same result.
            char ch = byteSimvol;
            // C# rejects duplicate case labels, so each character can appear only once in this
            // switch. Example: "Hi" at 10 pt is 'H' 722 + 'i' 278 = 1000 units, and 1000 * 10 /
            // 1000 gives 10 points.
            switch (ch)
            {
                case ' ': return 250;
                case '!': return 333;
                case '"': return 408;
                case '#': return 500;
                case '$': return 500;
                case '%': return 833;
                case '&': return 778;
                case '\'': return 180;
                case '(': return 333;
                case ')': return 333;
                case '*': return 500;
                case '+': return 564;
                case ',': return 250;
                case '-': return 333;
                case '.': return 250;
                case '/': return 278;
                // All ten digits share 500, so any two numbers with the same count of digits
                // measure the same. For example, "7385" at 9 pt is 4 * 500 * 9 / 1000 = 18 points.
                case '0': return 500;
                case '1': return 500;
                case '2': return 500;
                case '3': return 500;
                case '4': return 500;
                case '5': return 500;
                case '6': return 500;
                case '7': return 500;
                case '8': return 500;
                case '9': return 500;
                case ':': return 278;
                case ';': return 278;
                case '<': return 564;
                case '=': return 564;
                case '>': return 564;
                case '?': return 444;
                case '@': return 921;
                // Capitals run from 333 ('I') to 944 ('W'), and a string's width is the plain sum
                // of its entries. For example, "WAI" = 944 + 722 + 333 = 1999 units, which at 12
                // pt is 1999 * 12 / 1000 = 23.988 points.
                case 'A': return 722;
                case 'B': return 667;
                case 'C': return 667;
                case 'D': return 722;
                case 'E': return 611;
                case 'F': return 556;
                case 'G': return 722;
                case 'H': return 722;
                case 'I': return 333;
                case 'J': return 389;
                case 'K': return 722;
                case 'L': return 611;
                case 'M': return 889;
                case 'N': return 722;
                case 'O': return 722;
                case 'P': return 556;
                case 'Q': return 722;
                case 'R': return 667;
                case 'S': return 556;
                case 'T': return 611;
                case 'U': return 722;
                case 'V': return 722;
                case 'W': return 944;
                case 'X': return 722;
                case 'Y': return 722;
                case 'Z': return 611;
                case '[': return 333;
                case '\\': return 278;
                case ']': return 333;
                case '^': return 469;
                case '_': return 500;
                case '`': return 333;
                // Among lower-case letters, 'm' (778) is the widest and 'i', 'j', 'l' and 't'
                // (278) are the narrowest.
                case 'a': return 444;
                case 'b': return 500;
                case 'c': return 444;
                case 'd': return 500;
                case 'e': return 444;
                case 'f': return 333;
                case 'g': return 500;
                case 'h': return 500;
                case 'i': return 278;
                case 'j': return 278;
                case 'k': return 500;
                case 'l': return 278;
                case 'm': return 778;
                case 'n': return 500;
                case 'o': return 500;
                case 'p': return 500;
                case 'q': return 500;
                case 'r': return 333;
                case 's': return 389;
                case 't': return 278;
                case 'u': return 500;
                case 'v': return 500;
                case 'w': return 722;
                case 'x': return 500;
                case 'y': return 500;
                case 'z': return 444;
                case '{': return 480;
                case '|': return 200;
                case '}': return 480;
                case '~': return 541;
                // From here the labels are numeric codes above 126. A byte value 128-255 converted
                // to char keeps its number, so these labels match such bytes as well as the same
                // Unicode code points. In the range 128-159 only 133, 154, 157 and 158 have
                // labels, and every other code there returns 600.
                case (char)133: return 1000;
                case (char)154: return 444;
                case (char)157: return 444;
                case (char)158: return 444;
                case (char)161: return 333;
                case (char)162: return 500;
                case (char)163: return 500;
                case (char)164: return 500;
                case (char)165: return 500;
                case (char)166: return 200;
                case (char)167: return 500;
                case (char)168: return 333;
                case (char)169: return 760;
                case (char)170: return 276;
                case (char)171: return 500;
                case (char)172: return 564;
                case (char)174: return 760;
                case (char)175: return 333;
                case (char)176: return 400;
                case (char)177: return 564;
                case (char)178: return 300;
                case (char)179: return 300;
                case (char)180: return 333;
                case (char)181: return 500;
                case (char)182: return 453;
                case (char)183: return 250;
                case (char)184: return 333;
                case (char)185: return 300;
                case (char)186: return 310;
                case (char)187: return 500;
                case (char)188: return 750;
                case (char)189: return 750;
                case (char)190: return 750;
                case (char)191: return 444;
                case (char)192: return 722;
                case (char)193: return 722;
                case (char)194: return 722;
                case (char)195: return 722;
                case (char)196: return 722;
                case (char)197: return 722;
                case (char)198: return 889;
                case (char)199: return 667;
                case (char)200: return 611;
                case (char)201: return 611;
                case (char)202: return 611;
                case (char)203: return 611;
                case (char)204: return 333;
                case (char)205: return 333;
                case (char)206: return 333;
                case (char)207: return 333;
                case (char)208: return 722;
                case (char)209: return 722;
                case (char)210: return 722;
                case (char)211: return 722;
                case (char)212: return 722;
                case (char)213: return 722;
                case (char)214: return 722;
                case (char)215: return 564;
                case (char)216: return 722;
                case (char)217: return 722;
                case (char)218: return 722;
                case (char)219: return 722;
                case (char)220: return 722;
                case (char)221: return 722;
                case (char)222: return 556;
                case (char)223: return 500;
                case (char)224: return 444;
                case (char)225: return 444;
                case (char)226: return 444;
                case (char)227: return 444;
                case (char)228: return 444;
                case (char)229: return 444;
                case (char)230: return 667;
                case (char)231: return 444;
                case (char)232: return 444;
                case (char)233: return 444;
                case (char)234: return 444;
                case (char)235: return 444;
                case (char)236: return 278;
                case (char)237: return 278;
                case (char)238: return 278;
                case (char)239: return 278;
                case (char)240: return 500;
                case (char)241: return 500;
                case (char)242: return 500;
                case (char)243: return 500;
                case (char)244: return 500;
                case (char)245: return 500;
                case (char)246: return 500;
                case (char)247: return 564;
                case (char)248: return 444;
                case (char)249: return 500;
                case (char)250: return 500;
                case (char)251: return 500;
                case (char)252: return 500;
                case (char)253: return 500;
                case (char)254: return 444;
                case (char)255: return 500;
                // Codes above 255 are matched only when the caller passes that Unicode char
                // itself, because a single byte widened to char can never reach them.
                case (char)305: return 278;
                case (char)321: return 611;
                case (char)322: return 278;
                case (char)338: return 889;
                case (char)339: return 722;
                case (char)352: return 556;
                case (char)353: return 389;
                case (char)376: return 722;
                case (char)381: return 611;
                case (char)382: return 444;
                case (char)402: return 500;
                case (char)710: return 333;
                case (char)711: return 333;
                case (char)728: return 333;
                case (char)729: return 333;
                case (char)730: return 333;
                case (char)731: return 333;
                case (char)732: return 333;
                case (char)733: return 333;
                case (char)8211: return 500;
                case (char)8212: return 1000;
                case (char)8216: return 333;
                case (char)8217: return 333;
                case (char)8218: return 333;
                case (char)8220: return 444;
                case (char)8221: return 444;
                case (char)8222: return 444;
                case (char)8224: return 500;
                case (char)8225: return 500;
                case (char)8226: return 350;
                case (char)8230: return 1000;
                case (char)8240: return 1000;
                case (char)8249: return 333;
                case (char)8250: return 333;
                case (char)8260: return 167;
                case (char)8722: return 564;
                case (char)8482: return 980;
                // 64257 and 64258 are the highest codes listed, and both return 556.
                case (char)64257: return 556;
                case (char)64258: return 556;
            }

            // Fallback for anything without a label, including control characters such as tab and
            // newline, is 600. The other proportional tables in this class fall back to 500, so
            // the same unlisted char measures differently depending on the font.
            return 600;
        }
		
        /// <summary>
        /// Times-Bold widths (Adobe core-font metrics), by character; WinAnsi bytes 128-159 and their Unicode characters both map.
        /// </summary>
        public int timesBoldWidthsTab(char byteSimvol)
        {
            // Case labels are grouped by width, and the groups go in ascending order of the
            // returned value. To change one character's width, remove its label from its current
            // group and add it to the target group, because a label may occur only once in the
            // switch.
            switch (byteSimvol)
            {
                // The narrowest group in Times-Bold is 220, and it holds '|' and code 166.
                case '|': case (char)166: return 220;
                case ' ': case ',': case '.': case (char)160: case (char)183: return 250;
                case '\'': case '/': case '\\': case 'i': case 'l': case (char)236: case (char)237: case (char)238:
                case (char)239: return 278;
                case (char)170: case (char)178: case (char)179: case (char)185: return 300;
                case (char)186: return 330;
                case '!': case '(': case ')': case '-': case ':': case ';': case '[': case ']':
                case '^': case '`': case 'f': case 'j': case 't': case '~': case (char)130: case (char)136:
                case (char)139: case (char)145: case (char)146: case (char)152: case (char)155: case (char)161: case (char)168: case (char)171:
                case (char)173: case (char)175: case (char)180: case (char)184: case (char)187: case (char)710: case (char)732: case (char)8216:
                case (char)8217: case (char)8218: case (char)8249: case (char)8250: return 333;
                case (char)149: case (char)8226: return 350;
                // Times-Bold makes 'I' 389, while Times-Roman makes it 333. Callers that measure a
                // line must therefore call the method matching the active font, since the tables
                // differ per character.
                case 'I': case 's': case (char)154: case (char)204: case (char)205: case (char)206: case (char)207: case (char)353: return 389;
                case '{': case '}': return 394;
                case (char)176: return 400;
                case 'c': case 'e': case 'r': case 'z': case (char)158: case (char)231: case (char)232: case (char)233:
                case (char)234: case (char)235: case (char)382: return 444;
                case '#': case '$': case '*': case '0': case '1': case '2': case '3': case '4':
                case '5': case '6': case '7': case '8': case '9': case '?': case 'J': case '_':
                case 'a': case 'g': case 'o': case 'v': case 'x': case 'y': case (char)128: case (char)131:
                case (char)132: case (char)134: case (char)135: case (char)147: case (char)148: case (char)150: case (char)162: case (char)163:
                case (char)164: case (char)165: case (char)167: case (char)191: case (char)224: case (char)225: case (char)226: case (char)227:
                case (char)228: case (char)229: case (char)240: case (char)242: case (char)243: case (char)244: case (char)245: case (char)246:
                case (char)248: case (char)253: case (char)255: case (char)402: case (char)8211: case (char)8220: case (char)8221: case (char)8222:
                // 'J' is 500 here but 389 in Times-Roman, so bold text is not just Times-Roman
                // widths scaled by a constant factor.
                case (char)8224: case (char)8225: case (char)8364: return 500;
                case (char)182: return 540;
                case '"': return 555;
                case 'S': case 'b': case 'd': case 'h': case 'k': case 'n': case 'p': case 'q':
                case 'u': case (char)138: case (char)223: case (char)241: case (char)249: case (char)250: case (char)251: case (char)252:
                case (char)254: case (char)352: return 556;
                case '+': case '<': case '=': case '>': case (char)172: case (char)177: case (char)215: case (char)247: return 570;
                case (char)181: return 601;
                case 'F': case 'P': case (char)222: return 611;
                case 'B': case 'E': case 'L': case 'T': case 'Z': case (char)142: case (char)200: case (char)201:
                case (char)202: case (char)203: case (char)381: return 667;
                case 'A': case 'C': case 'D': case 'N': case 'R': case 'U': case 'V': case 'X':
                case 'Y': case 'w': case (char)156: case (char)159: case (char)192: case (char)193: case (char)194: case (char)195:
                case (char)196: case (char)197: case (char)199: case (char)208: case (char)209: case (char)217: case (char)218: case (char)219:
                case (char)220: case (char)221: case (char)230: case (char)339: case (char)376: return 722;
                case (char)169: case (char)174: return 747;
                case (char)188: case (char)189: case (char)190: return 750;
                case 'G': case 'H': case 'K': case 'O': case 'Q': case (char)210: case (char)211: case (char)212:
                case (char)213: case (char)214: case (char)216: return 778;
                // Example: "Wm" in Times-Bold at 12 pt is 'W' 1000 + 'm' 833 = 1833 units, and
                // 1833 * 12 / 1000 gives 21.996 points.
                case '&': case 'm': return 833;
                case '@': return 930;
                case 'M': return 944;
                case '%': case 'W': case (char)133: case (char)137: case (char)140: case (char)151: case (char)153: case (char)198:
                // The widest group is 1000 units, a full em. At size s, each of these characters
                // advances exactly s points.
                case (char)338: case (char)8212: case (char)8230: case (char)8240: case (char)8482: return 1000;
            }
            // Codes 129, 141, 143, 144 and 157 have no case label, nor do control characters or
            // code points not listed above, so all of them return 500.
            return 500;
        }

        /// <summary>
        /// Times-Italic widths (Adobe core-font metrics), by character; WinAnsi bytes 128-159 and their Unicode characters both map.
        /// </summary>
        public int timesItalicWidthsTab(char byteSimvol)
        {
            // Same layout as the Times-Bold table: groups ascend by width, and each label may
            // appear only once. The narrowest entry is the apostrophe at 214.
            switch (byteSimvol)
            {
                case '\'': return 214;
                case ' ': case ',': case '.': case (char)160: case (char)183: return 250;
                case '|': case (char)166: return 275;
                case (char)170: return 276;
                // Example: "fit" in Times-Italic is 278 + 278 + 278 = 834 units, which is 8.34
                // points at 10 pt.
                case '/': case '\\': case 'f': case 'i': case 'j': case 'l': case 't': case (char)236:
                case (char)237: case (char)238: case (char)239: return 278;
                case (char)178: case (char)179: case (char)185: return 300;
                case (char)186: return 310;
                case '!': case '(': case ')': case '-': case ':': case ';': case 'I': case '^':
                case '`': case '~': case (char)130: case (char)136: case (char)139: case (char)145: case (char)146: case (char)152:
                case (char)155: case (char)168: case (char)171: case (char)173: case (char)175: case (char)180: case (char)184: case (char)187:
                case (char)204: case (char)205: case (char)206: case (char)207: case (char)710: case (char)732: case (char)8216: case (char)8217:
                case (char)8218: case (char)8249: case (char)8250: return 333;
                case (char)149: case (char)8226: return 350;
                case '[': case ']': case 'r': case 's': case 'z': case (char)154: case (char)158: case (char)161:
                case (char)353: case (char)382: return 389;
                case '{': case '}': case (char)176: return 400;
                case '"': return 420;
                case 'J': case 'c': case 'e': case 'k': case 'v': case 'x': case 'y': case (char)231:
                case (char)232: case (char)233: case (char)234: case (char)235: case (char)253: case (char)255: return 444;
                case '#': case '$': case '*': case '0': case '1': case '2': case '3': case '4':
                case '5': case '6': case '7': case '8': case '9': case '?': case 'S': case '_':
                case 'a': case 'b': case 'd': case 'g': case 'h': case 'n': case 'o': case 'p':
                case 'q': case 'u': case (char)128: case (char)131: case (char)134: case (char)135: case (char)138: case (char)150:
                case (char)162: case (char)163: case (char)164: case (char)165: case (char)167: case (char)191: case (char)223: case (char)224:
                case (char)225: case (char)226: case (char)227: case (char)228: case (char)229: case (char)240: case (char)241: case (char)242:
                case (char)243: case (char)244: case (char)245: case (char)246: case (char)248: case (char)249: case (char)250: case (char)251:
                case (char)252: case (char)254: case (char)352: case (char)402: case (char)8211: case (char)8224: case (char)8225: case (char)8364: return 500;
                case (char)181: return 514;
                case (char)182: return 523;
                case 'L': case 'T': case 'Y': case 'Z': case (char)132: case (char)142: case (char)147: case (char)148:
                case (char)159: case (char)221: case (char)376: case (char)381: case (char)8220: case (char)8221: case (char)8222: return 556;
                case 'A': case 'B': case 'E': case 'F': case 'P': case 'R': case 'V': case 'X':
                case (char)192: case (char)193: case (char)194: case (char)195: case (char)196: case (char)197: case (char)200: case (char)201:
                case (char)202: case (char)203: case (char)222: return 611;
                case 'C': case 'K': case 'N': case 'w': case (char)156: case (char)199: case (char)209: case (char)230:
                case (char)339: return 667;
                // In Times-Italic the math signs '+', '<', '=', '>' and codes 172, 177, 215, 247
                // are 675 wide, against 564 in Times-Roman and 570 in Times-Bold.
                case '+': case '<': case '=': case '>': case (char)172: case (char)177: case (char)215: case (char)247: return 675;
                case 'D': case 'G': case 'H': case 'O': case 'Q': case 'U': case 'm': case (char)208:
                case (char)210: case (char)211: case (char)212: case (char)213: case (char)214: case (char)216: case (char)217: case (char)218:
                case (char)219: case (char)220: return 722;
                case (char)188: case (char)189: case (char)190: return 750;
                case (char)169: case (char)174: return 760;
                case '&': return 778;
                case '%': case 'M': case 'W': return 833;
                case (char)133: case (char)151: case (char)198: case (char)8212: case (char)8230: return 889;
                case '@': return 920;
                case (char)140: case (char)338: return 944;
                case (char)153: case (char)8482: return 980;
                // The widest Times-Italic group is 1000 units and holds codes 137 and 8240.
                case (char)137: case (char)8240: return 1000;
            }
            // Unlisted chars, including control characters and codes 129, 141, 143, 144 and 157,
            // return 500.
            return 500;
        }

        /// <summary>
        /// Times-BoldItalic widths (Adobe core-font metrics), by character; WinAnsi bytes 128-159 and their Unicode characters both map.
        /// </summary>
        public int timesBoldItalicWidthsTab(char byteSimvol)
        {
            // The Times-BoldItalic groups also ascend by width. Example: "Hello" is 'H' 778 + 'e'
            // 444 + 'l' 278 + 'l' 278 + 'o' 500 = 2278 units, which is 22.78 points at 10 pt.
            switch (byteSimvol)
            {
                case '|': case (char)166: return 220;
                case ' ': case ',': case '.': case (char)160: case (char)183: return 250;
                case (char)170: return 266;
                case '\'': case '/': case '\\': case 'i': case 'j': case 'l': case 't': case (char)236:
                case (char)237: case (char)238: case (char)239: return 278;
                case (char)178: case (char)179: case (char)185: case (char)186: return 300;
                case '(': case ')': case '-': case ':': case ';': case '[': case ']': case '^':
                case '`': case 'f': case '~': case (char)130: case (char)136: case (char)139: case (char)145: case (char)146:
                case (char)152: case (char)155: case (char)168: case (char)171: case (char)173: case (char)175: case (char)180: case (char)184:
                case (char)187: case (char)710: case (char)732: case (char)8216: case (char)8217: case (char)8218: case (char)8249: case (char)8250: return 333;
                case '{': case '}': return 348;
                case (char)149: case (char)8226: return 350;
                case '!': case 'I': case 'r': case 's': case 'z': case (char)154: case (char)158: case (char)161:
                case (char)204: case (char)205: case (char)206: case (char)207: case (char)353: case (char)382: return 389;
                case (char)176: return 400;
                case 'c': case 'e': case 'v': case 'y': case (char)231: case (char)232: case (char)233: case (char)234:
                case (char)235: case (char)253: case (char)255: return 444;
                case '#': case '$': case '*': case '0': case '1': case '2': case '3': case '4':
                case '5': case '6': case '7': case '8': case '9': case '?': case 'J': case '_':
                case 'a': case 'b': case 'd': case 'g': case 'k': case 'o': case 'p': case 'q':
                case 'x': case (char)128: case (char)131: case (char)132: case (char)134: case (char)135: case (char)147: case (char)148:
                case (char)150: case (char)162: case (char)163: case (char)164: case (char)165: case (char)167: case (char)182: case (char)191:
                case (char)223: case (char)224: case (char)225: case (char)226: case (char)227: case (char)228: case (char)229: case (char)240:
                case (char)242: case (char)243: case (char)244: case (char)245: case (char)246: case (char)248: case (char)254: case (char)402:
                case (char)8211: case (char)8220: case (char)8221: case (char)8222: case (char)8224: case (char)8225: case (char)8364: return 500;
                case (char)181: return 532;
                case '"': return 555;
                case 'S': case 'h': case 'n': case 'u': case (char)138: case (char)241: case (char)249: case (char)250:
                case (char)251: case (char)252: case (char)352: return 556;
                case '+': case '<': case '=': case '>': case (char)177: case (char)215: case (char)247: return 570;
                case (char)172: return 606;
                case 'L': case 'P': case 'T': case 'Y': case 'Z': case (char)142: case (char)159: case (char)221:
                case (char)222: case (char)376: case (char)381: return 611;
                case 'A': case 'B': case 'C': case 'E': case 'F': case 'K': case 'R': case 'V':
                case 'X': case 'w': case (char)192: case (char)193: case (char)194: case (char)195: case (char)196: case (char)197:
                case (char)199: case (char)200: case (char)201: case (char)202: case (char)203: return 667;
                case 'D': case 'G': case 'N': case 'O': case 'Q': case 'U': case (char)156: case (char)208:
                case (char)209: case (char)210: case (char)211: case (char)212: case (char)213: case (char)214: case (char)216: case (char)217:
                case (char)218: case (char)219: case (char)220: case (char)230: case (char)339: return 722;
                case (char)169: case (char)174: return 747;
                case (char)188: case (char)189: case (char)190: return 750;
                case '&': case 'H': case 'm': return 778;
                // '@' (832) and '%' (833) differ by one unit here, so they sit in separate groups.
                case '@': return 832;
                case '%': return 833;
                case 'M': case 'W': return 889;
                case (char)140: case (char)198: case (char)338: return 944;
                case (char)133: case (char)137: case (char)151: case (char)153: case (char)8212: case (char)8230: case (char)8240: case (char)8482: return 1000;
            }
            // Anything not labelled above returns 500.
            return 500;
        }

        /// <summary>
        /// Helvetica widths (Adobe core-font metrics), by character; WinAnsi bytes 128-159 and their Unicode characters both map.
        /// </summary>
        public int helveticaWidthsTab(char byteSimvol)
        {
            // The Helvetica groups ascend from 191 (apostrophe) to 1015 ('@'). Example: "Hello" is
            // 'H' 722 + 'e' 556 + 'l' 222 + 'l' 222 + 'o' 556 = 2278 units. That equals the
            // Times-BoldItalic total only by coincidence, since every letter but 'H' differs.
            switch (byteSimvol)
            {
                case '\'': return 191;
                case 'i': case 'j': case 'l': case (char)130: case (char)145: case (char)146: case (char)8216: case (char)8217:
                case (char)8218: return 222;
                case '|': case (char)166: return 260;
                // The space is 278 here against 250 in the Times tables. Five spaces at 12 pt
                // therefore take 5 * 278 * 12 / 1000 = 16.68 points in Helvetica and 15 points in
                // Times-Roman.
                case ' ': case '!': case ',': case '.': case '/': case ':': case ';': case 'I':
                case '[': case '\\': case ']': case 'f': case 't': case (char)160: case (char)183: case (char)204:
                case (char)205: case (char)206: case (char)207: case (char)236: case (char)237: case (char)238: case (char)239: return 278;
                case '(': case ')': case '-': case '^': case '`': case 'r': case '~': case (char)132:
                case (char)136: case (char)139: case (char)147: case (char)148: case (char)152: case (char)155: case (char)161: case (char)168:
                case (char)171: case (char)173: case (char)175: case (char)178: case (char)179: case (char)180: case (char)184: case (char)185:
                case (char)187: case (char)710: case (char)732: case (char)8220: case (char)8221: case (char)8222: case (char)8249: case (char)8250: return 333;
                case '{': case '}': return 334;
                case (char)149: case (char)8226: return 350;
                case '"': return 355;
                case (char)186: return 365;
                case (char)170: return 370;
                case '*': return 389;
                case (char)176: return 400;
                case 'J': case 'c': case 'k': case 's': case 'v': case 'x': case 'y': case 'z':
                case (char)154: case (char)158: case (char)231: case (char)253: case (char)255: case (char)353: case (char)382: return 500;
                case (char)182: return 537;
                case '#': case '$': case '0': case '1': case '2': case '3': case '4': case '5':
                case '6': case '7': case '8': case '9': case '?': case 'L': case '_': case 'a':
                case 'b': case 'd': case 'e': case 'g': case 'h': case 'n': case 'o': case 'p':
                case 'q': case 'u': case (char)128: case (char)131: case (char)134: case (char)135: case (char)150: case (char)162:
                case (char)163: case (char)164: case (char)165: case (char)167: case (char)224: case (char)225: case (char)226: case (char)227:
                case (char)228: case (char)229: case (char)232: case (char)233: case (char)234: case (char)235: case (char)240: case (char)241:
                case (char)242: case (char)243: case (char)244: case (char)245: case (char)246: case (char)249: case (char)250: case (char)251:
                case (char)252: case (char)254: case (char)402: case (char)8211: case (char)8224: case (char)8225: case (char)8364: return 556;
                case (char)181: return 578;
                case '+': case '<': case '=': case '>': case (char)172: case (char)177: case (char)215: case (char)247: return 584;
                case 'F': case 'T': case 'Z': case (char)142: case (char)191: case (char)223: case (char)248: case (char)381: return 611;
                case '&': case 'A': case 'B': case 'E': case 'K': case 'P': case 'S': case 'V':
                case 'X': case 'Y': case (char)138: case (char)159: case (char)192: case (char)193: case (char)194: case (char)195:
                case (char)196: case (char)197: case (char)200: case (char)201: case (char)202: case (char)203: case (char)221: case (char)222:
                case (char)352: case (char)376: return 667;
                case 'C': case 'D': case 'H': case 'N': case 'R': case 'U': case 'w': case (char)199:
                case (char)208: case (char)209: case (char)217: case (char)218: case (char)219: case (char)220: return 722;
                case (char)169: case (char)174: return 737;
                case 'G': case 'O': case 'Q': case (char)210: case (char)211: case (char)212: case (char)213: case (char)214:
                case (char)216: return 778;
                case 'M': case 'm': return 833;
                case (char)188: case (char)189: case (char)190: return 834;
                case '%': case (char)230: return 889;
                case 'W': case (char)156: case (char)339: return 944;
                case (char)133: case (char)137: case (char)140: case (char)151: case (char)153: case (char)198: case (char)338: case (char)8212:
                case (char)8230: case (char)8240: case (char)8482: return 1000;
                // '@' is 1015, so it advances more than the font size: at 10 pt, '@' takes 10.15
                // points.
                case '@': return 1015;
            }
            // Unlisted chars, control characters among them, return 500.
            return 500;
        }

        /// <summary>
        /// Helvetica-Bold widths (Adobe core-font metrics), by character; WinAnsi bytes 128-159 and their Unicode characters both map.
        /// </summary>
        public int helveticaBoldWidthsTab(char byteSimvol)
        {
            // Helvetica-Bold changes many widths from Helvetica, not just some. For example,
            // "Hello" is 'H' 722 + 'e' 556 + 'l' 278 + 'l' 278 + 'o' 611 = 2445 units, against
            // 2278 in the regular table.
            switch (byteSimvol)
            {
                case '\'': return 238;
                case ' ': case ',': case '.': case '/': case 'I': case '\\': case 'i': case 'j':
                case 'l': case (char)130: case (char)145: case (char)146: case (char)160: case (char)183: case (char)204: case (char)205:
                case (char)206: case (char)207: case (char)236: case (char)237: case (char)238: case (char)239: case (char)8216: case (char)8217:
                case (char)8218: return 278;
                case '|': case (char)166: return 280;
                case '!': case '(': case ')': case '-': case ':': case ';': case '[': case ']':
                case '^': case '`': case 'f': case 't': case '~': case (char)136: case (char)139: case (char)152:
                case (char)155: case (char)161: case (char)168: case (char)171: case (char)173: case (char)175: case (char)178: case (char)179:
                case (char)180: case (char)184: case (char)185: case (char)187: case (char)710: case (char)732: case (char)8249: case (char)8250: return 333;
                case (char)149: case (char)8226: return 350;
                case (char)186: return 365;
                case (char)170: return 370;
                case '*': case 'r': case '{': case '}': return 389;
                case (char)176: return 400;
                case '"': return 474;
                case 'z': case (char)132: case (char)147: case (char)148: case (char)158: case (char)382: case (char)8220: case (char)8221:
                case (char)8222: return 500;
                case '#': case '$': case '0': case '1': case '2': case '3': case '4': case '5':
                case '6': case '7': case '8': case '9': case 'J': case '_': case 'a': case 'c':
                case 'e': case 'k': case 's': case 'v': case 'x': case 'y': case (char)128: case (char)131:
                case (char)134: case (char)135: case (char)150: case (char)154: case (char)162: case (char)163: case (char)164: case (char)165:
                case (char)167: case (char)182: case (char)224: case (char)225: case (char)226: case (char)227: case (char)228: case (char)229:
                case (char)231: case (char)232: case (char)233: case (char)234: case (char)235: case (char)253: case (char)255: case (char)353:
                case (char)402: case (char)8211: case (char)8224: case (char)8225: case (char)8364: return 556;
                case '+': case '<': case '=': case '>': case (char)172: case (char)177: case (char)215: case (char)247: return 584;
                case '?': case 'F': case 'L': case 'T': case 'Z': case 'b': case 'd': case 'g':
                case 'h': case 'n': case 'o': case 'p': case 'q': case 'u': case (char)142: case (char)181:
                case (char)191: case (char)223: case (char)240: case (char)241: case (char)242: case (char)243: case (char)244: case (char)245:
                case (char)246: case (char)248: case (char)249: case (char)250: case (char)251: case (char)252: case (char)254: case (char)381: return 611;
                case 'E': case 'P': case 'S': case 'V': case 'X': case 'Y': case (char)138: case (char)159:
                case (char)200: case (char)201: case (char)202: case (char)203: case (char)221: case (char)222: case (char)352: case (char)376: return 667;
                case '&': case 'A': case 'B': case 'C': case 'D': case 'H': case 'K': case 'N':
                case 'R': case 'U': case (char)192: case (char)193: case (char)194: case (char)195: case (char)196: case (char)197:
                case (char)199: case (char)208: case (char)209: case (char)217: case (char)218: case (char)219: case (char)220: return 722;
                case (char)169: case (char)174: return 737;
                // 'w' is 778 here but 722 in Helvetica. Because each char has one label, moving a
                // letter between tables never affects the other font.
                case 'G': case 'O': case 'Q': case 'w': case (char)210: case (char)211: case (char)212: case (char)213:
                case (char)214: case (char)216: return 778;
                case 'M': return 833;
                case (char)188: case (char)189: case (char)190: return 834;
                case '%': case 'm': case (char)230: return 889;
                case 'W': case (char)156: case (char)339: return 944;
                case '@': return 975;
                case (char)133: case (char)137: case (char)140: case (char)151: case (char)153: case (char)198: case (char)338: case (char)8212:
                case (char)8230: case (char)8240: case (char)8482: return 1000;
            }
            // Anything not labelled above returns 500.
            return 500;
        }

        /// <summary>
        /// Helvetica-Oblique has the widths of Helvetica.
        /// </summary>
        public int helveticaObliqueWidthsTab(char byteSimvol)
        {
            // No separate table exists for Helvetica-Oblique, so any edit to helveticaWidthsTab
            // changes every Helvetica-Oblique width as well.
            return helveticaWidthsTab(byteSimvol);
        }

        /// <summary>
        /// Helvetica-BoldOblique has the widths of Helvetica-Bold.
        /// </summary>
        public int helveticaBoldObliqueWidthsTab(char byteSimvol)
        {
            // Any edit to helveticaBoldWidthsTab also changes Helvetica-BoldOblique, because this
            // method only forwards to it.
            return helveticaBoldWidthsTab(byteSimvol);
        }

        /// <summary>
        /// Symbol widths (Adobe core-font metrics), by the font's own character code.
        /// </summary>
        public int symbolWidthsTab(char byteSimvol)
        {
            // Labels are taken as codes in the Symbol font's own encoding, so the same char gives
            // a different width here than in the text fonts. For example, 'a' returns 631 here and
            // 556 from helveticaWidthsTab. The caller must choose the method by font, not by the
            // text.
            switch (byteSimvol)
            {
                case (char)164: return 167;
                case '|': return 200;
                case (char)162: return 247;
                case ' ': case ',': case '.': case (char)215: return 250;
                case (char)242: return 274;
                case '/': case ':': case ';': return 278;
                case 'i': case (char)225: case (char)241: return 329;
                case '!': case '(': case ')': case 'I': case '[': case ']': return 333;
                case (char)230: case (char)231: case (char)232: case (char)233: case (char)234: case (char)235: case (char)246: case (char)247:
                case (char)248: case (char)249: case (char)250: case (char)251: return 384;
                case (char)176: return 400;
                case 'g': case (char)178: return 411;
                case '\'': case 'V': case 'e': case 't': return 439;
                case '?': return 444;
                case (char)183: return 460;
                case '{': case '}': return 480;
                case 'x': return 493;
                case 'd': case 'z': case (char)182: case (char)224: case (char)236: case (char)237: case (char)238: case (char)239:
                case (char)252: case (char)253: case (char)254: return 494;
                case '#': case '*': case '0': case '1': case '2': case '3': case '4': case '5':
                case '6': case '7': case '8': case '9': case '_': case '`': case (char)166: return 500;
                case 'f': case 'n': case 'q': return 521;
                case '$': case '+': case '-': case '<': case '=': case '>': case '@': case 'b':
                case 'c': case 'k': case 'l': case 'o': case 'p': case 'r': case '~': case (char)163:
                case (char)177: case (char)179: case (char)180: case (char)184: case (char)185: case (char)186: case (char)187: case (char)214: return 549;
                case 'R': return 556;
                case 'm': case 'u': return 576;
                case 'S': return 592;
                case 'G': case 'h': case 'j': case 's': case (char)173: case (char)175: case (char)189: case (char)217:
                case (char)218: case (char)221: case (char)223: return 603;
                case 'E': case 'T': case 'Z': return 611;
                case 'D': return 612;
                case (char)161: return 620;
                case 'J': case 'a': return 631;
                case 'X': return 645;
                case '^': case (char)191: return 658;
                case 'B': return 667;
                case 'L': case 'w': case 'y': case (char)193: case (char)243: case (char)244: case (char)245: return 686;
                case 'U': return 690;
                case '"': case 'v': case (char)165: case (char)181: case (char)201: case (char)202: case (char)203: case (char)204:
                case (char)205: case (char)206: case (char)207: case (char)209: case (char)216: case (char)229: return 713;
                case 'A': case 'C': case 'H': case 'K': case 'N': case 'O': return 722;
                case 'Q': return 741;
                case (char)160: return 750;
                case (char)167: case (char)168: case (char)169: case (char)170: return 753;
                case 'F': return 763;
                case 'P': case 'W': case (char)196: case (char)197: case (char)199: case (char)200: case (char)208: return 768;
                case '&': return 778;
                case (char)228: return 786;
                case (char)210: case (char)211: case (char)226: case (char)227: return 790;
                case 'Y': case (char)194: return 795;
                case (char)192: case (char)198: case (char)213: return 823;
                case '%': return 833;
                case '\\': return 863;
                case 'M': return 889;
                case (char)212: return 890;
                case (char)172: case (char)174: case (char)195: case (char)220: case (char)222: return 987;
                // Codes 188 and 190 are a full 1000. The widest group, 1042 at codes 171 and 219,
                // exceeds the font size.
                case (char)188: case (char)190: return 1000;
                case (char)171: case (char)219: return 1042;
            }
            // Every code point above 255 falls here, as does any unlisted code, and returns 500.
            return 500;
        }

        /// <summary>
        /// Courier is fixed pitch: every character measures 600.
        /// </summary>
        public int courierWidthsTab(char byteSimvol)
        {
            // The argument is never read. A run of n characters at size s is n * 600 * s / 1000
            // points, so 10 characters at 10 pt take 60 points.
            return 600;
        }

        /// <summary>
        /// Courier-Bold is fixed pitch: every character measures 600.
        /// </summary>
        public int courierBoldWidthsTab(char byteSimvol)
        {
            // Same fixed 600 as courierWidthsTab, whatever char is passed.
            return 600;
        }

        /// <summary>
        /// Courier-Oblique is fixed pitch: every character measures 600.
        /// </summary>
        public int courierObliqueWidthsTab(char byteSimvol)
        {
            // Same fixed 600 as the other Courier methods, whatever char is passed.
            return 600;
        }

        /// <summary>
        /// Courier-BoldOblique is fixed pitch: every character measures 600.
        /// </summary>
        public int courierBoldObliqueWidthsTab(char byteSimvol)
        {
            // Same fixed 600 as the other Courier methods, whatever char is passed.
            return 600;
        }

        /// <summary>
        /// ZapfDingbats widths: only the space gets its own value (278), and every other char,
        /// control codes included, takes the 700 default.
        /// </summary>
        public int zapfDingbatsWidthsTab(char byteSimvol)
        {
			
			char ch=byteSimvol;
			switch (ch)
				
			{
				
				case ' ' : return 278;
				
				// Because the default branch sits inside the switch, every path returns from the
				// switch itself and no return statement follows it.
				default : return 700;				
			}
        }
    }

	/// <summary>
	/// Footnote state: a vertical shift, a list of insert positions and a ByteClass stream. Each of
	/// the three constructors gives the object its own ArrayList and ByteClass, never the instances
	/// the caller passed in.
	/// </summary>
	public class FootNote
	{
		public float addUpY;    // change position for footnote 
		public ArrayList arPos;    // Keeps positions for insert footnote text
		/// <summary>
		/// Every constructor assigns Stream, so it is not null right after construction.
		/// </summary>
		public ByteClass Stream;

		/// <summary>
		/// Starts with no shift, an empty position list and a new ByteClass.
		/// </summary>
		public FootNote()
		{
			addUpY = 0;
			arPos = new ArrayList();
			Stream = new ByteClass();
		}
		/// <summary>
		/// Pos must not be null, because Pos.Count throws a NullReferenceException on null.
		/// </summary>
		public FootNote(float Y, ArrayList Pos, ByteClass str)
		{
			addUpY = (float)Y;
			arPos = new ArrayList();
		
			// Copies entry by entry into a new ArrayList, so a later Add or Remove on Pos leaves
			// arPos unchanged. The entries themselves are the same object references and are not
			// cloned.
			for(int var = 0; var < Pos.Count; var++)
			{
				arPos.Add(Pos[var]);
				
			}
			
			// Stream is a new ByteClass that receives str through Add, so this footnote never
			// holds the caller's ByteClass object itself.
			Stream = new ByteClass();
			Stream.Add(str);
		}
		/// <summary>
		/// Copy constructor: fn and fn.arPos must not be null, since both are dereferenced.
		/// </summary>
		public FootNote(FootNote fn)
		{
			addUpY = fn.addUpY;
			arPos = new ArrayList();
			
			// This is a shallow copy: the list is new, but each entry refers to the same object as
			// in fn.arPos.
			for(int var = 0; var < fn.arPos.Count; var++)
			{
				arPos.Add(fn.arPos[var]);
			}
			
			// A new ByteClass filled from fn.Stream through Add, so reassigning Stream on either
			// object leaves the other's field alone.
			Stream = new ByteClass();
			Stream.Add(fn.Stream);
		}
	}

	/// <summary>
	/// Holds a section's header and footer streams, their vertical positions and margin
	/// adjustments, the page-number label's position and size, and the section number. The eight
	/// streams form header/footer pairs under the plain names and the f, r and l suffixes, and each
	/// has a matching add...Margin float.
	/// </summary>
	public class HeaderFooterStruct
	{
		public ByteClass streamHeader;
		public ByteClass streamFooter;
		public ByteClass streamHeaderf;
		public ByteClass streamFooterf;
		public ByteClass streamHeaderr;
		public ByteClass streamFooterr;
		public ByteClass streamHeaderl;
		public ByteClass streamFooterl;

		/// <summary>
		/// Both positions start at 26 in the default constructor, and the copy constructor copies
		/// them from its source.
		/// </summary>
		public float posHeaderY;
		public float posFooterY;
		public float addHeaderMargin;
		public float addFooterMargin;
		public float addHeaderfMargin;
		public float addFooterfMargin;
		public float addHeaderrMargin;
		public float addFooterrMargin;
		public float addHeaderlMargin;
		public float addFooterlMargin;
		public float pgnCyrX, pgnCyrY;      // arabic label coordinates
		public int pgnSize;                 // arabic label size (numbers)

		public int sect;                   // sect number

		/// <summary>
		/// Assigns every stream and margin field. pgnCyrX, pgnCyrY and pgnSize are not assigned
		/// here and keep the C# field default of 0.
		/// </summary>
		public HeaderFooterStruct()
		{
			streamHeader = new ByteClass(8);
			streamFooter = new ByteClass(8);
			streamHeaderf = new ByteClass(8);
			streamFooterf = new ByteClass(8);
			streamHeaderr = new ByteClass(8);
			streamFooterr = new ByteClass(8);
			streamHeaderl = new ByteClass(8);
			streamFooterl = new ByteClass(8);
			// Header and footer get the same starting vertical position, 26, and all margin
			// adjustments start at 0.
			posHeaderY = 26;
			posFooterY = 26;

			addHeaderMargin = 0;
			addFooterMargin = 0;
			addHeaderfMargin = 0;
			addFooterfMargin = 0;
			addHeaderrMargin = 0;
			addFooterrMargin = 0;
			addHeaderlMargin = 0;
			addFooterlMargin = 0;
			sect = 0;
		}
						//copy constructor
		public HeaderFooterStruct(HeaderFooterStruct hf)
		{
			// Each stream is a new ByteClass(8) filled from hf through Add, so replacing a stream
			// field in the copy never replaces the one in hf. The float and int fields below are
			// plain value copies.
			streamHeader = new ByteClass(8); streamHeader.Add(hf.streamHeader);
			streamFooter = new ByteClass(8); streamFooter.Add(hf.streamFooter);
			streamHeaderf = new ByteClass(8); streamHeaderf.Add(hf.streamHeaderf);
			streamFooterf = new ByteClass(8); streamFooterf.Add(hf.streamFooterf);
			streamHeaderr = new ByteClass(8); streamHeaderr.Add(hf.streamHeaderr);
			streamFooterr = new ByteClass(8); streamFooterr.Add(hf.streamFooterr);
			streamHeaderl = new ByteClass(8); streamHeaderl.Add(hf.streamHeaderl);
			streamFooterl = new ByteClass(8); streamFooterl.Add(hf.streamFooterl);

			posHeaderY = hf.posHeaderY;
			posFooterY = hf.posFooterY;

			addHeaderMargin = hf.addHeaderMargin;
			addFooterMargin = hf.addFooterMargin;
			addHeaderfMargin = hf.addHeaderfMargin;
			addFooterfMargin = hf.addFooterfMargin;
			addHeaderrMargin = hf.addHeaderrMargin;
			addFooterrMargin = hf.addFooterrMargin;
			addHeaderlMargin = hf.addHeaderlMargin;
			addFooterlMargin = hf.addFooterlMargin;

			// Unlike the default constructor, the copy takes pgnCyrX, pgnCyrY and pgnSize from hf,
			// so a copied struct can carry nonzero label values.
			pgnCyrX = hf.pgnCyrX; pgnCyrY = hf.pgnCyrY;
			pgnSize = hf.pgnSize;

			sect = hf.sect;
		}
	}
}
