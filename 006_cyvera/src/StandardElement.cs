/*
 * An element with no members of its own, built with Defaults2.Z9, the given name and flags 0.
 */
using System;

internal sealed class StandardElement : NE, IE, OE, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation {
	public StandardElement(ContainerHandle handle, String name = null) : base(handle, Defaults2.Z9, name, (ElementFlags) 0) {
	}
}
