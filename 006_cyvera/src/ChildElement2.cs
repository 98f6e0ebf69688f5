/*
 * Holds one revision record with a status, label, timestamp, payload and group element, and
 * removes that revision in one of two ways. Detach and DetachFromGroup treat the group as mirror
 * images of each other by status. For one pair of statuses they only clear the group's back link
 * to this record. For the other pair they take the group out of its parent list. Both then remove
 * the record from Owner when it is set.
 */
using System;
using System.Collections;
using System.Linq;

internal sealed class ChildElement2
{
	/// <summary>
	/// Table that holds this record; both detach methods remove the record from it as their last
	/// step.
	/// </summary>
	internal ResourceTable Owner;

	private FieldState status;

	private string label;

	private DateTime timestamp;

	private ChildElement group;

	private FieldContext2 payload;

	internal ChildElement2()
	{
		Owner = null;
		status = FieldState.Inserted;
		label = string.Empty;
		timestamp = DateTime.MinValue;
		group = null;
		payload = null;
	}

	public FieldState Status()
	{
		return status;
	}

	internal void Status(FieldState value)
	{
		status = value;
	}

	public string Label()
	{
		return label;
	}

	internal void Label(string value)
	{
		label = value;
	}

	public DateTime Timestamp()
	{
		return timestamp;
	}

	internal void Timestamp(DateTime value)
	{
		timestamp = value;
	}

	public ChildElement Group()
	{
		return group;
	}

	internal void Group(ChildElement value)
	{
		group = value;
	}

	public FieldContext2 Payload()
	{
		return payload;
	}

	internal void Payload(FieldContext2 value)
	{
		payload = value;
	}

	public void Detach()
	{
		switch (Status())
		{
		case FieldState.Inserted:
		case FieldState.MovedTo:
			if ((object)Group() is BlockElement)
			{
				((BlockElement)(object)Group()).SetParentLink((ChildElement2)null);
			}
			else if ((object)Group() is BlockCollection)
			{
				((BlockCollection)(object)Group()).SetParentLink((ChildElement2)null);
			}
			break;
		case FieldState.Deleted:
		case FieldState.MovedFrom:
			if (Group() != null && Group().ParentList() != null)
			{
				// A collection stays in its list when any of its blocks has no link or is linked
				// with another status, and only its link is cleared. For example, on a Deleted
				// record, a collection holding one Deleted-linked block and one unlinked block is
				// kept.
				if ((object)Group() is BlockCollection && ((BlockCollection)((object)Group() as BlockCollection)).Blocks().Any(IsForeignBlock))
				{
					((BlockCollection)(object)Group()).SetParentLink((ChildElement2)null);
				}
				else
				{
					((IList)Group().ParentList()).Remove((object)Group());
				}
			}
			break;
		}
		if (Owner != null)
		{
			Owner.Remove(this);
		}
	}

	public void DetachFromGroup()
	{
		switch (Status())
		{
		case FieldState.Inserted:
		case FieldState.MovedTo:
			if (Group() != null && Group().ParentList() != null)
			{
				if ((object)Group() is BlockCollection && ((BlockCollection)((object)Group() as BlockCollection)).Blocks().Any(IsForeignGroupBlock))
				{
					((BlockCollection)(object)Group()).SetParentLink((ChildElement2)null);
				}
				else
				{
					((IList)Group().ParentList()).Remove((object)Group());
				}
			}
			break;
		case FieldState.Deleted:
		case FieldState.MovedFrom:
			if ((object)Group() is BlockElement)
			{
				((BlockElement)(object)Group()).SetParentLink((ChildElement2)null);
			}
			else if ((object)Group() is BlockCollection)
			{
				((BlockCollection)(object)Group()).SetParentLink((ChildElement2)null);
			}
			break;
		}
		if (Owner != null)
		{
			Owner.Remove(this);
		}
	}

	/// <summary>
	/// The copy shares the payload reference but gets no Owner and no group, so it is not attached
	/// to any table or element.
	/// </summary>
	internal ChildElement2 Clone()
	{
		return new ChildElement2
		{
			status = status,
			label = label,
			timestamp = timestamp,
			payload = payload
		};
	}

	/// <summary>
	/// True when a block has no link, or a link whose status differs from this record's;
	/// IsForeignGroupBlock applies the same test.
	/// </summary>
	private bool IsForeignBlock(BlockElement block)
	{
		if (block.ParentLink() != null)
		{
			return block.ParentLink().Status() != Status();
		}
		return true;
	}

	private bool IsForeignGroupBlock(BlockElement block)
	{
		if (block.ParentLink() != null)
		{
			return block.ParentLink().Status() != Status();
		}
		return true;
	}
}
