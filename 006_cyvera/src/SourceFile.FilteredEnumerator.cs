/*
 * Lazily yields the controls from the owner's GetItems().Z() sequence that can be edited and are
 * not state-marked. The source enumerator opens on the first MoveNext and stays open across
 * yields. It is disposed when it runs out, when the caller disposes early, or when a step throws.
 * Each control is tested at the moment it is reached, so changes made during the loop affect only
 * controls not yet visited.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class SourceFile : BaseRequest, rU, LayoutRect, IElement, Container, Settings, Element4, IParentNode, IChildNode, ISiblingNavigation, yS
{
	private sealed class FilteredEnumerator : IEnumerable<StatefulControl>, IEnumerable, IEnumerator<StatefulControl>, IDisposable, IEnumerator
	{
		private int state;
		private readonly int initialThreadId;
		internal SourceFile owner;
		private IEnumerator<StatefulControl> items;
		private StatefulControl current;

		[DebuggerHidden]
		public FilteredEnumerator(int state)
		{
			this.state = state;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			int previous = this.state;
			// States -3 and 1 mean the source enumerator is open and must be disposed.
			if (previous == -3 || previous == 1)
			{
				this.DisposeItems();
			}

			this.items = null;
			this.state = -2;
		}

		bool IEnumerator.MoveNext()
		{
			bool completed = false;
			try
			{
				SourceFile owner = this.owner;
				switch (this.state)
				{
				case 0:
					this.state = -1;
					// The source is fetched only at the first step, so each enumeration sees the
					// owner's items as they are at that moment.
					this.items = owner.GetItems().Z();
					this.state = -3;
					break;
				case 1:
					this.state = -3;
					break;
				default:
					completed = true;
					return false;
				}

				while (this.items.MoveNext())
				{
					StatefulControl control = this.items.Current;
					// Controls that fail either test are skipped without ending the loop.
					if (control.CanEdit() && !control.IsStateMarked())
					{
						this.current = control;
						this.state = 1;
						completed = true;
						return true;
					}
				}

				this.DisposeItems();
				this.items = null;
				completed = true;
				return false;
			}
			finally
			{
				if (!completed)
				{
					((IDisposable)this).Dispose();
				}
			}
		}

		private void DisposeItems()
		{
			this.state = -1;
			if (this.items != null)
			{
				this.items.Dispose();
			}
		}

		StatefulControl IEnumerator<StatefulControl>.Current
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
		IEnumerator<StatefulControl> IEnumerable<StatefulControl>.GetEnumerator()
		{
			FilteredEnumerator enumerator;
			// Reuse happens only for an unused instance on its creating thread. Otherwise a fresh
			// enumerator bound to the same owner is returned.
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				enumerator = this;
			}
			else
			{
				enumerator = new FilteredEnumerator(0);
				enumerator.owner = this.owner;
			}

			return enumerator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<StatefulControl>)this).GetEnumerator();
		}
	}
}
