/*
 * Declares an empty sealed subclass of ObjectBase with no members of its own.
 */
#pragma warning disable CS1591
#pragma warning disable CS0108, CS0114

internal sealed partial class DocumentView : ObjectBase
{
}
