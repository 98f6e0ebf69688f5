/*
 * Lazily produces the table-like groups laid out for the owning node. Each yielded GroupList holds
 * buckets, and each bucket holds one cell per laid-out item. The first MoveNext builds a
 * transform, opens a DisposableScope, runs the RectBuilder passes and takes an enumerator over the
 * resulting blocks; later calls convert one block each. The scope and the block enumerator stay
 * open between yields. They are released when the blocks run out, on early disposal, or when a
 * step throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal partial class LayoutNode2 : ContentElement
{
	private sealed class GroupEnumerator : IEnumerable<GroupList>, IEnumerable, IEnumerator<GroupList>, IDisposable, IEnumerator
	{
		private int state;
		private readonly int initialThreadId;
		internal LayoutNode2 owner;
		internal LayoutOptions options;
		/// <summary>
		/// options is the working copy, and optionsArgument keeps the value passed in;
		/// GetEnumerator copies it into options.
		/// </summary>
		internal LayoutOptions optionsArgument;
		private DisposableScope scope;
		private List<Fi>.Enumerator groups;
		private GroupList current;

		[DebuggerHidden]
		public GroupEnumerator(int state)
		{
			this.state = state;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			int previous = this.state;
			// State -3 means only the scope is open. States -4 and 1 mean the block enumerator is
			// open too, and it is closed before the scope.
			if (previous == -4 || previous == -3 || previous == 1)
			{
				try
				{
					if (previous == -4 || previous == 1)
					{
						this.DisposeGroups();
					}
				}
				finally
				{
					this.DisposeScope();
				}
			}

			this.scope = null;
			this.groups = default(List<Fi>.Enumerator);
			this.state = -2;
		}

		bool IEnumerator.MoveNext()
		{
			bool completed = false;
			try
			{
				LayoutNode2 owner = this.owner;
				switch (this.state)
				{
				case 0:
				{
					this.state = -1;
					// The null check runs on the first MoveNext, not when the sequence is created,
					// so a missing options object surfaces only once enumeration starts.
					if (this.options == null)
					{
						throw new ArgumentNullException(ResourceStringDecoder.GetString(508154704));
					}

					Matrix matrix;
					LayerElement layer = owner as LayerElement;
					DestinationObject destination = layer != null ? layer.Z() as DestinationObject : null;
					// When the owner is a layer whose Z() is a DestinationObject, that rotation is
					// combined with the node's ksg() matrix. Otherwise the node's matrix is used
					// as is.
					if (destination != null)
					{
						matrix = Matrix.Z(owner.ksg(), destination.GetRotationMatrix());
					}
					else
					{
						matrix = owner.ksg();
					}

					this.scope = new DisposableScope();
					// From here on the scope must be released if anything throws, and both the
					// finally block and Dispose read this state to do so.
					this.state = -3;
					LayoutContext context = LayoutContext.Z(owner, this.options.GetAlignment(), matrix, true, false, true, true, this.scope, null);
					// The three RectBuilder passes run in this order on the same context, and the
					// last one returns the list of blocks enumerated below.
					RectBuilder.Z(context);
					RectBuilder.Z(context, false, this.options.GetCachedHeight());
					this.groups = RectBuilder.Z(context, new LayoutNode(), this.options.GetCachedHeight()).GetEnumerator();
					this.state = -4;
					break;
				}
				case 1:
					this.state = -4;
					break;
				default:
					completed = true;
					return false;
				}

				if (this.groups.MoveNext())
				{
					Fi block = this.groups.Current;
					List<Bucket> buckets = new List<Bucket>();
					foreach (ItemGroup group in block.Z())
					{
						List<nV> cells = new List<nV>();
						foreach (Vi cell in group.GetItems())
						{
							// Cells where iwe() is true get a text range built from their placed
							// rectangle, plus the isy, irb and irc values. Other cells get an
							// empty range with the isy value and a span of 1 by 1.
							if (cell.iwe())
							{
								cells.Add(new nV(TextRange.CreateFromBlocks(owner, this.options, null, new PlacedRect[]
								{
									cell.iwd().iqx()
								}), cell.iwd().isy(), cell.iwd().irb(), cell.iwd().irc()));
							}
							else
							{
								cells.Add(new nV(TextRange.Z(), cell.iwd().isy(), 1, 1));
							}
						}

						buckets.Add(new Bucket(cells));
					}

					this.current = new GroupList(buckets);
					this.state = 1;
					completed = true;
					return true;
				}

				// Exhausting the blocks closes the block enumerator and then the scope, leaving
				// the enumerator finished.
				this.DisposeGroups();
				this.groups = default(List<Fi>.Enumerator);
				this.DisposeScope();
				completed = true;
				return false;
			}
			finally
			{
				// An exception leaves completed false, so disposal still closes whatever is open.
				if (!completed)
				{
					((IDisposable)this).Dispose();
				}
			}
		}

		private void DisposeScope()
		{
			this.state = -1;
			if (this.scope != null)
			{
				((IDisposable)this.scope).Dispose();
			}
		}

		private void DisposeGroups()
		{
			this.state = -3;
			this.groups.Dispose();
		}

		GroupList IEnumerator<GroupList>.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[DebuggerHidden]
		void IEnumerator.Reset()
		{
			throw new NotSupportedException();
		}

		object IEnumerator.Current
		{
			[DebuggerHidden]
			get
			{
				return this.current;
			}
		}

		[DebuggerHidden]
		IEnumerator<GroupList> IEnumerable<GroupList>.GetEnumerator()
		{
			GroupEnumerator enumerator;
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				enumerator = this;
			}
			else
			{
				enumerator = new GroupEnumerator(0);
				enumerator.owner = this.owner;
			}

			enumerator.options = this.optionsArgument;
			return enumerator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<GroupList>)this).GetEnumerator();
		}
	}
}
