/*
 * Implements a markup element node that keeps its own name parts, namespace and attribute
 * collection on top of the base container node. It adds attribute access, sibling and
 * child-element navigation, selector queries, serializing and parsing of markup, and adjacent
 * insertion. Plain attribute names are normalized by IntConverter.Z whenever the element's
 * namespace passes IntConverter.Z, so that has, get, set and remove all use the same key. A token
 * list, created on demand, mirrors the attribute keyed by CharsetKeywords.U in both directions.
 * Listener lists live in a static table keyed by element, and CloneNode copies attributes and then
 * notifies the session's attribute setters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Linq;

/// <summary>
/// Represents a base class for XML-based elements in the tree that additionally have a name and 
/// an (optional) prefix.
/// </summary>
internal abstract class ElementBase2 : IContainerNode, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation
{
	#region Private fields

	/// <summary>
	/// Created once in the constructor with this element as its owner. Every attribute method and
	/// Equals reads this same collection.
	/// </summary>
	private readonly LinkedItemCollection m_attributes;
	private readonly string m_prefix;
	private readonly string m_localName;
	private readonly string m_namespaceUri;
	/// <summary>
	/// Starts null and is filled on the first GetChildElements call, which then returns the same
	/// collection every time.
	/// </summary>
	private NodeList3<IElement> m_localElements;
	/// <summary>
	/// Stays null until GetTokenList is first called, so NotifyValueChanged does nothing before
	/// that.
	/// </summary>
	private TitleChannel m_tokenList;
	/// <summary>
	/// Plain storage for GetScope and SetScope; nothing else in this class reads it.
	/// </summary>
	private NodeScope m_scope;

	#endregion Private fields

	#region Abstract methods

	/// <summary>
	/// Creates a child element with the given name.
	/// </summary>
	/// <param name="name">The name of the element.</param>
	public abstract IElement CreateChild(string name);

	#endregion Abstract methods

	#region Constructor

	/// <inheritdoc/>
	public ElementBase2(ContainerHandle owner, string localName, string prefix, string namespaceUri, ElementFlags flags = ElementFlags.None)
		: this(owner, (prefix != null ? (prefix + ResourceStringDecoder.GetString(508184633) + localName) : localName), localName, prefix, namespaceUri, flags)
	{
	}

	/// <inheritdoc/>
	public ElementBase2(ContainerHandle owner, string name, string localName, string prefix, string namespaceUri, ElementFlags flags = ElementFlags.None)
		: base(owner, name, NodeKind4.Element, flags)
	{
		// The full name goes to the base constructor. The other constructor builds that name by
		// joining prefix and local name with a resource string, or uses the local name alone when
		// prefix is null.
		m_localName = localName;
		m_prefix = prefix;
		m_namespaceUri = namespaceUri;
		// Attributes are owned by this element from the start, so the attribute methods never see
		// a null collection.
		m_attributes = new LinkedItemCollection(this);
	}

	#endregion Constructor

	/// <summary>
	/// One table is shared by all elements and holds at most one listener list per element.
	/// AttachShadow writes to it and GetListeners reads from it.
	/// </summary>
	private static readonly WeakTable<ElementBase2, ListenerList> s_listeners = 
		new WeakTable<ElementBase2, ListenerList>();

	#region Private methods

	/// <summary>
	/// Gets the session of the current document.
	/// </summary>
	internal IDocumentSession GetItems()
	{
		// Returns null when jyl() is null; otherwise it returns the session given by DSFgZ().
		return jyl()
			?.DSFgZ();
	}

	internal LinkedItemCollection GetAttributes()
	{
		return m_attributes;
	}

	#endregion Private methods

	#region Public properties

	/// <summary>
	/// Gets the element registered under the lookup name of this element.
	/// </summary>
	public IElement GetLookupElement()
	{
		// Returns null unless there is both a parent from c0FgZ() and a listener list on that
		// parent. Only then is the lookup name from the lh attribute searched with NodeFinder.Z.
		IElement parent = ((IContainerNode)this).c0FgZ();

		if (parent == null)
			return null;
		
		ListenerList node = parent.p;

		if (node == null)
			return null;

		return NodeFinder.Z(node, GetLookupName());
	}

	public string GetLookupName()
	{
		// The lookup name is stored as an ordinary attribute keyed by CharsetKeywords.lh, so
		// SetLookupName goes through the same accessor.
		return PropertyAccessor.Z(this, CharsetKeywords.lh);
	}

	public void SetLookupName(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.lh, value, false);
	}

	/// <inheritdoc/>
	public ListenerList GetListeners()
	{
		return s_listeners.Z(this);
	}

	/// <summary>
	/// Gets the namespace prefix. Read-only.
	/// </summary>		
	public string GetPrefix()
	{
		return m_prefix;
	}

	/// <summary>
	/// Gets the local name. Read-only.
	/// </summary>		
	public string GetLocalName()
	{
		return m_localName;
	}

	/// <summary>
	/// Gets the namespace URI.
	/// </summary>
	public string GetNamespaceUri()
	{
		// A namespace given at construction wins. When it was null, the value comes from
		// PropertyAccessor.Z instead.
		return m_namespaceUri ?? PropertyAccessor.Z((IElement)this);
	}

	/// <inheritdoc/>
	public override string GetTextContent()
	{
		StringBuilder builder = StringBuilderHelper.irm();

		// Joins the character data of the TextChild nodes that NodeFinder.hut yields, in the order
		// they are yielded. Nodes of other kinds add nothing.
		foreach (TextChild t in NodeFinder.hut((Container)this).OfType<TextChild>())
			builder.Append(((ICharacterData)t).Z);

		return StringBuilderHelper.Z(builder);
	}

	/// <inheritdoc/>
	public override void SetTextContent(string value)
	{
		// A null or empty value passes null rather than an empty text node.
		TextNode4 node = !System.String.IsNullOrEmpty(value) ? new TextNode4(jyl(), value) : null;			
		Z(node, false);
	}

	/// <summary>
	/// Gets the token list bound to the attribute of this element.
	/// </summary>
	public IDomTokenList GetTokenList()
	{
		// The list is seeded from the attribute's current value when it is created. The callback
		// writes any later edits back through SetAttributeInternal.
		if (m_tokenList == null)
		{
			m_tokenList = new TitleChannel(PropertyAccessor.Z(this, CharsetKeywords.U));
			m_tokenList.eAFgZ(OnTokenListChanged);
		}

		return m_tokenList;
	}

	/// <summary>
	/// Gets or sets the value of the id of this node.
	/// </summary>
	public string GetValueText()
	{
		// This reads the same attribute that GetTokenList seeds from and OnTokenListChanged writes
		// to.
		return PropertyAccessor.Z(this, CharsetKeywords.U);
	}

	public void SetValueText(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.U, value, false);
	}

	/// <summary>
	/// Gets or sets the value of the title of this node.
	/// </summary>
	public string GetDefaultText()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.eA);
	}

	public void SetDefaultText(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.eA, value, false);
	}

	public string GetTextValue()
	{
		return c0Fgu();
	}

	public NodeScope GetScope()
	{			
		return m_scope;
	}

	/// <summary>
	/// Sets the scope for this element.
	/// </summary>
	/// <param name="scope">The scope to use.</param>
	public void SetScope(NodeScope scope)
	{			
		m_scope = scope;
	}

	/// <summary>
	/// Gets the previous sibling element node.
	/// </summary>
	public IElement GetPreviousElementSibling()
	{
		IContainerNode parent = U();

		if (parent != null)
		{
			bool flag = false;

			// Scans the parent's children from last to first and sets the flag on reaching this
			// element; the next element found after that is the previous sibling. Example:
			// children [text, B, this, D] gives index 3 D (flag not yet set), then index 2 this
			// (flag set), then index 1 B, which is returned.
			for (int i = parent.jyk().bCFgZ() - 1; i >= 0; --i)
			{
				if (parent.jyk()[i] == this)
				{
					flag = true;
				}
				else if (flag && (parent.jyk()[i] is IElement))
				{
					return (IElement)parent.jyk()[i];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Gets the next sibling element node.
	/// </summary>		
	public IElement GetNextElementSibling()
	{
		IContainerNode parent = U();

		if (parent != null)
		{
			// Mirror of the previous scan, going forward. Children [A, this, text, D] give D,
			// because the text node at index 2 is not an IElement.
			int i = parent.jyk().bCFgZ();
			bool flag = false;

			for (int j = 0; j < i; ++j)
			{
				if (parent.jyk()[j] == this)
				{
					flag = true;
				}
				else if (flag && (parent.jyk()[j] is IElement))
				{
					return (IElement)parent.jyk()[j];
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Gets the child element node count (no other child nodes included).
	/// </summary>
	public int CountElementChildren()
	{
		ChildCollection4 nodes = jyk();
		int i = nodes.bCFgZ();
		int result = 0;

		// Only children whose kind reports NodeKind4.Element are counted. The first/last
		// element-child methods test for IElement instead.
		for (int j = 0; j < i; j++)
		{
			//skip everything else except nodes of type "Element"
			//see also http://www.w3.org/TR/ElementTraversal/#interface-element
			if (nodes[j].c0FgZ() == NodeKind4.Element)
				result++;
		}

		return result;
	}

	/// <summary>
	/// Returns a list of direct child element nodes (no other child nodes 
	/// included - so effectively the same as .childNodes, except that only 
	/// element nodes are contained). 
	/// See also http://www.w3.org/TR/ElementTraversal/#interface-element
	/// </summary>
	public IHtmlCollection<IElement> GetChildElements()
	{
		// The collection is created with a null filter and cached in m_localElements.
		return m_localElements ?? (m_localElements = new NodeList3<IElement>(this, false, (Func<IElement, bool>)null));
	}

	/// <summary>
	/// Gets the first element child node.
	/// </summary>
	/// <returns>Returns the IElement instance. Returns null, if the node does not have an element child node.</returns>
	public IElement GetFirstElementChild()
	{
		ChildCollection4 children = jyk();
		int count = children.bCFgZ();

		// Returns the first child, in child order, that is an IElement; null when none is.
		for (int i = 0; i < count; i++)
		{
			IElement result = children[i] as IElement;

			if (result != null)
				return result;
		}

		return null;
	}

	/// <summary>
	/// Gets the last element child node.
	/// </summary>
	/// <returns>Returns the IElement instance. Returns null, if the node does not have an element child node.</returns>
	public IElement GetLastElementChild()
	{
		ChildCollection4 children = jyk();

		// Same test as GetFirstElementChild, but starting from the end of the child collection.
		for (int i = children.bCFgZ() - 1; i >= 0; --i)
		{
			IElement result = children[i] as IElement;

			if (result != null)				
				return result;				
		}

		return null;
	}	

	/// <summary>
	/// Gets the markup of the children.
	/// </summary>
	public string GetInnerMarkup()
	{
		// Serializes only the child collection, so the element's own tag is not included.
		// GetOuterMarkup serializes the element itself.
		return SerializationExtensions.ToText((Element4)jyk());
	}

	/// <summary>
	/// Sets the markup of the children.
	/// </summary>
	public void SetInnerMarkup(string html)
	{
		// The markup becomes a ValueChange with this element as its context, and Z(..., false)
		// then applies it.
		Z(new ValueChange(this, html), false);
	}

	/// <summary>
	/// Gets the markup of the element.
	/// </summary>
	public string GetOuterMarkup()
	{
		return SerializationExtensions.ToText((Element4)this);
	}

	/// <summary>
	/// Replaces the element with the given markup.
	/// </summary>
	public void ReplaceWith(string html)
	{
		IContainerNode parent = U();

		if (parent != null)
		{
			// A document parent is rejected. A fragment parent is swapped for a new
			// TextAnnotation, which then acts as the parent for the steps below.
			switch (parent.c0FgZ())
			{
				case NodeKind4.Document:
					throw new DomException(ExceptionCode.NoModificationAllowed);
				case NodeKind4.DocumentFragment:
					parent = new TextAnnotation(jyl(), null);
					break;
			}
		}

		// Throws NotSupported when there is no parent or the chosen parent is not an ElementBase2.
		ElementBase2 newChild = parent as ElementBase2 ?? throw new DomException(ExceptionCode.NotSupported);

		// The new content is inserted at this element's current index before this element is
		// detached with c0Fgu, so the index NodeFinder.huz finds is still valid.
		newChild.Z(NodeFinder.huz(newChild, this),
			new ValueChange(newChild, html));

		((IContainerNode)newChild).c0Fgu(this);
	}

	yC IElement.Attributes
	{
		get
		{
			return m_attributes;
		}
	}

	public bool HasFocus()
	{
		// False when jyl() is null; otherwise true only if the node from kwm() is this same
		// element.
		return (jyl()?.kwm() == this);
	}
	#endregion Public properties

	#region Protected methods

	/// <summary>
	/// Updates the document state for the element and raises the related event.
	/// </summary>
	protected void NotifyConnection(bool connected)
	{
		// Without a document nothing is recorded and no event is dispatched.
		ContainerHandle document = jyl();

		if (document == null)
			return;

		// The work is queued through ExecuteAsync, so the document update and the event happen
		// later, not within this call.
		ComponentExtensions.ExecuteAsync(document, () =>
		{
			if (connected)
			{
				// Connecting registers this element with the document and then dispatches the
				// TextKey27 event to IStateTarget listeners.
				document.Z((IElement)this);

				ListenerRegistry.Z<IStateTarget>(this, (IStateTarget evt) =>
				{
					evt.Z(StringConstants.TextKey27, false, false);
				}, (Settings)null);
			}
			else
			{
				// Disconnecting clears the document's entry and then dispatches TextKey09.
				document.Z((IElement)null);

				ListenerRegistry.Z<IStateTarget>(this, (IStateTarget evt) =>
				{
					evt.Z(StringConstants.TextKey09, false, false);
				}, (Settings)null);
			}
		});
	}

	#endregion Protected methods

	#region Public methods

	/// <summary>
	/// Attaches a listener list to this element.
	/// </summary>
	public ListenerList AttachShadow(ListenerOptions options = default(ListenerOptions))
	{
		// Elements whose local name is in Defaults2.U9 can never get a listener list.
		if (Defaults2.U9.Contains(m_localName))
			throw new DomException(ExceptionCode.NotSupported);

		// A second call on the same element throws InvalidState, so each element has at most one
		// list.
		if (GetListeners() != null)
			throw new DomException(ExceptionCode.InvalidState);

		ListenerRegistration worker = new ListenerRegistration(this, options);
		// The new registration is stored in the static table, so GetListeners returns it from now
		// on.
		s_listeners.u(this, worker);

		return worker;
	}

	/// <summary>
	/// Gets the first element matching the given selectors, or null if no such element exists.
	/// </summary>
	/// <param name="selectors">The selectors to look for.</param>
	/// <returns>Returns the element IElement instance. Returns null, if no such element exists.</returns>
	public IElement SelectElement(string selectors)
	{
		// Searches this element's child collection with this element passed as the scope; FindItem
		// returns null when nothing matches.
		return TreeExtensions.FindItem((Container2)jyk(), selectors, this);
	}

	/// <summary>
	/// Gets the list of all children (recursively) matching the given selectors.
	/// </summary>
	/// <param name="selectors">The selectors to look for.</param>
	/// <returns>Returns the gathered child list.</returns>		
	public IHtmlCollection<IElement> SelectAllElements(string selectors)
	{
		// Same scope as SelectElement, but all matches are returned.
		return TreeExtensions.FindItemsIn((Container2)jyk(), selectors, this);
	}

	/// <summary>
	/// Gets the list of elements selected by the given path.
	/// </summary>
	/// <param name="path">The path to look for.</param>
	/// <returns>Returns the collected child list.</returns>		
	public IHtmlCollection<IElement> GetElementsByPath(string path)
	{
		return TreeExtensions.SelectByPath((Container2)jyk(), path);
	}

	/// <summary>
	/// Gets the list of all tags with the given local name.
	/// </summary>
	/// <param name="localName">Local name of elements.</param>
	/// <returns>Returns the collected node list.</returns>		
	public IHtmlCollection<IElement> GetElementsByTag(string localName)
	{
		// Matches the local name only. GetElementsByTagNs also checks the namespace.
		return TreeExtensions.SelectByName(jyk(), localName);
	}

	/// <summary>
	/// Gets the list of all tags with the given namespace and local name.
	/// </summary>
	/// <param name="namespaceUri">The namespace URI of elements.</param>
	/// <param name="localName">Local name of elements.</param>
	/// <returns>Returns the collected node list.</returns>		
	public IHtmlCollection<IElement> GetElementsByTagNs(string namespaceUri, string localName)
	{
		return TreeExtensions.SelectByNameAndTag((Container2)jyk(), namespaceUri, localName);
	}

	/// <summary>
	/// Checks if the element matches the given selector.
	/// </summary>
	/// <param name="selectorText">The selector text.</param>
	/// <returns>Returns true, if the element matches.</returns>
	public bool MatchesSelector(string selectorText)
	{			
		// The selector is parsed by the ParserBase from the document session, and a null parse
		// result throws Syntax. Otherwise the filter is tested against this element, which is also
		// passed as the scope.
		return (GetItems().Get<ParserBase>()
			.uLFgZ(selectorText) ?? 
			throw new DomException(ExceptionCode.Syntax))
			.iTFgZ(this, this);
	}

	/// <summary>
	/// Gets the closest element (in the hierarchy, starting with this one) matching
	/// the given selector (or null).
	/// </summary>
	/// <param name="selectorText">The selector text, e.g. body.</param>
	public IElement FindClosest(string selectorText)
	{
		IFilter selector = GetItems().Get<ParserBase>()
			.uLFgZ(selectorText) ??
			throw new DomException(ExceptionCode.Syntax);

		// Walks from this element up through each parent until one matches the filter or no parent
		// is left. The element tested is also the scope for each test.
		for (IElement current = this; current != null; current = ((Container)current).U)
			if (selector.iTFgZ(current, current))
				return current;
		
		return null;
	}

	/// <summary>
	/// Tells if the element has the specified attribute.
	/// </summary>
	public bool HasAttribute(string name)
	{
		// Same name normalization as GetAttribute, SetAttribute and RemoveAttribute, so all four
		// use one key.
		if (IntConverter.Z(m_namespaceUri, NameOptions.Z))
			name = IntConverter.Z(name);

		return m_attributes.FindByName(name) != null;
	}

	/// <summary>
	/// Tells if the element has the specified attribute.
	/// </summary>
	public bool HasAttribute(string namespaceUri, string localName)
	{
		// An empty namespace counts as null, so "" and null find the same attribute.
		if (String.IsNullOrEmpty(namespaceUri))
			namespaceUri = null;

		return m_attributes.FindByKeys(namespaceUri, localName) != null;
	}

	/// <summary>
	/// Returns the specified attribute's value.
	/// </summary>
	/// <param name="name">The name of the attribute.</param>
	public string GetAttribute(string name)
	{
		if (IntConverter.Z(m_namespaceUri, NameOptions.Z))
			name = IntConverter.Z(name);

		// Returns null both when the attribute is absent and when the found item's value C is
		// null.
		return m_attributes.FindByName(name)?.C;
	}

	/// <summary>
	/// Retrieves the specified attribute's value.
	/// </summary>
	/// <param name="namespaceUri">Can be null or the namespace URI of the attribute to retrieve.</param>
	/// <param name="localName">Name of the attribute to retrieve.</param>
	public string GetAttribute(string namespaceUri, string localName)
	{
		if (String.IsNullOrEmpty(namespaceUri))
			namespaceUri = null;

		return m_attributes.FindByKeys(namespaceUri, localName)?.C;
	}

	/// <summary>
	/// Sets the value of a named attribute of this element. If the value is null, the attribute is removed.
	/// </summary>
	public void SetAttribute(string name, string value)
	{
		// A null value deletes the attribute instead of storing it, and it skips the name check
		// below.
		if (value != null)
		{
			// The name is checked before it is normalized, and an invalid name throws
			// InvalidCharacter.
			if (!XmlCharExtensions.IsXmlName(name))
				throw new DomException(ExceptionCode.InvalidCharacter);

			if (IntConverter.Z(m_namespaceUri, NameOptions.Z))
				name = IntConverter.Z(name);

			PropertyAccessor.Z(this, name, value, false);
		}
		else
		{
			RemoveAttribute(name);
		}
	}

	/// <summary>
	/// Sets the value of an attribute of this element with qualified namespace and name. If the value is null, then the attribute is removed.
	/// </summary>
	public void SetAttributeNs(string namespaceUri, string qualifiedName, string value)
	{
		if (value != null)
		{
			// Splits the qualified name into prefix and local name and may change namespaceUri
			// through the ref parameter.
			IContainerNode.Z(qualifiedName, ref namespaceUri, out string prefix, out string localName);

			// Replace puts the new attribute in place of an existing one rather than adding a
			// second one.
			m_attributes.Replace(new XmlAttribute(prefix, localName, value, namespaceUri));
		}
		else
		{
			RemoveAttributeNs(namespaceUri, qualifiedName);
		}
	}

	/// <summary>
	/// Sets a new attribute for the element.
	/// </summary>
	/// <param name="attribute">Inserts an attribute for this element.</param>
	public void AddAttribute(XmlAttribute attribute)
	{
		// Adds directly to the collection, with no name check and no normalization.
		m_attributes.Add(attribute);
	}

	/// <summary>
	/// Removes the specified named attribute.
	/// </summary>
	public bool RemoveAttribute(string name)
	{
		if (IntConverter.Z(m_namespaceUri, NameOptions.Z))
			name = IntConverter.Z(name);

		// True only if an attribute with the normalized name existed and was removed.
		return m_attributes.RemoveNamed(name) != null;
	}

	/// <summary>
	/// Removes the attribute of this element.
	/// </summary>
	/// <param name="namespaceUri">Can be null or the namespace URI of the attribute.</param>
	/// <param name="localName">Local name of the attribute.</param>
	public bool RemoveAttributeNs(string namespaceUri, string localName)
	{
		if (String.IsNullOrEmpty(namespaceUri))
			namespaceUri = null;

		return m_attributes.RemoveByKeysQuiet(namespaceUri, localName) != null;
	}

	/// <summary>
	/// Inserts the specified nodes before the others.
	/// </summary>
	public void Prepend(params Container[] nodes)
	{
		// Prepend, Append, Before, After, Replace and Remove all delegate the tree change to the
		// NodeOps helpers.
		NodeOps.jxr(this, nodes);
	}

	/// <summary>
	/// Appends the specified nodes after the others.
	/// </summary>
	public void Append(params Container[] nodes)
	{
		NodeOps.u(this, nodes);
	}

	public override bool Equals(Container other)
	{
		IElement node = other as IElement;

		// Two elements are equal only if the other is an IElement with a matching namespace and
		// matching attributes according to AttributeMatcher, and the base comparison also agrees.
		return node != null &&
			IntConverter.Z(GetNamespaceUri(), node.C) &&
			AttributeMatcher.Z((yC)m_attributes, node.Attributes) &&
			base.Equals(other);
	}

	/// <summary>
	/// Inserts the specified nodes before the element.
	/// </summary>
	public void Before(params Container[] nodes)
	{
		NodeOps.C(this, nodes);
	}

	/// <summary>
	/// Inserts the specified nodes after the element.
	/// </summary>
	public void After(params Container[] nodes)
	{
		NodeOps.y(this, nodes);
	}

	/// <summary>
	/// Replaces the element with the specified nodes.
	/// </summary>
	public void Replace(params Container[] nodes)
	{
		NodeOps.U(this, nodes);
	}

	/// <summary>
	/// Removes the node from its parent node.
	/// </summary>
	public void Remove()
	{
		NodeOps.Z(this);
	}
	
	/// <summary>
	/// Inserts an adjacent node to the element's position.
	/// </summary>
	public void InsertAdjacentHtml(InsertPosition position, string html)
	{
		ElementBase2 referenceNode;

		// Inside positions use this element as the parsing context. Outside positions need the
		// parent, which must be an ElementBase2 or a DomException is thrown.
		if (position == InsertPosition.AfterBegin || position == InsertPosition.BeforeEnd)
			referenceNode = this;
		else
			referenceNode = U() as ElementBase2 ?? throw new DomException(ResourceStringDecoder.GetString(508166349));
			

		ValueChange newNode = new ValueChange(referenceNode, html);

		switch (position)
		{
			case InsertPosition.BeforeBegin:
				U().c0FgZ(newNode, this);
				break;
			case InsertPosition.AfterEnd:
				// Inserts at the index just after this element. If this element is at index 2, the
				// new node goes to index 3.
				U().Z(NodeFinder.huz(U(), this) + 1, newNode);
				break;
			case InsertPosition.AfterBegin:
				// Index 0 places the new content before all existing children.
				Z(0, newNode);
				break;
			case InsertPosition.BeforeEnd:
				((IContainerNode)this).c0FgZ(newNode);
				break;
		}			
	}

	#endregion Public methods

	#region Internal methods

	/// <inheritdoc/>
	public override IContainerNode CloneNode(ContainerHandle owner, bool deep)
	{
		// The copy is a NamedReference built from this element's local name, prefix and namespace,
		// together with the value from c0FgZ().
		NamedReference result = new NamedReference(owner, GetLocalName(), m_prefix, m_namespaceUri, ((IContainerNode)this).c0FgZ());
		// CopyTo copies the base state and the attributes, then notifies the attribute setters.
		CopyTo((ElementBase2)result, owner, deep);
		return result;
	}

	internal virtual void NotifyAttributeListeners()
	{
		LinkedItemCollection attributes = m_attributes;

		// With no attributes the session is never queried.
		if (attributes.Count() > 0)
		{				
			// Every IAttributeSetter registered in the session receives each attribute's local
			// name and value.
			IEnumerable<IAttributeSetter> setters = GetItems().GetAll<IAttributeSetter>();

			foreach (ChildNode2 attribute in attributes)
			{
				string localName = attribute.Z;
				string content = attribute.C;

				foreach (IAttributeSetter setter in setters)
					setter.SetAttribute(this, localName, content);
			}
		}
	}

	internal void FireEvent(string localName, string namespaceUri, string oldValue, string newValue)
	{
		// Only attributes without a namespace reach the attribute setters.
		if (namespaceUri == null)
		{
			foreach (IAttributeSetter setter in GetItems().GetAll<IAttributeSetter>())
				setter.SetAttribute(this, localName, newValue);
		}

		// State updates run for every attribute change, with the old value included, whether or
		// not a namespace was given.
		ComponentExtensions.UpdateStates(jyl(), TagBuilder.CreateAffixed(this, localName, namespaceUri, oldValue));
	}

	internal void NotifyValueChanged(string value)
	{
		// Pushes a new value into the token list; does nothing when the list has not been created.
		m_tokenList?.eAFgZ(value);
	}

	#endregion Internal methods

	#region Protected methods

	protected void SetAttributeInternal(string name, string value)
	{
		// Passes true as the last argument, whereas the public setters pass false.
		PropertyAccessor.Z(this, name, value, true);
	}
	
	protected sealed override string ReadValue(string name)
	{
		// Both sealed readers hand the name to PropertyAccessor together with this element.
		return PropertyAccessor.u((IElement)this, name);
	}

	protected sealed override string ReadName(string name)
	{
		return PropertyAccessor.Z((IElement)this, name);
	}

	protected void CopyTo(ElementBase2 target, ContainerHandle owner, bool deep)
	{
		base.Z(target, owner, deep);
		
		foreach (ChildNode2 a in m_attributes)
		{
			// Each attribute is copied into a new XmlAttribute, so the target never shares
			// attribute objects with this element.
			XmlAttribute att = new XmlAttribute(a.U, a.Z, a.C, a.y);
			target.m_attributes.Add(att);
		}

		// Runs after all attributes are copied, so the setters see the full set.
		target.NotifyAttributeListeners();
	}

	#endregion Protected methods

	#region Private methods
	private void OnTokenListChanged(string value)
	{
		// Token list edits are stored back into the attribute the list was seeded from.
		SetAttributeInternal(CharsetKeywords.U, value);
	}

	#endregion Private methods
}
