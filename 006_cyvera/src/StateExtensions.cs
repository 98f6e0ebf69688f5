/// <summary>
/// Reads the context's current DL value once through GetContext and compares it with two or three
/// candidates; IsNotEither is exactly the negation of IsOneOf.
/// </summary>
internal static class StateExtensions {
    public static bool IsOneOf(this NamedContext context, DL first, DL second) {
        DL current = context.GetContext();
        return current == first || current == second;
    }

    public static bool IsNotEither(this NamedContext context, DL first, DL second) {
        DL current = context.GetContext();
        return current != first && current != second;
    }

    public static bool IsOneOfThree(this NamedContext context, DL first, DL second, DL third) {
        DL current = context.GetContext();
        return current == first || current == second || current == third;
    }
}
