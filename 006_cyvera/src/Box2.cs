/*
 * Models a box read from a byte payload. The base class holds a type given by the caller, a code
 * read from the payload at the box's start, and the payload with its start and length. The static
 * constructor turns resource strings into four-character constants, and every type and code is
 * compared against them, so each of those strings needs at least four characters or type
 * initialization fails. Create reads the code and picks one of ten subclasses, throwing for
 * anything else. GetShortName, GetLongName and ToString turn stored values back into display text.
 */
using System;
using System.Runtime;
using System.Data;
using System.Linq;
using System.Text;

internal abstract class Box2 {
        /// <summary>
        /// Fourteen type constants and ten code constants, all set once in the static constructor.
        /// They are compared with == against raw int values, so only their numeric form matters.
        /// </summary>
        private static readonly    int Type01;
        private static readonly    int Type02;
        private static readonly    int Type03;
        private static readonly    int Type04;
        private static readonly    int Type05;
        private static readonly    int Type06;
        private static readonly    int Type07;
        private static readonly    int Type08;
        private static readonly    int Type09;
        private static readonly    int Type10;
        private static readonly    int Type11;
        private static readonly    int Type12;
        private static readonly    int Type13;
        private static readonly    int Type14;
        private static readonly    int Code01;
        private static readonly    int Code02;
        private static readonly    int Code03;
        private static readonly    int Code04;
        private static readonly    int Code05;
        private static readonly    int Code06;
        private static readonly    int Code07;
        private static readonly    int Code08;
        private static readonly    int Code09;
        private static readonly    int Code10;
        /// <summary>
        /// Type is stored as the caller passed it, while Code is computed in the constructor.
        /// Payload is kept by reference, not copied, and Start and Length are stored without range
        /// checks.
        /// </summary>
        public          int Type;
        public          int Code;
        public          byte[] Payload;
        public          int Start;
        public          int Length;

        /// <summary>
        /// Code is gv.jvj(payload, start), the same call Create makes before it picks the subclass
        /// to construct.
        /// </summary>
        protected internal Box2(int type, byte[] payload, int start, int length)
        {
            this.Type = type;
            this.Payload = payload;
            this.Start = start;
            this.Length = length;
            this.Code = gv.jvj(payload, start);
            return;
        }

