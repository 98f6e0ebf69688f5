/*
 * Defines a node of kind 15 whose allowed names are a fixed set of eleven resource names.
 * ApplyFilter does nothing, so rules pass through unchanged.
 */
using System;
using System.Collections.Generic;

internal sealed class ReservedNames : An
{
	private static readonly HashSet<string> Names;

	internal ReservedNames(Container3 container)
		: base(container, (NodeKind5)15, EncodedStrings.Text05, ReservedNames.Names)
	{
	}

	static ReservedNames()
	{
		// OrdinalIgnoreCase makes membership tests ignore letter case.
		Names = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
		{
			ResourceNames.d9, ResourceNames.O9, ResourceNames.Yg, ResourceNames.I9, ResourceNames.p9, ResourceNames.qh, ResourceNames.Lg, ResourceNames.lg, ResourceNames.og, ResourceNames.ZB,
			ResourceNames.uB
		};
	}

	protected override void ApplyFilter(ICssRule rule)
	{
	}
}
