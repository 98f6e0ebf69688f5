/*
 * Turns a flat token list into path geometry. BuildPath scans this.tokens from the start and
 * compares each token's Value with decoded keyword strings. It reads the integer operands that
 * follow with ReadArguments and feeds the resulting Point2D values to the open PathData segment.
 * Across tokens it carries the current point, the open segment, and a per-figure start value with
 * two flags that ApplyFlagsFrom consumes at every boundary keyword and once after the last token.
 * Absolute operands are shifted by this.origin's Z() and u() values, while relative operands are
 * added to the current point.
 */
using PrivovanSoft.Document;
using System;

internal sealed partial class DocumentReader2 : IStreamReader
{
    private sealed partial class PathBuilder
    {
        /// <summary>
        /// Reads tokens, origin and builder without reassigning them, so they must be set up before
        /// the call; on a normal return position is at or past tokens.Count.
        /// </summary>
        public void BuildPath()
        {
            // segment is the figure piece currently receiving points; null means none is open, and
            // most drawing keywords then open one at (0, 0) rather than dropping their operands.
            PathData segment = null;
            // current is the pen position after the last processed operand; relative keywords add
            // their offsets to it, and the curve branches use it as the start of the next piece.
            Point2D current = new Point2D(0, 0);
            // figureStart holds the value returned by builder.jqe() at the last boundary keyword
            // (0 before the first one) and is handed to ApplyFlagsFrom together with the two
            // flags.
            int figureStart = 0;
            // Both flags are set to true only by their own keywords and reset to false after each
            // boundary, so they affect only the figure in which they appear.
            bool firstFlag = false;
            bool secondFlag = false;
            // Rewinding position lets BuildPath be called again on the same token list and start
            // again from the first token.
            this.position = 0;

            while (this.position < this.tokens.Count)
            {
                // Tokens are compared with the decoded strings by ordinal string equality; a token
                // that matches no branch falls through and is skipped by the increment at the end
                // of the loop.
                string value = this.tokens[this.position].Value;
                if (value == ResourceStringDecoder.GetString(508097793))
                {
                    int[] args = this.ReadArguments();
                    // Exactly two operands are required; any other count is ignored and leaves
                    // both current and segment unchanged. For example, operands 100 and 200 with
                    // origin.Z() = 10 and origin.u() = 20 give current (90, 180).
                    if (args.Length == 2)
                    {
                        current = new Point2D(args[0] - this.origin.Z(), args[1] - this.origin.u());
                        // Every accepted token of this kind opens a new segment at the shifted
                        // point; the previously open segment is replaced without any call being
                        // made on it.
                        segment = this.CreateSegment(current);
                    }
                }
                else
                {
                    if (value == ResourceStringDecoder.GetString(508091546))
                    {
                        int[] args = this.ReadArguments();
                        // Operands are consumed as pairs; an empty or odd-length list is ignored
                        // entirely, including any complete pairs it starts with.
                        if (args.Length != 0 && args.Length % 2 == 0)
                        {
                            if (segment == null)
                            {
                                // With no open segment, the pen is reset to (0, 0) and a segment
                                // is opened there, so the first pair continues from that point.
                                current = new Point2D(0, 0);
                                segment = this.CreateSegment(current);
                            }
                            for (int i = 0; i < args.Length; i += 2)
                            {
                                current = new Point2D(args[i] - this.origin.Z(), args[i + 1] - this.origin.u());
                                // Each pair becomes an absolute, origin-shifted point that is
                                // passed to segment.u and becomes the new current point; with a
                                // zero origin, pairs (10,10),(20,10) pass (10,10) and then
                                // (20,10).
                                segment.u(current);
                            }
                        }
                    }
                    else if (value == ResourceStringDecoder.GetString(508280085))
                    {
                        int[] args = this.ReadArguments();
                        // Operands come in groups of six, all absolute and origin-shifted; a list
                        // whose length is not a positive multiple of six is ignored.
                        if (args.Length != 0 && args.Length % 6 == 0)
                        {
                            if (segment == null)
                            {
                                current = new Point2D(0, 0);
                                segment = this.CreateSegment(current);
                            }
                            for (int i = 0; i < args.Length; i += 6)
                            {
                                current = new Point2D(args[i + 4] - this.origin.Z(), args[i + 5] - this.origin.u());
                                // Only the last pair of each group becomes current; the first two
                                // pairs are passed to segment.Z ahead of it, in the order they
                                // appear.
                                segment.Z(new Point2D(args[i] - this.origin.Z(), args[i + 1] - this.origin.u()), new Point2D(args[i + 2] - this.origin.Z(), args[i + 3] - this.origin.u()), current);
                            }
                        }
                    }
                    else if (value == ResourceStringDecoder.GetString(508256986))
                    {
                        // segment.u() without arguments is called on the open segment if there is
                        // one, and the reference is then dropped, so the next drawing keyword
                        // starts a new segment.
                        if (segment != null)
                        {
                            segment.u();
                        }
                        segment = null;
                    }
                    else if (value == ResourceStringDecoder.GetString(508097801))
                    {
                        // The flags gathered since the previous boundary are applied using the
                        // previous figureStart before a new start value is read from
                        // builder.jqe(); swapping these two steps would pass the new start
                        // instead.
                        this.ApplyFlagsFrom(figureStart, firstFlag, secondFlag);
                        figureStart = this.builder.jqe();
                        // current is not reset at a boundary, so a relative keyword that opens its
                        // own segment without resetting the pen still offsets from the last point.
                        segment = null;
                        firstFlag = false;
                        secondFlag = false;
                    }
                    else
                    {
                        if (value == ResourceStringDecoder.GetString(508277652))
                        {
                            int[] args = this.ReadArguments();
                            // Pairs are relative offsets that accumulate without origin shifting,
                            // and only the final sum opens a new segment. From current (5,5),
                            // pairs (1,1),(2,3) give (6,6) and then (8,9), and the segment opens
                            // at (8,9).
                            if (args.Length != 0 && args.Length % 2 == 0)
                            {
                                for (int i = 0; i < args.Length; i += 2)
                                {
                                    current = new Point2D(args[i] + current.Z(), args[i + 1] + current.u());
                                }
                                segment = this.CreateSegment(current);
                            }
                        }
                        else if (value == ResourceStringDecoder.GetString(508039493))
                        {
                            int[] args = this.ReadArguments();
                            if (args.Length != 0 && args.Length % 2 == 0)
                            {
                                // A missing segment resets current to (0, 0) first, so the offsets
                                // below are measured from (0, 0) rather than from the previous pen
                                // position.
                                if (segment == null)
                                {
                                    current = new Point2D(0, 0);
                                    segment = this.CreateSegment(current);
                                }
                                for (int i = 0; i < args.Length; i += 2)
                                {
                                    // Each offset is added to the point reached by the previous
                                    // pair, not to the point where this keyword started.
                                    current = new Point2D(args[i] + current.Z(), args[i + 1] + current.u());
                                    segment.u(current);
                                }
                            }
                        }
                        else
                        {
                            if (value == ResourceStringDecoder.GetString(508269558))
                            {
                                int[] args = this.ReadArguments();
                                // Groups of six relative values; lengths that are not a positive
                                // multiple of six are ignored, as in the absolute variant.
                                if (args.Length != 0 && args.Length % 6 == 0)
                                {
                                    if (segment == null)
                                    {
                                        current = new Point2D(0, 0);
                                        segment = this.CreateSegment(current);
                                    }
                                    for (int i = 0; i < args.Length; i += 6)
                                    {
                                        // All three pairs of a group are offsets from current as
                                        // it stood before the group, and current moves to the
                                        // group's last point only afterwards. From (10,10),
                                        // operands 1,2,3,4,5,6 pass (11,12), (13,14) and (15,16).
                                        Point2D end = new Point2D(args[i + 4] + current.Z(), args[i + 5] + current.u());
                                        segment.Z(new Point2D(args[i] + current.Z(), args[i + 1] + current.u()), new Point2D(args[i + 2] + current.Z(), args[i + 3] + current.u()), end);
                                        current = end;
                                    }
                                }
                            }
                            else if (value == ResourceStringDecoder.GetString(508097809))
                            {
                                // Only recorded here; it takes effect when ApplyFlagsFrom runs at
                                // the next boundary keyword or after the loop.
                                firstFlag = true;
                            }
                            else if (value == ResourceStringDecoder.GetString(508097818))
                            {
                                // Recorded the same way as firstFlag and consumed at the same
                                // points.
                                secondFlag = true;
                            }
                            else if (value == ResourceStringDecoder.GetString(508098019))
                            {
                                int[] args = this.ReadArguments();
                                // Each group of six is a centre pair (origin-shifted), two size
                                // values that are used unshifted and halved, and two angle values.
                                if (args.Length != 0 && args.Length % 6 == 0)
                                {
                                    if (segment == null)
                                    {
                                        current = new Point2D(0, 0);
                                        segment = this.CreateSegment(current);
                                    }
                                    for (int i = 0; i < args.Length; i += 6)
                                    {
                                        double centerX = args[i] - this.origin.Z();
                                        double centerY = args[i + 1] - this.origin.u();
                                        double width = args[i + 2];
                                        double height = args[i + 3];
                                        // Angle operands are divided by 65536.0, so 5898240
                                        // becomes 90.0 and 2949120 becomes 45.0. The value passed
                                        // on is end minus start, so start 90.0 and end 45.0 give
                                        // -45.0.
                                        double startAngle = args[i + 4] / 65536.0;
                                        double endAngle = args[i + 5] / 65536.0;
                                        // BezierArc.Z receives half of each size value, the start
                                        // angle and the difference; an empty result skips the
                                        // group without touching current or segment.
                                        Point2D[] points = BezierArc.Z(width / 2, height / 2, startAngle, endAngle - startAngle);
                                        if (points.Length != 0)
                                        {
                                            AffineMatrix2 transform = new AffineMatrix2();
                                            // transform.Z is given the shifted centre, and its
                                            // array overload then maps the generated points,
                                            // replacing the array, so each group is placed by its
                                            // own centre pair.
                                            transform.Z(centerX, centerY);
                                            points = transform.Z(points);
                                            current = points[0];
                                            // The first mapped point goes through segment.u; the
                                            // rest are read in threes starting at index 1, and
                                            // each triple goes to segment.Z. With 7 points, k
                                            // takes the values 1 and 4.
                                            segment.u(current);
                                            for (int k = 1; k < points.Length; k += 3)
                                            {
                                                segment.Z(points[k], points[k + 1], points[k + 2]);
                                            }
                                            // current ends at the array's last point; with 7
                                            // points that is points[6], the third point of the
                                            // final triple.
                                            current = points[points.Length - 1];
                                        }
                                    }
                                }
                            }
                            else if (value == ResourceStringDecoder.GetString(508098028))
                            {
                                int[] args = this.ReadArguments();
                                if (args.Length != 0 && args.Length % 6 == 0)
                                {
                                    if (segment == null)
                                    {
                                        current = new Point2D(0, 0);
                                        segment = this.CreateSegment(current);
                                    }
                                    for (int i = 0; i < args.Length; i += 6)
                                    {
                                        double centerX = args[i] - this.origin.Z();
                                        double centerY = args[i + 1] - this.origin.u();
                                        double width = args[i + 2];
                                        double height = args[i + 3];
                                        double startAngle = args[i + 4] / 65536.0;
                                        double endAngle = args[i + 5] / 65536.0;
                                        Point2D[] points = BezierArc.Z(width / 2, height / 2, startAngle, endAngle - startAngle);
                                        if (points.Length != 0)
                                        {
                                            AffineMatrix2 transform = new AffineMatrix2();
                                            transform.Z(centerX, centerY);
                                            points = transform.Z(points);
                                            current = points[0];
                                            // Same operand layout and geometry as the previous
                                            // keyword; the only difference is that the first
                                            // mapped point is passed to the one-argument segment.Z
                                            // instead of segment.u.
                                            segment.Z(current);
                                            for (int k = 1; k < points.Length; k += 3)
                                            {
                                                segment.Z(points[k], points[k + 1], points[k + 2]);
                                            }
                                            current = points[points.Length - 1];
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (value == ResourceStringDecoder.GetString(508186418))
                                {
                                    int[] args = this.ReadArguments();
                                    // Groups of eight: the first two pairs are box corners, and
                                    // the last two pairs are points whose direction from the box
                                    // centre gives the start and end angles; all four pairs are
                                    // origin-shifted.
                                    if (args.Length != 0 && args.Length % 8 == 0)
                                    {
                                        if (segment == null)
                                        {
                                            current = new Point2D(0, 0);
                                            segment = this.CreateSegment(current);
                                        }
                                        for (int i = 0; i < args.Length; i += 8)
                                        {
                                            double left = args[i] - this.origin.Z();
                                            double top = args[i + 1] - this.origin.u();
                                            double right = args[i + 2] - this.origin.Z();
                                            double bottom = args[i + 3] - this.origin.u();
                                            // Radii and centre come from the corners: left 10,
                                            // right 50, top 0 and bottom 20 give radiusX 20,
                                            // radiusY 10 and centre (30, 10). Reversed corners
                                            // yield negative radii, which are passed on unchanged.
                                            double radiusX = (right - left) / 2;
                                            double radiusY = (bottom - top) / 2;
                                            double centerX = left + radiusX;
                                            double centerY = top + radiusY;
                                            Point2D startVector = new Point2D(args[i + 4] - this.origin.Z() - centerX, args[i + 5] - this.origin.u() - centerY);
                                            Point2D endVector = new Point2D(args[i + 6] - this.origin.Z() - centerX, args[i + 7] - this.origin.u() - centerY);
                                            // Math.Atan2 receives the u() component first and the
                                            // Z() component second and returns radians in -PI..PI,
                                            // converted here to degrees in -180..180; a vector
                                            // with u() 10 and Z() 0 gives 90.
                                            double startAngle = (Math.Atan2(startVector.u(), startVector.Z()) * 180.0 / Math.PI);
                                            double endAngle = (Math.Atan2(endVector.u(), endVector.Z()) * 180.0 / Math.PI);
                                            // Subtracting 360 shifts the raw difference from
                                            // -360..360 down to -720..0; start 0 and end 90 give
                                            // -270, and start 90 and end 0 give -450.
                                            Point2D[] points = BezierArc.Z(radiusX, radiusY, startAngle, endAngle - startAngle - 360);
                                            if (points.Length != 0)
                                            {
                                                AffineMatrix2 transform = new AffineMatrix2();
                                                transform.Z(centerX, centerY);
                                                points = transform.Z(points);
                                                current = points[0];
                                                // The first point is passed to segment.u on the
                                                // segment that is already open, or on the one just
                                                // opened at (0, 0).
                                                segment.u(current);
                                                for (int k = 1; k < points.Length; k += 3)
                                                {
                                                    segment.Z(points[k], points[k + 1], points[k + 2]);
                                                }

                                                current = points[points.Length - 1];
                                            }
                                        }
                                    }
                                }
                                else if (value == ResourceStringDecoder.GetString(508188072))
                                {
                                    int[] args = this.ReadArguments();
                                    if (args.Length != 0 && args.Length % 8 == 0)
                                    {
                                        // This keyword discards any open segment first. The first
                                        // arc that yields points opens a new segment at its own
                                        // first point, and each later arc in the same operand list
                                        // sends its first point through segment.u.
                                        segment = null;
                                        for (int i = 0; i < args.Length; i += 8)
                                        {
                                            double left = args[i] - this.origin.Z();
                                            double top = args[i + 1] - this.origin.u();
                                            double right = args[i + 2] - this.origin.Z();
                                            double bottom = args[i + 3] - this.origin.u();
                                            double radiusX = (right - left) / 2;
                                            double radiusY = (bottom - top) / 2;
                                            double centerX = left + radiusX;
                                            double centerY = top + radiusY;
                                            Point2D startVector = new Point2D(args[i + 4] - this.origin.Z() - centerX, args[i + 5] - this.origin.u() - centerY);
                                            Point2D endVector = new Point2D(args[i + 6] - this.origin.Z() - centerX, args[i + 7] - this.origin.u() - centerY);
                                            double startAngle = (Math.Atan2(startVector.u(), startVector.Z()) * 180.0 / Math.PI);
                                            double endAngle = (Math.Atan2(endVector.u(), endVector.Z()) * 180.0 / Math.PI);
                                            Point2D[] points = BezierArc.Z(radiusX, radiusY, startAngle, endAngle - startAngle - 360);
                                            if (points.Length != 0)
                                            {
                                                AffineMatrix2 transform = new AffineMatrix2();
                                                transform.Z(centerX, centerY);
                                                points = transform.Z(points);
                                                current = points[0];
                                                if (segment == null)
                                                {
                                                    segment = this.CreateSegment(current);
                                                }
                                                else
                                                {
                                                    segment.u(current);
                                                }
                                                for (int k = 1; k < points.Length; k += 3)
                                                {
                                                    segment.Z(points[k], points[k + 1], points[k + 2]);
                                                }

                                                current = points[points.Length - 1];
                                            }
                                        }
                                    }
                                }
                                else if (value == ResourceStringDecoder.GetString(508098037))
                                {
                                    int[] args = this.ReadArguments();
                                    if (args.Length != 0 && args.Length % 8 == 0)
                                    {
                                        if (segment == null)
                                        {
                                            current = new Point2D(0, 0);
                                            segment = this.CreateSegment(current);
                                        }
                                        for (int i = 0; i < args.Length; i += 8)
                                        {
                                            double left = args[i] - this.origin.Z();
                                            double top = args[i + 1] - this.origin.u();
                                            double right = args[i + 2] - this.origin.Z();
                                            double bottom = args[i + 3] - this.origin.u();
                                            double radiusX = (right - left) / 2;
                                            double radiusY = (bottom - top) / 2;
                                            double centerX = left + radiusX;
                                            double centerY = top + radiusY;
                                            Point2D startVector = new Point2D(args[i + 4] - this.origin.Z() - centerX, args[i + 5] - this.origin.u() - centerY);
                                            Point2D endVector = new Point2D(args[i + 6] - this.origin.Z() - centerX, args[i + 7] - this.origin.u() - centerY);
                                            double startAngle = (Math.Atan2(startVector.u(), startVector.Z()) * 180.0 / Math.PI);
                                            double endAngle = (Math.Atan2(endVector.u(), endVector.Z()) * 180.0 / Math.PI);
                                            // No 360 is subtracted here, so the value is the plain
                                            // difference: start 0 and end 90 give 90, and start 90
                                            // and end 0 give -90.
                                            Point2D[] points = BezierArc.Z(radiusX, radiusY, startAngle, endAngle - startAngle);
                                            if (points.Length != 0)
                                            {
                                                AffineMatrix2 transform = new AffineMatrix2();
                                                transform.Z(centerX, centerY);
                                                points = transform.Z(points);
                                                current = points[0];
                                                // The open segment, or one opened at (0, 0),
                                                // receives each arc's first point through segment.u,
                                                // matching the first eight-operand keyword apart
                                                // from the angle difference.
                                                segment.u(current);
                                                for (int k = 1; k < points.Length; k += 3)
                                                {
                                                    segment.Z(points[k], points[k + 1], points[k + 2]);
                                                }

                                                current = points[points.Length - 1];
                                            }
                                        }
                                    }
                                }
                                else if (value == ResourceStringDecoder.GetString(508098046))
                                {
                                    int[] args = this.ReadArguments();
                                    if (args.Length != 0 && args.Length % 8 == 0)
                                    {
                                        // Same per-arc segment handling as the segment-resetting
                                        // eight-operand keyword above, but with the plain angle
                                        // difference.
                                        segment = null;
                                        for (int i = 0; i < args.Length; i += 8)
                                        {
                                            double left = args[i] - this.origin.Z();
                                            double top = args[i + 1] - this.origin.u();
                                            double right = args[i + 2] - this.origin.Z();
                                            double bottom = args[i + 3] - this.origin.u();
                                            double radiusX = (right - left) / 2;
                                            double radiusY = (bottom - top) / 2;
                                            double centerX = left + radiusX;
                                            double centerY = top + radiusY;
                                            Point2D startVector = new Point2D(args[i + 4] - this.origin.Z() - centerX, args[i + 5] - this.origin.u() - centerY);
                                            Point2D endVector = new Point2D(args[i + 6] - this.origin.Z() - centerX, args[i + 7] - this.origin.u() - centerY);
                                            double startAngle = (Math.Atan2(startVector.u(), startVector.Z()) * 180.0 / Math.PI);
                                            double endAngle = (Math.Atan2(endVector.u(), endVector.Z()) * 180.0 / Math.PI);
                                            Point2D[] points = BezierArc.Z(radiusX, radiusY, startAngle, endAngle - startAngle);
                                            if (points.Length != 0)
                                            {
                                                AffineMatrix2 transform = new AffineMatrix2();
                                                transform.Z(centerX, centerY);
                                                points = transform.Z(points);
                                                current = points[0];
                                                if (segment == null)
                                                {
                                                    segment = this.CreateSegment(current);
                                                }
                                                else
                                                {
                                                    segment.u(current);
                                                }
                                                for (int k = 1; k < points.Length; k += 3)
                                                {
                                                    segment.Z(points[k], points[k + 1], points[k + 2]);
                                                }

                                                current = points[points.Length - 1];
                                            }
                                        }
                                    }
                                }
                                else if (value == ResourceStringDecoder.GetString(508097991) || value == ResourceStringDecoder.GetString(508098000))
                                {
                                    int[] args = this.ReadArguments();
                                    // Operands are absolute end pairs; each pair produces one
                                    // segment.Z call whose two extra points are derived from
                                    // current, the end point and ArcControlFactor.
                                    if (args.Length != 0 && args.Length % 2 == 0)
                                    {
                                        if (segment == null)
                                        {
                                            current = new Point2D(0, 0);
                                            segment = this.CreateSegment(current);
                                        }
                                        // Which of the two matched keywords arrived decides the
                                        // starting orientation, and the flag flips after every
                                        // pair, so consecutive pairs alternate between the two
                                        // forms.
                                        bool horizontalFirst = value == ResourceStringDecoder.GetString(508097991);
                                        for (int i = 0; i < args.Length; i += 2)
                                        {
                                            Point2D end;
                                            Point2D control1;
                                            Point2D control2;
                                            end = new Point2D(args[i] - this.origin.Z(), args[i + 1] - this.origin.u());
                                            if (horizontalFirst)
                                            {
                                                // With current (0,0), end (100,50) and factor f,
                                                // this form passes (100f, 0) and (100, 50 - 50f):
                                                // the first point keeps current's u() value and the
                                                // second keeps end's Z() value.
                                                control1 = new Point2D(current.Z() + (end.Z() - current.Z()) * ArcControlFactor, current.u());
                                                control2 = new Point2D(end.Z(), end.u() - (end.u() - current.u()) * ArcControlFactor);
                                            }
                                            else
                                            {
                                                // The mirrored form: for the same current and end it
                                                // passes (0, 50f) and (100 - 100f, 50), keeping
                                                // current's Z() value in the first point and end's
                                                // u() value in the second.
                                                control1 = new Point2D(current.Z(), current.u() + (end.u() - current.u()) * ArcControlFactor);
                                                control2 = new Point2D(end.Z() - (end.Z() - current.Z()) * ArcControlFactor, end.u());
                                            }
                                            segment.Z(control1, control2, end);
                                            current = end;
                                            horizontalFirst = !horizontalFirst;
                                        }
                                    }
                                }
                                else if (value == ResourceStringDecoder.GetString(508098009))
                                {
                                    int[] args = this.ReadArguments();
                                    if (args.Length != 0 && args.Length % 2 == 0)
                                    {
                                        if (segment == null)
                                        {
                                            current = new Point2D(0, 0);
                                            segment = this.CreateSegment(current);
                                        }
                                        for (int i = 0; i < args.Length; i += 2)
                                        {
                                            Point2D control1;
                                            // This keyword uses the second form for every pair,
                                            // with no alternation.
                                            Point2D end = new Point2D(args[i] - this.origin.Z(), args[i + 1] - this.origin.u());
                                            control1 = new Point2D(current.Z(), current.u() + (end.u() - current.u()) * ArcControlFactor);
                                            Point2D control2 = new Point2D(end.Z() - (end.Z() - current.Z()) * ArcControlFactor, end.u());
                                            segment.Z(control1, control2, end);
                                            current = end;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // position advances by one after every token, including unmatched, boundary and
                // flag keywords.
                this.position++;
            }
            // After the last token the trailing figure's flags are applied; without this call,
            // flags set after the final boundary keyword would never reach ApplyFlagsFrom.
            this.ApplyFlagsFrom(figureStart, firstFlag, secondFlag);
        }
    }
}
