/*
 * Models an element whose settings live as attributes, read and written through PropertyAccessor,
 * and which exposes many events that each map one string key onto the element's listener list.
 * Most properties parse the attribute text on every get and format it on every set, so the
 * attribute map stays the single store; only the parent link, the channel object and the data map
 * are cached in fields. Path and IsInherited fall back along the chain of LayoutRect parents.
 * Trigger and the protected GetItems run a dispatch on the owner that raises an input event under
 * the same key as Event11. MatchLanguage, CloneNode and the root fallback of Path use the base
 * class's GetItems instead.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

internal class BaseRequest : ElementBase2, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, IEventHandlers
{
	/// <summary>
	/// Created on first DataMap access and reused afterwards; it stays null until then.
	/// </summary>
	private AttributeMap _dataMap;
	/// <summary>
	/// Explicit parent set through the Parent setter; when it is null, Parent resolves the
	/// ParentRef attribute instead.
	/// </summary>
	private ILinkedNode _parent;
	/// <summary>
	/// Created lazily by Channel from the Channel attribute; NotifyValueChanged does nothing while
	/// this is still null.
	/// </summary>
	private SubtitleChannel _channel;

	/// <summary>
	/// The tag name is built by Tag before the base constructor runs, and HtmlMember is ORed into
	/// flags, so it is set whatever the caller passes, including ElementFlags.None.
	/// </summary>
	public BaseRequest(ContainerHandle owner, string localName, string prefix = null, ElementFlags flags = ElementFlags.None)
		: base(owner, BaseRequest.Tag(prefix, localName), localName, prefix, NameOptions.Default, flags | ElementFlags.HtmlMember)
	{
	}

	/// <summary>
	/// Each event below only forwards add and remove to AddEventListener and RemoveEventListener
	/// under its own StringConstants key, always with false as the third argument.
	/// </summary>
	public event EventCallback Event08
	{
		add { AddEventListener(StringConstants.TextKey08, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey08, value, false); }
	}

	public event EventCallback Event09
	{
		add { AddEventListener(StringConstants.TextKey09, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey09, value, false); }
	}

	public event EventCallback Event10
	{
		add { AddEventListener(StringConstants.TextKey10, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey10, value, false); }
	}

	public event EventCallback Event14
	{
		add { AddEventListener(StringConstants.TextKey14, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey14, value, false); }
	}

	public event EventCallback Event13
	{
		add { AddEventListener(StringConstants.TextKey13, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey13, value, false); }
	}

	public event EventCallback Event12
	{
		add { AddEventListener(StringConstants.TextKey12, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey12, value, false); }
	}

	/// <summary>
	/// Uses the same key as the input event that InitializeEvent prepares, so handlers here share
	/// the key of the event raised through Trigger and GetItems.
	/// </summary>
	public event EventCallback Event11
	{
		add { AddEventListener(StringConstants.TextKey11, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey11, value, false); }
	}

	public event EventCallback Event15
	{
		add { AddEventListener(StringConstants.TextKey15, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey15, value, false); }
	}

	public event EventCallback Event16
	{
		add { AddEventListener(StringConstants.TextKey16, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey16, value, false); }
	}

	public event EventCallback Event17
	{
		add { AddEventListener(StringConstants.TextKey17, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey17, value, false); }
	}

	public event EventCallback Event18
	{
		add { AddEventListener(StringConstants.TextKey18, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey18, value, false); }
	}

	public event EventCallback Event19
	{
		add { AddEventListener(StringConstants.TextKey19, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey19, value, false); }
	}

	public event EventCallback Event20
	{
		add { AddEventListener(StringConstants.TextKey20, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey20, value, false); }
	}

	public event EventCallback Event21
	{
		add { AddEventListener(StringConstants.TextKey21, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey21, value, false); }
	}

	public event EventCallback Event22
	{
		add { AddEventListener(StringConstants.TextKey22, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey22, value, false); }
	}

	public event EventCallback Event23
	{
		add { AddEventListener(StringConstants.TextKey23, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey23, value, false); }
	}

	public event EventCallback Event24
	{
		add { AddEventListener(StringConstants.TextKey24, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey24, value, false); }
	}

	public event EventCallback Event25
	{
		add { AddEventListener(StringConstants.TextKey25, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey25, value, false); }
	}

	public event EventCallback Event26
	{
		add { AddEventListener(StringConstants.TextKey26, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey26, value, false); }
	}

	public event EventCallback Event36
	{
		add { AddEventListener(StringConstants.TextKey36, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey36, value, false); }
	}

	public event EventCallback Event04
	{
		add { AddEventListener(StringConstants.TextKey04, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey04, value, false); }
	}

	public event EventCallback Event27
	{
		add { AddEventListener(StringConstants.TextKey27, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey27, value, false); }
	}

	public event EventCallback Event31
	{
		add { AddEventListener(StringConstants.TextKey31, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey31, value, false); }
	}

	public event EventCallback Event01
	{
		add { AddEventListener(StringConstants.TextKey01, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey01, value, false); }
	}

	public event EventCallback Event33
	{
		add { AddEventListener(StringConstants.TextKey33, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey33, value, false); }
	}

	public event EventCallback Event34
	{
		add { AddEventListener(StringConstants.TextKey34, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey34, value, false); }
	}

	public event EventCallback Event35
	{
		add { AddEventListener(StringConstants.TextKey35, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey35, value, false); }
	}

	public event EventCallback Event02
	{
		add { AddEventListener(StringConstants.TextKey02, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey02, value, false); }
	}

	public event EventCallback Event37
	{
		add { AddEventListener(StringConstants.TextKey37, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey37, value, false); }
	}

	public event EventCallback Event38
	{
		add { AddEventListener(StringConstants.TextKey38, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey38, value, false); }
	}

	public event EventCallback Event40
	{
		add { AddEventListener(StringConstants.TextKey40, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey40, value, false); }
	}

	public event EventCallback Event48
	{
		add { AddEventListener(StringConstants.TextKey48, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey48, value, false); }
	}

	public event EventCallback Event47
	{
		add { AddEventListener(StringConstants.TextKey47, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey47, value, false); }
	}

	public event EventCallback Event46
	{
		add { AddEventListener(StringConstants.TextKey46, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey46, value, false); }
	}

	public event EventCallback Event45
	{
		add { AddEventListener(StringConstants.TextKey45, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey45, value, false); }
	}

	public event EventCallback Event44
	{
		add { AddEventListener(StringConstants.TextKey44, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey44, value, false); }
	}

	public event EventCallback Event43
	{
		add { AddEventListener(StringConstants.TextKey43, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey43, value, false); }
	}

	public event EventCallback Event42
	{
		add { AddEventListener(StringConstants.TextKey42, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey42, value, false); }
	}

	public event EventCallback Event41
	{
		add { AddEventListener(StringConstants.TextKey41, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey41, value, false); }
	}

	public event EventCallback Event49
	{
		add { AddEventListener(StringConstants.TextKey49, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey49, value, false); }
	}

	public event EventCallback Event50
	{
		add { AddEventListener(StringConstants.TextKey50, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey50, value, false); }
	}

	public event EventCallback Event51
	{
		add { AddEventListener(StringConstants.TextKey51, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey51, value, false); }
	}

	public event EventCallback Event52
	{
		add { AddEventListener(StringConstants.TextKey52, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey52, value, false); }
	}

	public event EventCallback Event53
	{
		add { AddEventListener(StringConstants.TextKey53, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey53, value, false); }
	}

	public event EventCallback Event67
	{
		add { AddEventListener(StringConstants.TextKey67, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey67, value, false); }
	}

	public event EventCallback Event66
	{
		add { AddEventListener(StringConstants.TextKey66, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey66, value, false); }
	}

	public event EventCallback Event65
	{
		add { AddEventListener(StringConstants.TextKey65, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey65, value, false); }
	}

	public event EventCallback Event64
	{
		add { AddEventListener(StringConstants.TextKey64, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey64, value, false); }
	}

	public event EventCallback Event63
	{
		add { AddEventListener(StringConstants.TextKey63, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey63, value, false); }
	}

	public event EventCallback Event62
	{
		add { AddEventListener(StringConstants.TextKey62, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey62, value, false); }
	}

	public event EventCallback Event61
	{
		add { AddEventListener(StringConstants.TextKey61, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey61, value, false); }
	}

	public event EventCallback Event60
	{
		add { AddEventListener(StringConstants.TextKey60, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey60, value, false); }
	}

	public event EventCallback Event59
	{
		add { AddEventListener(StringConstants.TextKey59, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey59, value, false); }
	}

	public event EventCallback Event58
	{
		add { AddEventListener(StringConstants.TextKey58, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey58, value, false); }
	}

	public event EventCallback Event57
	{
		add { AddEventListener(StringConstants.TextKey57, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey57, value, false); }
	}

	public event EventCallback Event56
	{
		add { AddEventListener(StringConstants.TextKey56, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey56, value, false); }
	}

	public event EventCallback Event55
	{
		add { AddEventListener(StringConstants.TextKey55, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey55, value, false); }
	}

	public event EventCallback Event54
	{
		add { AddEventListener(StringConstants.TextKey54, value, false); }
		remove { RemoveEventListener(StringConstants.TextKey54, value, false); }
	}

	/// <summary>
	/// Unlike the other boolean properties, this goes through GetFlag and SetFlag instead of
	/// parsing attribute text.
	/// </summary>
	public bool IsHidden
	{
		get
		{
			return PropertyAccessor.GetFlag(this, CharsetKeywords.Hidden);
		}
		set
		{
			PropertyAccessor.SetFlag(this, CharsetKeywords.Hidden, value);
		}
	}

	public ILinkedNode Parent
	{
		get
		{
			// The explicit link wins; only when it is null is the ParentRef id looked up on the
			// owner, and that lookup repeats on every get because its result is not stored.
			if (_parent == null)
			{
				string parentId = PropertyAccessor.GetValue(this, CharsetKeywords.ParentRef);
				if (!string.IsNullOrEmpty(parentId))
				{
					// A found element that is not an ILinkedNode comes back as null through the as
					// cast.
					return GetOwner().FindById(parentId) as ILinkedNode;
				}
			}
			// Reached both when _parent is set and when ParentRef is missing or empty, in which
			// case it returns null.
			return _parent;
		}
		set
		{
			_parent = value;
		}
	}

	public SubtitleBindingBase Channel
	{
		get
		{
			// The channel is seeded with the attribute's value at first access; later values reach
			// it only through NotifyValueChanged.
			if (this._channel == null)
			{
				this._channel = new SubtitleChannel(PropertyAccessor.GetValue(this, CharsetKeywords.Channel));
				// Wiring Changed to OnChannelChanged makes edits made through the channel write
				// back to the Channel attribute.
				this._channel.Changed += new Action<string>(this.OnChannelChanged);
			}
			return this._channel;
		}
	}

	public bool IsVisible
	{
		get
		{
			// Parsed on every get with false as the fallback, so a missing attribute reads as not
			// visible.
			return IntConverter.ToBoolean(PropertyAccessor.GetValue(this, CharsetKeywords.Visible), false);
		}
		set
		{
			// Stored as the text of bool.ToString, that is True or False.
			PropertyAccessor.SetValue(this, CharsetKeywords.Visible, value.ToString(), false);
		}
	}

	public string Title
	{
		get
		{
			// Never returns null: a missing Title reads as an empty string, and DisplayName passes
			// that through.
			return PropertyAccessor.GetValue(this, CharsetKeywords.Title) ?? string.Empty;
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Title, value, false);
		}
	}

	public string DisplayName
	{
		get
		{
			return Title;
		}
	}

	public string Path
	{
		get
		{
			// A missing Path is inherited; for example, a child with no Path under a LayoutRect
			// parent whose Path is set returns the parent's value, and the search recurses upward
			// through each parent's getter.
			return PropertyAccessor.GetValue(this, CharsetKeywords.Path) ?? GetInheritedPath();
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Path, value, false);
		}
	}

	public string Source
	{
		get
		{
			return PropertyAccessor.GetValue(this, CharsetKeywords.Source);
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Source, value, false);
		}
	}

	public string Target
	{
		get
		{
			return PropertyAccessor.GetValue(this, CharsetKeywords.Target);
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Target, value, false);
		}
	}

	public bool IsDefault
	{
		get
		{
			return IntConverter.ToBoolean(PropertyAccessor.GetValue(this, CharsetKeywords.Default), false);
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Default, value.ToString(), false);
		}
	}

	public int Order
	{
		get
		{
			// A missing attribute yields 0 through the fallback argument.
			return IntConverter.ToInt32(PropertyAccessor.GetValue(this, CharsetKeywords.Order), 0);
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Order, value.ToString(), false);
		}
	}

	public IAttributeMap DataMap
	{
		get
		{
			// Created once and cached in _dataMap; the map is bound to this element and to a name
			// from ResourceStringDecoder.
			return _dataMap ?? (_dataMap = new AttributeMap(ResourceStringDecoder.GetString(508179318), this));
		}
	}

	public string Description
	{
		get
		{
			return PropertyAccessor.GetValue(this, CharsetKeywords.Description);
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.Description, value, false);
		}
	}

	public bool IsInherited
	{
		get
		{
			// Parses the Description property's text as a Switch, with Unset as the fallback.
			Switch mode = IntConverter.ToEnum<Switch>(Description, Switch.Unset);
			// Switch.True gives true at once; Switch.Inherited gives the parent's answer only when
			// the parent is a LayoutRect; every other value, Unset included, gives false. Example:
			// Inherited here under a parent set to True returns true.
			if (mode != Switch.True)
			{
				LayoutRect parent = ((IContainerNode)this).ParentElement as LayoutRect;
				return mode == Switch.Inherited && parent != null && parent.IsInherited;
			}
			return true;
		}
	}

	public bool IsReadOnly
	{
		get
		{
			// Only BooleanValue.Yes counts as read-only; the setter writes Defaults3.TrueText or
			// FalseText rather than bool text.
			return IntConverter.ToEnum<BooleanValue>(PropertyAccessor.GetValue(this, CharsetKeywords.ReadOnly), BooleanValue.Unset) == BooleanValue.Yes;
		}
		set
		{
			PropertyAccessor.SetValue(this, CharsetKeywords.ReadOnly, value ? Defaults3.TrueText : Defaults3.FalseText, false);
		}
	}

	public override IElement CreateChild(string name)
	{
		// Children are created through PropertyAccessor rather than by the base class.
		return PropertyAccessor.CreateElement(this, name);
	}

	public void MatchLanguage()
	{
		// Uses base.GetItems, not this class's protected GetItems, and discards the result of
		// FindLanguageMatch.
		ClientExtensions.FindLanguageMatch(base.GetItems(), Path);
	}

	public virtual void Trigger()
	{
		// Resolves to this class's GetItems, which starts the dispatch through the owner; the
		// returned task is discarded, so callers do not see the dispatch result.
		this.GetItems();
	}

	/// <summary>
	/// Enter and Leave are empty virtual hooks; subclasses supply any behaviour.
	/// </summary>
	public virtual void Enter()
	{
	}

	public virtual void Leave()
	{
	}

	public override IContainerNode CloneNode(ContainerHandle owner, bool deep)
	{
		// The factory comes from base.GetItems via GetEncoding; the clone gets this element's
		// local name, GetListeners() and ElementFlags.None.
		BaseRequest clone = ClientExtensions.GetEncoding<IElementFactory<ContainerHandle, BaseRequest>>(base.GetItems()).Create(owner, GetLocalName(), GetListeners(), ElementFlags.None);
		// CopyTo runs only after the clone exists under the target owner, and deep is passed
		// straight through to it.
		this.CopyTo(clone, owner, deep);
		return clone;
	}

	internal void NotifyValueChanged(string value)
	{
		// The null-conditional call drops the value if Channel has never been read; the channel
		// then starts from the attribute when it is first created.
		this._channel?.Update(value);
	}

	/// <summary>
	/// Declared with new, so calls through a base-typed reference reach the base GetItems and not
	/// this one; it runs RaiseEvent on the owner and returns its bool as a task.
	/// </summary>
	protected new Task<bool> GetItems()
	{
		return ComponentExtensions.ExecuteAsyncWithResult<bool>(GetOwner(), new Func<CancellationToken, bool>(this.RaiseEvent));
	}

	protected IRootNode FindAncestor()
	{
		// Starts from the parent, not this element, and climbs ParentNode until an IRootNode is
		// found or the chain ends.
		Container node = this.GetParentNode();
		for (; node != null && !(node is IRootNode); node = node.ParentNode)
		{
		}
		// With no root among the ancestors, the Root attribute id is resolved on the owner
		// instead.
		if (node == null)
		{
			string rootId = PropertyAccessor.GetValue(this, CharsetKeywords.Root);
			ContainerHandle owner = GetOwner();
			// Returns null when there is no owner or no Root id to look up.
			if (owner == null || string.IsNullOrEmpty(rootId))
			{
				return null;
			}
			node = owner.FindById(rootId);
		}
		// An element found by id that is not an IRootNode also yields null.
		return node as IRootNode;
	}

	private string GetInheritedPath()
	{
		// Only a LayoutRect parent supplies a Path; any other parent type is treated like no
		// parent.
		LayoutRect parent = ((IContainerNode)this).ParentElement as LayoutRect;
		if (parent == null)
		{
			// At the top of the chain, the culture name from base.GetItems is the final fallback.
			return ClientExtensions.GetCultureName(base.GetItems());
		}
		return parent.Path;
	}

	private static string Tag(string prefix, string localName)
	{
		// Example: a null prefix with localName div gives DIV; with a prefix, the prefix, a
		// decoded separator and localName are joined, and the whole is uppercased invariantly.
		return (prefix != null ? prefix + ResourceStringDecoder.GetString(508184633) + localName : localName).ToUpperInvariant();
	}

	private void OnChannelChanged(string value)
	{
		// Writes through base.SetAttributeInternal rather than PropertyAccessor.SetValue.
		base.SetAttributeInternal(CharsetKeywords.Channel, value);
	}

	private bool RaiseEvent(CancellationToken cancellationToken)
	{
		// Dispatches one InputEvent on this element, with InitializeEvent filling it in and no
		// Settings argument; the bool result becomes the result of GetItems.
		return ListenerRegistry.Dispatch<InputEvent>(this, new Action<InputEvent>(this.InitializeEvent), (Settings)null);
	}

	private void InitializeEvent(InputEvent inputEvent)
	{
		// Fills the event with the TextKey11 key, two true flags, the owner's default view, five
		// zeroed numbers, four false flags, BlockMode.None and this element.
		inputEvent.Initialize(StringConstants.TextKey11, true, true, GetOwner().GetDefaultView(), 0, 0, 0, 0, 0, false, false, false, false, BlockMode.None, this);
	}
}
