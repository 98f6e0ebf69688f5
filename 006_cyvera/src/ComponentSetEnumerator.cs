/*
 * Builds a Component for every text node under each section and subsection of a document and hands
 * them out in order. The object is its own enumerator, so GetEnumerator returns the same position
 * and a second pass needs Reset first. The holders of all sections share one pair of maps, while
 * each subsection holder gets a fresh pair.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collection and enumerator for the components built from the text nodes of a document
/// </summary>
internal sealed class ComponentSetEnumerator : IEnumerable<Component>, IEnumerator<Component>, IDisposable {
	private readonly List<Component> components;
	private Component current;
	private int position;
	private bool released;
	private readonly bool updatable;

	public ComponentSetEnumerator(Document document, bool isUpdatable) {
		components = new List<Component>();
		released = false;
		updatable = isUpdatable;
		Reset();

		Dictionary<ScopeKey, int?[]>[] maps = new Dictionary<ScopeKey, int?[]>[] {
			new Dictionary<ScopeKey, int?[]>(),
			new Dictionary<ScopeKey, int?[]>()
		};
		foreach (Section section in document.anva()) {
			Collect(section.aoqs(), maps);

			foreach (SubSection subSection in section.aoqv()) {
				Collect(subSection.aowj(), new Dictionary<ScopeKey, int?[]>[] {
					new Dictionary<ScopeKey, int?[]>(),
					new Dictionary<ScopeKey, int?[]>()
				});
			}
		}
	}

	public bool MoveNext() {
		// Past the end, Current becomes null and stays so until Reset puts the position back to
		// -1.
		if (++position >= components.Count) {
			current = null;
			return false;
		}
		current = components[position];
		return true;
	}

	public void Reset() {
		position = -1;
		current = null;
	}

	public Component Current {
		get => current;
	}

	object IEnumerator.Current {
		get { return current; }
	}

	/// <summary>when disposing, clear all components and unlink them from their text nodes</summary>
	private void Release(bool disposing) {
		// Runs once. A finalizer call (disposing false) only marks the set released. Dispose also
		// clears each component's tgq and passes null to lqe on its anrk.
		if (released) {
			return;
		}
		if (disposing) {
			foreach (Component component in components) {
				component.tgq().Clear();
				component.anrk().lqe((Component) null);
			}
		}
		released = true;
	}

	void IDisposable.Dispose() {
		Release(true);
		GC.SuppressFinalize(this);
	}

	IEnumerator<Component> IEnumerable<Component>.GetEnumerator() {
		return this;
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return this;
	}

	/// <summary>create a component for every text node held by the holder</summary>
	private void Collect(NodeHolder holder, Dictionary<ScopeKey, int?[]>[] maps) {
		// A node whose amns() is non-null has that object's tgq cleared before the new component
		// is attached to the node through lqe.
		foreach (TextNode node in holder.EnumerateChildrenOfKinds(true, new NodeKind[] { NodeKind.Text }).Where(n => n is TextNode)) {
			if (node.amns() != null) {
				node.amns().tgq().Clear();
			}
			Component component = new Component(node, maps, updatable);
			node.lqe(component);
			components.Add(component);
		}
	}

	~ComponentSetEnumerator() {
		Release(false);
	}
}
