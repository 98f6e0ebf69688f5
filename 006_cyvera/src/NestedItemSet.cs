/*
 * Enumerates the jd items under the owner's fhd container, looking one level into nested Wd
 * children. A direct child that is a Wd has its own children scanned, and only the jd ones are
 * yielded. A direct child that is a jd is yielded as it is, and anything else is skipped. The
 * outer and inner enumerators stay open across yields and are disposed innermost first, at the
 * end, on early disposal, or when a step throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class NestedItemSet : hC, IHtmlCollection<jd>, IEnumerable<jd>, IEnumerable
{
	private sealed class NestedItemEnumerator : IEnumerable<jd>, IEnumerable, IEnumerator<jd>, IDisposable, IEnumerator
	{
		/// <summary>
		/// State 1 means paused inside a Wd's children and 2 means paused at a direct child. States
		/// -4 and -3 mark the same two positions while a step runs.
		/// </summary>
		private int state;
		private readonly int initialThreadId;
		internal NestedItemSet owner;
		private IEnumerator<Container> outer;
		private IEnumerator<Container> inner;
		private jd current;

		[DebuggerHidden]
		public NestedItemEnumerator(int state)
		{
			this.state = state;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			int previous = this.state;
			// States -4 and 1 have both enumerators open, while -3 and 2 have only the outer one.
			if (previous == -4 || previous == -3 || previous == 1 || previous == 2)
			{
				try
				{
					if (previous == -4 || previous == 1)
					{
						this.DisposeInner();
					}
				}
				finally
				{
					this.DisposeOuter();
				}
			}

			this.outer = null;
			this.inner = null;
			this.state = -2;
		}

		bool IEnumerator.MoveNext()
		{
			bool completed = false;
			try
			{
				NestedItemSet owner = this.owner;
				bool inInner = false;
				switch (this.state)
				{
				case 0:
					this.state = -1;
					this.outer = ((Container)owner.fhd).C.GetEnumerator();
					this.state = -3;
					break;
				case 1:
					this.state = -4;
					inInner = true;
					break;
				case 2:
					this.state = -3;
					break;
				default:
					completed = true;
					return false;
				}

				while (true)
				{
					if (inInner)
					{
						while (this.inner.MoveNext())
						{
							// Inside a Wd only jd children are yielded; a Wd found at this level
							// is not descended into.
							jd item = this.inner.Current as jd;
							if (item != null)
							{
								this.current = item;
								this.state = 1;
								completed = true;
								return true;
							}
						}

						// When a Wd's children run out, its enumerator is closed and the scan
						// resumes with the next direct child.
						this.DisposeInner();
						this.inner = null;
						inInner = false;
					}

					if (!this.outer.MoveNext())
					{
						break;
					}

					Container node = this.outer.Current;
					Wd nested = node as Wd;
					// The Wd test comes first, so a child that is also a jd is expanded rather
					// than yielded itself.
					if (nested != null)
					{
						this.inner = ((Container)nested).C.GetEnumerator();
						this.state = -4;
						inInner = true;
					}
					else if (node is jd)
					{
						this.current = (jd)node;
						this.state = 2;
						completed = true;
						return true;
					}
				}

				this.DisposeOuter();
				this.outer = null;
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

		private void DisposeOuter()
		{
			this.state = -1;
			if (this.outer != null)
			{
				this.outer.Dispose();
			}
		}

		private void DisposeInner()
		{
			this.state = -3;
			if (this.inner != null)
			{
				this.inner.Dispose();
			}
		}

		jd IEnumerator<jd>.Current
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
		IEnumerator<jd> IEnumerable<jd>.GetEnumerator()
		{
			NestedItemEnumerator enumerator;
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				enumerator = this;
			}
			else
			{
				enumerator = new NestedItemEnumerator(0);
				enumerator.owner = this.owner;
			}

			return enumerator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<jd>)this).GetEnumerator();
		}
	}
}
