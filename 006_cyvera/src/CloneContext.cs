/*
 * Holds the state of one copy of objects from a source document into a different target document.
 * It keeps the mode, a pair map from source components to their target counterparts, and string
 * and bookmark-range maps for callers. Translate checks the pair map first. Depending on the mode,
 * it then tries to reuse an existing target object. Otherwise it asks the component to copy itself
 * with this context.
 */
using System;
using System.Collections.Generic;

internal sealed class CloneContext
{
	public CloneContext(DocumentModel source, DocumentModel target, CloneOption mode)
	{
		// Both documents are required and must differ; otherwise the constructor throws.
		if (source == null || target == null)
		{
			throw new ArgumentNullException();
		}
		if (source == target)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508131051));
		}
		this.sourceDocument = source;
		this.targetDocument = target;
		this.mode = mode;
		this.stringMap = new Dictionary<string, string>();
		this.objectMap = new Dictionary<BookmarkRange, BookmarkRange>();
		this.pairMap = new CloneContext.ScopedPairComparer(source, target);
	}

	public CloneContext(DocumentModel source, DocumentModel target) : this(source, target, 0)
	{
	}

	public DocumentModel GetSourceScope()
	{
		return this.sourceDocument;
	}

	public DocumentModel GetTargetScope()
	{
		return this.targetDocument;
	}

	public CloneOption GetMode()
	{
		return this.mode;
	}

	public void SetMode(CloneOption mode)
	{
		this.mode = mode;
	}

	public IDictionary<DocumentComponent, DocumentComponent> GetPairMap()
	{
		return this.pairMap;
	}

	internal Dictionary<string, string> GetStringMap()
	{
		return this.stringMap;
	}

	internal Dictionary<BookmarkRange, BookmarkRange> GetObjectMap()
	{
		return this.objectMap;
	}

	/// <summary>
	/// Mode 0 looks up a target object by component.iwj() and reuses it only when its W8FgZ()
	/// matches. Mode 2 scans the whole target context for an Equals match, once per uncached call.
	/// Any other mode, or no match, falls through to component.W8FgZ(this).
	/// </summary>
	internal DocumentComponent Translate(DocumentComponent component)
	{
		DocumentComponent result;
		if (this.GetPairMap().TryGetValue(component, out result))
		{
			return result;
		}
		switch (this.GetMode())
		{
		case 0:
		{
			result = this.GetTargetScope().GetContext().Z(component.iwj());
			DocumentComponent candidate = result;
			if (candidate != null && candidate.W8FgZ() == component.W8FgZ())
			{
				// Recording the pair makes repeat calls return the same target object without
				// another lookup.
				this.GetPairMap()[component] = result;
				return result;
			}
			break;
		}
		case (CloneOption)2:
		{
			foreach (DocumentComponent existing in this.GetTargetScope().GetContext())
			{
				if (component.Equals(existing))
				{
					this.GetPairMap()[component] = existing;
					return existing;
				}
			}
			break;
		}
		}
		return component.W8FgZ(this);
	}

	private DocumentModel sourceDocument;

	private DocumentModel targetDocument;

	private CloneOption mode;

	private CloneContext.ScopedPairComparer pairMap;

	private Dictionary<string, string> stringMap;

	private readonly Dictionary<BookmarkRange, BookmarkRange> objectMap;

	/// <summary>
	/// Supplies IsEntryValid to ValidatedDictionary. It is true only when the key belongs to the
	/// source document, the value belongs to the target, and both give equal W8FgZ() results.
	/// </summary>
	private sealed class ScopedPairComparer : ValidatedDictionary<DocumentComponent, DocumentComponent>
	{
		public ScopedPairComparer(DocumentModel source, DocumentModel target) : base(false, null)
		{
			this.source = source;
			this.target = target;
		}

		protected override bool IsEntryValid(DocumentComponent key, DocumentComponent value)
		{
			return key.iwl() == this.source && value.iwl() == this.target && key.W8FgZ() == value.W8FgZ();
		}

		private DocumentModel source;

		private DocumentModel target;
	}
}
