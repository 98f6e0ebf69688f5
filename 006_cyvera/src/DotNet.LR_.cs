using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Helpers for walking an element tree. They give filtered sequences of children or descendants,
/// find elements depth-first by id or by name attribute, and test a node's kind against a
/// NodeFilter bit mask. The sequences are lazy, so each enumeration walks the tree again.
/// </summary>
internal static class TreeExtensions2 {
	public static IEnumerable<T> Descendants<T>(this Container root, bool deep, Func<T, bool> filter) where T : class, Container {
		// A null filter accepts every node.
		filter = filter ?? (item => true);
		if (!deep) {
			return TreeExtensions2.DirectChildren<T>(root, filter);
		}

		return TreeExtensions2.AllDescendants<T>(root, filter);
	}

	/// <summary>
	/// Depth-first and pre-order: each element is tested before its children and the first match
	/// wins. Non-element nodes, and everything under them, are skipped.
	/// </summary>
	public static IElement FindByName(this Container2 nodes, string name) {
		for (int index = 0; index < nodes.Length; index++) {
			IElement element = nodes[index] as IElement;
			if (element != null) {
				if (IntConverter.AreEqual(element.Id, name)) {
					return element;
				}

				element = TreeExtensions2.FindByName(((Container)element).ChildNodes, name);
				if (element != null) {
					return element;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Uses the same walk as FindByName but compares the name attribute in no namespace. It appends
	/// every match, in tree order, to the caller's list and never clears it.
	/// </summary>
	public static void CollectByName(this Container2 nodes, string name, List<IElement> result) {
		for (int index = 0; index < nodes.Length; index++) {
			IElement element = nodes[index] as IElement;
			if (element != null) {
				if (IntConverter.AreEqual(element.GetAttributeNs(null, CharsetKeywords.NameAttribute), name)) {
					result.Add(element);
				}

				TreeExtensions2.CollectByName(((Container)element).ChildNodes, name, result);
			}
		}
	}

	/// <summary>
	/// A known node kind passes when its own flag bit is set; an unknown kind passes only when the
	/// filter is exactly All.
	/// </summary>
	public static bool HasFlag(this NodeFilter filter, Container node) {
		switch (node.NodeType) {
			case NodeKind4.Attribute:
				return (filter & NodeFilter.Attribute) == NodeFilter.Attribute;
			case NodeKind4.CDataSection:
				return (filter & NodeFilter.CDataSection) == NodeFilter.CDataSection;
			case NodeKind4.Comment:
				return (filter & NodeFilter.Comment) == NodeFilter.Comment;
			case NodeKind4.Document:
				return (filter & NodeFilter.Document) == NodeFilter.Document;
			case NodeKind4.DocumentFragment:
				return (filter & NodeFilter.DocumentFragment) == NodeFilter.DocumentFragment;
			case NodeKind4.DocumentType:
				return (filter & NodeFilter.DocumentType) == NodeFilter.DocumentType;
			case NodeKind4.Element:
				return (filter & NodeFilter.Element) == NodeFilter.Element;
			case NodeKind4.Entity:
				return (filter & NodeFilter.Entity) == NodeFilter.Entity;
			case NodeKind4.EntityReference:
				return (filter & NodeFilter.EntityReference) == NodeFilter.EntityReference;
			case NodeKind4.ProcessingInstruction:
				return (filter & NodeFilter.ProcessingInstruction) == NodeFilter.ProcessingInstruction;
			case NodeKind4.Notation:
				return (filter & NodeFilter.Notation) == NodeFilter.Notation;
			case NodeKind4.Text:
				return (filter & NodeFilter.Text) == NodeFilter.Text;
			default:
				return filter == NodeFilter.All;
		}
	}

	/// <summary>
	/// Two passes: an id match beats a name-attribute match, even one that comes earlier, so the
	/// items are enumerated twice.
	/// </summary>
	public static T FirstByName<T>(this IEnumerable<T> items, string name) where T : class, IElement {
		foreach (T item in items) {
			if (IntConverter.AreEqual(item.Id, name)) {
				return item;
			}
		}

		foreach (T item in items) {
			if (IntConverter.AreEqual(item.GetAttributeNs(null, CharsetKeywords.NameAttribute), name)) {
				return item;
			}
		}

		return default(T);
	}

	private static IEnumerable<T> AllDescendants<T>(this Container root, Func<T, bool> filter) where T : class, Container {
		return Enumerable.Where(Enumerable.OfType<T>(new DescendantWalker(root)), filter);
	}

	private static IEnumerable<T> DirectChildren<T>(this Container root, Func<T, bool> filter) where T : class, Container {
		for (int index = 0; index < root.ChildNodes.Length; index++) {
			T child = root.ChildNodes[index] as T;
			if (child != null && filter(child)) {
				yield return child;
			}
		}
	}
}
