/*
 * A named script-type child node that carries label, hint and tooltip strings. Inserting,
 * replacing and removing are delegated to ChildNodeHelper. Sibling lookups scan the parent's child
 * list and skip children that are not IElement, so text or other nodes between elements are passed
 * over. Clone builds a fresh node with the same name and text fields, then CopyInto adds whatever
 * the base copies, including children when deep is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal sealed class ContainerElement : NodeBase, ILabeledElement, Container, Settings, INode, IChildNode
{
	private string label;

	private string hint;

	private string tooltip;

	internal ContainerElement(ContainerHandle handle, string name)
		: base(handle, name, NodeType.Script, ElementFlags.None)
	{
		// Label and hint start as empty strings, while the tooltip stays null until SetTooltip is
		// called.
		SetLabel(string.Empty);
		SetHint(string.Empty);
	}

	/// <summary>
	/// Walks the children from last to first; after this node is passed, the first IElement met is
	/// the nearest earlier element. Returns null when there is no parent or when no element
	/// precedes this node.
	/// </summary>
	public IElement PreviousSibling()
	{
		NodeBase parent = Parent();
		if (parent != null)
		{
			bool found = false;
			for (int i = parent.ChildNodes().Count() - 1; i >= 0; i--)
			{
				if (parent.ChildNodes()[i] == this)
				{
					found = true;
				}
				else if (found && parent.ChildNodes()[i] is IElement)
				{
					return (IElement)parent.ChildNodes()[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Forward counterpart of PreviousSibling: for children [a, this, x, b] where x is not an
	/// IElement, it returns b.
	/// </summary>
	public IElement NextSibling()
	{
		NodeBase parent = Parent();
		if (parent != null)
		{
			int count = parent.ChildNodes().Count();
			bool found = false;
			for (int i = 0; i < count; i++)
			{
				if (parent.ChildNodes()[i] == this)
				{
					found = true;
				}
				else if (found && parent.ChildNodes()[i] is IElement)
				{
					return (IElement)parent.ChildNodes()[i];
				}
			}
		}
		return null;
	}

	public IEnumerable<CsItem> EmptyCsItems()
	{
		return Enumerable.Empty<CsItem>();
	}

	public IEnumerable<RcItem> EmptyRcItems()
	{
		return Enumerable.Empty<RcItem>();
	}

	public string Name()
	{
		return GetNodeName();
	}

	public string Label()
	{
		return label;
	}

	public void SetLabel(string value)
	{
		label = value;
	}

	public string Hint()
	{
		return hint;
	}

	public void SetHint(string value)
	{
		hint = value;
	}

	public string GetTooltip()
	{
		return tooltip;
	}

	public void SetTooltip(string value)
	{
		tooltip = value;
	}

	public void Before(params Container[] nodes)
	{
		ChildNodeHelper.InsertBefore(this, nodes);
	}

	public void After(params Container[] nodes)
	{
		ChildNodeHelper.InsertAfter(this, nodes);
	}

	public void Replace(params Container[] nodes)
	{
		ChildNodeHelper.ReplaceWith(this, nodes);
	}

	public void Remove()
	{
		ChildNodeHelper.Remove(this);
	}

	public override NodeBase Clone(ContainerHandle handle, bool deep)
	{
		ContainerElement copy = new ContainerElement(handle, Name());
		copy.SetLabel(Label());
		copy.SetHint(Hint());
		copy.SetTooltip(GetTooltip());
		ContainerElement result = copy;
		CopyInto(result, handle, deep);
		return result;
	}

	protected override string GetDisplayText(string name)
	{
		return null;
	}

	protected override string GetTooltipText(string name)
	{
		return null;
	}
}