        /// <summary>
        /// Each constant is ToFourCharCode of a resource string, and Type02 and Code01 use the same
        /// resource id, so they hold the same value. Most branches of GetShortName and GetLongName
        /// return the resource id their matched constant was built from, so a name reads back as
        /// that constant's source text.
        /// </summary>
        static Box2()
        {
            Type01 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292620));
            Type02 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508178687));
            Type03 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292631));
            Type04 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270120));
            Type05 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292682));
            Type06 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292693));
            Type07 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292640));
            Type08 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270131));
            Type09 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292651));
            Type10 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292662));
            Type11 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292609));
            Type12 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292735));
            Type13 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270142));
            Type14 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270089));
            Code01 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508178687));
            Code02 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508182959));
            Code03 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270100));
            Code04 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270111));
            Code05 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508292724));
            Code06 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270314));
            Code07 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270325));
            Code08 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270272));
            Code09 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508270283));
            Code10 = Box2.ToFourCharCode(ResourceStringDecoder.GetString(508172975));
            return;
        }

        /// <summary>
        /// Tests the code against each Code constant in order and returns the resource string of
        /// the first match. An unmatched value falls through to a fallback string instead of
        /// throwing.
        /// </summary>
        public static string GetShortName(int code)
        {
            if (code == Box2.Code01)
            {
                return ResourceStringDecoder.GetString(508178687);
            }
            if (code == Box2.Code02)
            {
                return ResourceStringDecoder.GetString(508178687);
            }
            if (code == Box2.Code03)
            {
                return ResourceStringDecoder.GetString(508270100);
            }
            if (code == Box2.Code04)
            {
                return ResourceStringDecoder.GetString(508270111);
            }
            if (code == Box2.Code05)
            {
                return ResourceStringDecoder.GetString(508292724);
            }
            if (code == Box2.Code06)
            {
                return ResourceStringDecoder.GetString(508270314);
            }
            if (code == Box2.Code07)
            {
                return ResourceStringDecoder.GetString(508270325);
            }
            if (code == Box2.Code08)
            {
                return ResourceStringDecoder.GetString(508270272);
            }
            if (code == Box2.Code09)
            {
                return ResourceStringDecoder.GetString(508270283);
            }
            if (code == Box2.Code10)
            {
                return ResourceStringDecoder.GetString(508172975);
            }
            return ResourceStringDecoder.GetString(508270294);
        }

        /// <summary>
        /// Same pattern for the Type constants, with its own fallback string for anything
        /// unmatched.
        /// </summary>
        public static string GetLongName(int type)
        {
            if (type == Box2.Type01)
            {
                return ResourceStringDecoder.GetString(508292620);
            }
            if (type == Box2.Type02)
            {
                return ResourceStringDecoder.GetString(508178687);
            }
            if (type == Box2.Type03)
            {
                return ResourceStringDecoder.GetString(508292631);
            }
            if (type == Box2.Type04)
            {
                return ResourceStringDecoder.GetString(508270120);
            }
            if (type == Box2.Type05)
            {
                return ResourceStringDecoder.GetString(508292682);
            }
            if (type == Box2.Type06)
            {
                return ResourceStringDecoder.GetString(508292693);
            }
            if (type == Box2.Type07)
            {
                return ResourceStringDecoder.GetString(508292640);
            }
            if (type == Box2.Type09)
            {
                return ResourceStringDecoder.GetString(508292651);
            }
            if (type == Box2.Type10)
            {
                return ResourceStringDecoder.GetString(508292662);
            }
            if (type == Box2.Type11)
            {
                return ResourceStringDecoder.GetString(508292609);
            }
            if (type == Box2.Type12)
            {
                return ResourceStringDecoder.GetString(508292735);
            }
            if (type == Box2.Type13)
            {
                return ResourceStringDecoder.GetString(508270142);
            }
            if (type == Box2.Type14)
            {
                return ResourceStringDecoder.GetString(508270089);
            }
            return ResourceStringDecoder.GetString(508270249);
        }

        /// <summary>
        /// Dispatches on the payload's code, not on type, which is only passed through to the
        /// subclass. The tests run in the order 01, 02, 05, 06, 03, 04, 07, 08, 09, 10, and the
        /// first equal constant decides. An unknown code throws ArgumentException rather than
        /// returning null.
        /// </summary>
        public static Box2 Create(int type, byte[] payload, int start, int length)
        {
            int code = gv.jvj(payload, start);
            if (code == Box2.Code01)
            {
                return new PayloadBlock(type, payload, start, length);
            }
            if (code == Box2.Code02)
            {
                return new @do(type, payload, start, length);
            }
            if (code == Box2.Code05)
            {
                return new Eo(type, payload, start, length);
            }
            if (code == Box2.Code06)
            {
                return new vo(type, payload, start, length);
            }
            if (code == Box2.Code03)
            {
                return new StreamInfo(type, payload, start, length);
            }
            if (code == Box2.Code04)
            {
                return new eo(type, payload, start, length);
            }
            if (code == Box2.Code07)
            {
                return new ko(type, payload, start, length);
            }
            if (code == Box2.Code08)
            {
                return new po(type, payload, start, length);
            }
            if (code == Box2.Code09)
            {
                return new xo(type, payload, start, length);
            }
            if (code == Box2.Code10)
            {
                return new mo(type, payload, start, length);
            }
            // The message shows the code twice. First as the ASCII text of
            // BitConverter.GetBytes(code), which on a little-endian machine is the reverse of the
            // text ToFourCharCode read, so a code made from "abcd" shows as "dcba". Then as its
            // decimal value.
            throw new ArgumentException(ResourceStringDecoder.GetString(508270209) + Encoding.ASCII.GetString(BitConverter.GetBytes(code)) + ResourceStringDecoder.GetString(508184773) + code.ToString() + ResourceStringDecoder.GetString(508184781));
        }

        /// <summary>
        /// Puts the long name of Type and the short name of Code around a resource separator. Both
        /// lookups fall back rather than throw, so unknown values still produce text.
        /// </summary>
        public override string ToString()
        {
            return Box2.GetLongName(this.Type) + ResourceStringDecoder.GetString(508184633) + Box2.GetShortName(this.Code);
        }

        /// <summary>
        /// Reverses the ASCII bytes and reads the first four as an Int32 in machine byte order. On
        /// a little-endian machine "abcd" (61 62 63 64) becomes 0x61626364, so the first character
        /// is the high byte. Fewer than four characters makes BitConverter throw ArgumentException,
        /// and longer text keeps only its last four, so "abcde" gives the value of "bcde".
        /// </summary>
        private static int ToFourCharCode(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            Array.Reverse(bytes);
            return BitConverter.ToInt32(bytes, 0);
        }
}
