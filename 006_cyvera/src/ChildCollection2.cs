/*
 * Defines a struct view over a child collection and a transform. It enumerates nested elements and
 * removes those matching a predicate, optionally pruning parents left empty. Both removal
 * overloads walk with the C enumerator created with false, while plain enumeration creates it with
 * true.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed partial class ChildCollection2 : ICollection, IEnumerable, ICollection<Element2>, IEnumerable<Element2>
{
	public readonly struct NodeSet2 : IEnumerable<Element2>, IEnumerable
	{
		private readonly ChildCollection2 collection;
		private readonly Matrix transform;

		internal NodeSet2(ChildCollection2 collection, Matrix transform)
		{
			this.collection = collection;
			this.transform = transform;
		}

		public int RemoveWhere(Func<Element2, Matrix, bool> predicate, bool removeEmptyParents)
		{
			int removed;
			using (ChildCollection2.C enumerator = new ChildCollection2.C(this.collection, this.transform, false))
			{
				enumerator.MoveNext();
				Element2 element = enumerator.Current;
				// The matrix read with each element is the one passed to the predicate alongside
				// it.
				Matrix matrix = enumerator.Z();
				removed = 0;
				while (element != null)
				{
					// The enumerator stays one step ahead: it advances before the current element
					// is tested and possibly removed, so a removal does not disturb the walk. The
					// loop ends when Current comes back null.
					enumerator.MoveNext();
					if (predicate(element, matrix))
					{
						ChildCollection2 parent = element.iis();
						parent.Remove(element);
						removed++;
						if (removeEmptyParents)
						{
							// Pruning climbs through parents that are now empty, removing each
							// from its own parent. It stops at the collection this view was made
							// for, which is never removed. Example: removing the only child of a
							// group directly inside the root removes the group too, and the method
							// returns 2.
							while (parent != this.collection && parent.Count == 0)
							{
								ChildCollection2 grandParent = parent.Z().iis();
								grandParent.Remove(parent.Z());
								parent = grandParent;
								removed++;
							}
						}
					}

					element = enumerator.Current;
					matrix = enumerator.Z();
				}
			}

			return removed;
		}

		/// <summary>
		/// Same walk and pruning as the overload above, without passing the transform to the
		/// predicate.
		/// </summary>
		public int RemoveWhere(Func<Element2, bool> predicate, bool removeEmptyParents)
		{
			int removed;
			using (ChildCollection2.C enumerator = new ChildCollection2.C(this.collection, this.transform, false))
			{
				enumerator.MoveNext();
				Element2 element = enumerator.Current;
				removed = 0;
				while (element != null)
				{
					enumerator.MoveNext();
					if (predicate(element))
					{
						ChildCollection2 parent = element.iis();
						parent.Remove(element);
						removed++;
						if (removeEmptyParents)
						{
							while (parent != this.collection && parent.Count == 0)
							{
								ChildCollection2 grandParent = parent.Z().iis();
								grandParent.Remove(parent.Z());
								parent = grandParent;
								removed++;
							}
						}
					}

					element = enumerator.Current;
				}
			}

			return removed;
		}

		public ChildCollection2.C GetEnumerator()
		{
			return new ChildCollection2.C(this.collection, this.transform, true);
		}

		IEnumerator<Element2> IEnumerable<Element2>.GetEnumerator()
		{
			return new ChildCollection2.C(this.collection, this.transform, true);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new ChildCollection2.C(this.collection, this.transform, true);
		}
	}
}
