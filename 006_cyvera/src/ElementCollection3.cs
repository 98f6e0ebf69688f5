/*
 * Declares an empty sealed subclass of ElementBase3 with no members.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114

internal sealed class ElementCollection3 : ElementBase3
{
}
