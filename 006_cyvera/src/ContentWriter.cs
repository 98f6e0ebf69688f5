/*
 * Holds a lazy sequence that splits an integer code into three byte values. The values are the
 * code shifted right by 6, by 3 and by 0, each masked with 7. GetEnumerator copies codeArgument
 * into code, so every enumeration starts from the stored argument.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal class ContentWriter
{
	private sealed class ByteStreamEnumerator : IEnumerable<byte>, IEnumerable, IEnumerator<byte>, IDisposable, IEnumerator
	{
		/// <summary>
		/// Value 0 means before the first value, 1 and 2 mean between values, and 3 means after the
		/// last. Value -1 marks a step in progress, and -2 a disposed or not yet handed out
		/// instance.
		/// </summary>
		private int state;
		private readonly int initialThreadId;
		private byte current;
		internal int code;
		internal int codeArgument;

		[DebuggerHidden]
		public ByteStreamEnumerator(int state)
		{
			this.state = state;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			this.state = -2;
		}

		bool IEnumerator.MoveNext()
		{
			switch (this.state)
			{
			case 0:
				this.state = -1;
				// Example: code 100 gives 100>>6 = 1 and 1 & 7 = 1, then 100>>3 = 12 and 12 & 7
				// = 4, then 100 & 7 = 4. The sequence is therefore 1, 4, 4.
				this.current = (byte)(this.code >> 6 & 7);
				this.state = 1;
				return true;
			case 1:
				this.state = -1;
				this.current = (byte)(this.code >> 3 & 7);
				this.state = 2;
				return true;
			case 2:
				this.state = -1;
				this.current = (byte)(this.code & 7);
				this.state = 3;
				return true;
			case 3:
				this.state = -1;
				return false;
			default:
				return false;
			}
		}

		byte IEnumerator<byte>.Current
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
		IEnumerator<byte> IEnumerable<byte>.GetEnumerator()
		{
			ByteStreamEnumerator enumerator;
			// This instance serves as its own enumerator only once, and only on the thread that
			// created it. Every other call gets a new enumerator, so two loops never share a
			// position.
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				enumerator = this;
			}
			else
			{
				enumerator = new ByteStreamEnumerator(0);
			}

			enumerator.code = this.codeArgument;
			return enumerator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<byte>)this).GetEnumerator();
		}
	}
}
