/*
 * A collection view over elements that are passed in or taken from a root's children or
 * descendants. It keeps no copy, so Count, the indexer and enumeration each walk the sequence
 * again and show the tree as it is at that moment. Count therefore costs a full pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

internal sealed class NodeList3<T> : IHtmlCollection<T>, IEnumerable<T>, IEnumerable where T : class, IElement {
	private readonly IEnumerable<T> items;

	public NodeList3(IEnumerable<T> items) {
		this.items = items;
	}

	public NodeList3(Container root, bool deep = true, Func<T, bool> filter = null) {
		this.items = TreeExtensions2.Descendants<T>(root, deep, filter);
	}

	public T this[int index] {
		get {
			return CoreExtensions.ElementAtOrThrow<T>(this.items, index);
		}
	}

	public T NamedItem(string name) {
		return TreeExtensions2.FirstByName<T>(this.items, name);
	}

	public int Count {
		get {
			return Enumerable.Count(this.items);
		}
	}

	public IEnumerator<T> GetEnumerator() {
		return this.items.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return this.items.GetEnumerator();
	}
}
