/// <summary>
/// Recursive-descent parser that turns a calc call into a tree of AddExpression,
/// SubtractExpression, MultiplyExpression and DivideExpression nodes with number-like leaves.
/// ParseExpression is the only entry point, and it rewinds the source on failure so another parser
/// can try the same text. Each operator level (sum, difference, product, quotient, primary) takes
/// its left operand from the next level down. When the current character is its operator, the level
/// advances past it and parses the right operand, calling itself for '+' and '*' and looping left to
/// right over the next level down for '-' and '/'. Whitespace is skipped only after a
/// number token and after the ')' of a nested group or calc call.
/// </summary>
internal static class ExpressionParser
{
    public static ParsedExpression ParseExpression(this StringSource source)
    {
        // Saved so that the rewind below can restore the exact start, including anything
        // ConsumeCall already consumed.
        int position = source.GetPosition();
        if (TokenReader.ConsumeCall(source, Keywords2.Calc))
        {
            INamed expression = ParseGroup(source);
            if (expression != null)
            {
                return new ParsedExpression(expression);
            }
        }

        // Reached on every failure path: no calc call, a body that fails to parse, or a body
        // without its closing ')'. A failed attempt therefore leaves the source where it began.
        CharLookup.BackTo(source, position);

        return null;
    }

    /// <summary>
    /// Parses a body and then requires ')' right after it; the ')' is consumed only on success. The
    /// outer calc call, nested parentheses and nested calc calls all end here, so each opener is
    /// closed by one ')'.
    /// </summary>
    private static INamed ParseGroup(this StringSource source)
    {
        INamed expression = ParseSum(source);
        // No spaces are skipped before this check, so ')' must come right after the last token or
        // after the trailing spaces a number or a nested group already consumed.
        if (expression != null && source.CurrentChar() == ')')
        {
            CharLookup.Advance(source);
            return expression;
        }

        return null;
    }

    /// <summary>
    /// Example: for 1+2) the call below returns the leaf for 1. Then '+' is consumed, the recursive
    /// call returns the leaf for 2, and the result is AddExpression(1, 2). ParseGroup then takes
    /// the ')'.
    /// </summary>
    private static INamed ParseSum(this StringSource source)
    {
        INamed left = ParseDifference(source);
        if (left != null && source.CurrentChar() == '+')
        {
            CharLookup.Advance(source);
            // Recursing into ParseSum rather than ParseDifference lets a chain continue to the
            // right: 1+2+3 builds AddExpression(1, AddExpression(2, 3)).
            INamed right = ParseSum(source);
            // A missing right operand fails the whole level, even though the '+' has already been
            // consumed; the outer rewind restores it.
            if (right == null)
            {
                return null;
            }

            return new AddExpression(left, right);
        }

        return left;
    }

    /// <summary>
    /// Like ParseSum one level down: '-' yields a SubtractExpression whose right side comes from
    /// ParseProduct, chained left to right.
    /// </summary>
    private static INamed ParseDifference(this StringSource source)
    {
        INamed left = ParseProduct(source);
        while (left != null && source.CurrentChar() == '-')
        {
            CharLookup.Advance(source);
            INamed right = ParseProduct(source);
            if (right == null)
            {
                return null;
            }

            left = new SubtractExpression(left, right);
        }

        return left;
    }

    /// <summary>
    /// Same shape again: '*' yields a MultiplyExpression whose left operand comes from the quotient
    /// level.
    /// </summary>
    private static INamed ParseProduct(this StringSource source)
    {
        INamed left = ParseQuotient(source);
        if (left != null && source.CurrentChar() == '*')
        {
            CharLookup.Advance(source);
            INamed right = ParseProduct(source);
            if (right == null)
            {
                return null;
            }

            return new MultiplyExpression(left, right);
        }

        return left;
    }

    /// <summary>
    /// Lowest binary level: '/' yields a DivideExpression whose right operand is a primary,
    /// chained left to right.
    /// </summary>
    private static INamed ParseQuotient(this StringSource source)
    {
        INamed left = ParsePrimary(source);
        while (left != null && source.CurrentChar() == '/')
        {
            CharLookup.Advance(source);
            INamed right = ParsePrimary(source);
            if (right == null)
            {
                return null;
            }

            left = new DivideExpression(left, right);
        }

        return left;
    }

    /// <summary>
    /// A '(' is consumed here and its matching ')' is consumed by ParseGroup, and the spaces after
    /// it are skipped here so an operator may follow them. A nested calc call goes the same way
    /// once ConsumeCall has taken its opener. Anything else must be a number.
    /// </summary>
    private static INamed ParsePrimary(this StringSource source)
    {
        if (source.CurrentChar() == '(')
        {
            CharLookup.Advance(source);
            INamed group = ParseGroup(source);
            CharLookup.SkipSpaces(source);
            return group;
        }

        if (TokenReader.ConsumeCall(source, Keywords2.Calc))
        {
            INamed call = ParseGroup(source);
            CharLookup.SkipSpaces(source);
            return call;
        }

        return ParseNumber(source);
    }

    private static INamed ParseNumber(this StringSource source)
    {
        Token token = Tokenizer.ReadNumber(source);
        double number;
        // The value text is parsed with the invariant culture and NumberStyles.Any, so '.' works
        // as the decimal separator whatever the thread culture is. A null token or unparsable text
        // falls through to null.
        if (token != null && double.TryParse(token.GetValue(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number))
        {
            // A bare number with no unit becomes a ColorValue2 with the default ColorSpace value.
            if (string.IsNullOrEmpty(token.GetUnit()))
            {
                CharLookup.SkipSpaces(source);
                return new ColorValue2(number, default(ColorValue2.ColorSpace));
            }

            // Unit types are tried in a fixed order: ColorValue2, ScaledValue, NumberValue,
            // PercentValue, RadianValue. The first ParseUnit that returns a non-default value
            // claims the token, so a unit known to several types goes to the earliest. Each
            // ParseUnit runs twice, once to test and once to build.
            if (ColorValue2.ParseUnit(token.GetUnit()) != default)
            {
                CharLookup.SkipSpaces(source);
                return new ColorValue2(number, ColorValue2.ParseUnit(token.GetUnit()));
            }

            if (ScaledValue.ParseUnit(token.GetUnit()) != default)
            {
                CharLookup.SkipSpaces(source);
                return new ScaledValue(number, ScaledValue.ParseUnit(token.GetUnit()));
            }

            if (NumberValue.ParseUnit(token.GetUnit()) != default)
            {
                CharLookup.SkipSpaces(source);
                return new NumberValue(number, NumberValue.ParseUnit(token.GetUnit()));
            }

            if (PercentValue.ParseUnit(token.GetUnit()) != default)
            {
                CharLookup.SkipSpaces(source);
                return new PercentValue(number, PercentValue.ParseUnit(token.GetUnit()));
            }

            if (RadianValue.ParseUnit(token.GetUnit()) != default)
            {
                CharLookup.SkipSpaces(source);
                return new RadianValue(number, RadianValue.ParseUnit(token.GetUnit()));
            }
        }

        // A unit that none of the types recognize ends here with null, which makes the enclosing
        // ParseExpression rewind.
        return null;
    }
}
