/*
 * Yields the running offset at the end of each glyph token along the shape's text, using the font
 * and scale found through owner.ksf().jbh(). The text is either one string or an array mixing
 * strings and numbers. Each token adds its weight times the scale and jzw(); each number moves the
 * offset back by a thousandth of its value under the same factors; other entries are skipped. The
 * part enumerator stays open between yields and is disposed at the end or on early disposal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

internal sealed partial class GeometryShape : ContentElement
{
	private sealed class AccumulatedValueEnumerator : IEnumerable<double>, IEnumerable, IEnumerator<double>, IDisposable, IEnumerator
	{
		private int state;
		private readonly int initialThreadId;
		internal GeometryShape owner;
		private FontFace font;
		private double scale;
		private double total;
		private IEnumerator<PdfObject> parts;
		private TextToken[] tokens;
		private int index;
		private TextToken token;
		private double current;

		[DebuggerHidden]
		public AccumulatedValueEnumerator(int state)
		{
			this.state = state;
			this.initialThreadId = Environment.CurrentManagedThreadId;
		}

		[DebuggerHidden]
		void IDisposable.Dispose()
		{
			int previous = this.state;
			if (previous == -3 || previous == 1)
			{
				this.DisposeParts();
			}

			this.font = null;
			this.parts = null;
			this.tokens = null;
			this.token = default(TextToken);
			this.state = -2;
		}

		bool IEnumerator.MoveNext()
		{
			bool completed = false;
			try
			{
				GeometryShape owner = this.owner;
				bool inTokens = false;
				switch (this.state)
				{
				case 0:
				{
					this.state = -1;
					this.font = owner.ksf().jbh().Z(out this.scale);
					// With no font the sequence is empty.
					if (this.font == null)
					{
						completed = true;
						return false;
					}

					// A zero scale is treated as 1.
					if (this.scale == 0.0)
					{
						this.scale = 1.0;
					}

					this.total = 0.0;
					PdfObject figure = ma.Z(owner.Figure());
					PdfString text = figure as PdfString;
					IEnumerable<PdfObject> sequence;
					if (text == null)
					{
						// Anything that is not a string is cast to an array of parts. A single
						// string is wrapped as a one-element sequence so both forms go through the
						// same loop.
						sequence = (PdfArray)figure;
					}
					else
					{
						sequence = new PdfObject[]
						{
							text
						};
					}

					this.parts = sequence.GetEnumerator();
					this.state = -3;
					break;
				}
				case 1:
				{
					this.state = -3;
					double spacing;
					// The gap after a token, jzu() plus jzv() for space tokens, both times jzw(),
					// is added only when the next value is requested. Each yielded offset
					// therefore excludes the gap that follows it, and the last token's gap is
					// added but never yielded.
					if (!this.token.IsSpace())
					{
						spacing = 0.0;
					}
					else
					{
						spacing = owner.ksf().jbh().jzv();
					}

					this.total += (owner.ksf().jbh().jzu() + spacing) * owner.ksf().jbh().jzw();
					this.token = default(TextToken);
					this.index++;
					inTokens = true;
					break;
				}
				default:
					completed = true;
					return false;
				}

				while (true)
				{
					if (inTokens)
					{
						if (this.index < this.tokens.Length)
						{
							this.token = this.tokens[this.index];
							// Example: with scale 1, jzw() 1 and jzu() 0, take a token of weight
							// 0.5, then the number 100, then a token of weight 0.6. The yielded
							// offsets are 0.5 and then 0.5 - 0.1 + 0.6 = 1.0.
							this.total += this.token.GetWeight() * this.scale * owner.ksf().jbh().jzw();
							this.current = this.total;
							this.state = 1;
							completed = true;
							return true;
						}

						this.tokens = null;
						inTokens = false;
					}

					if (!this.parts.MoveNext())
					{
						break;
					}

					PdfObject part = this.parts.Current;
					PdfString partText = part as PdfString;
					if (partText != null)
					{
						// The font's RVFgZ turns each string part into tokens, and index restarts
						// at zero for each part.
						this.tokens = this.font.RVFgZ(partText);
						this.index = 0;
						inTokens = true;
					}
					else
					{
						LiteralParser number = part as LiteralParser;
						if (number != null)
						{
							// A number shifts the offset against its sign: 250 with scale 2 and
							// jzw() 1 subtracts 0.5.
							this.total += -number.Z() / 1000.0 * this.scale * owner.ksf().jbh().jzw();
						}
					}
				}

				this.DisposeParts();
				this.parts = null;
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

		private void DisposeParts()
		{
			this.state = -1;
			if (this.parts != null)
			{
				this.parts.Dispose();
			}
		}

		double IEnumerator<double>.Current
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
		IEnumerator<double> IEnumerable<double>.GetEnumerator()
		{
			AccumulatedValueEnumerator enumerator;
			if (this.state == -2 && this.initialThreadId == Environment.CurrentManagedThreadId)
			{
				this.state = 0;
				enumerator = this;
			}
			else
			{
				enumerator = new AccumulatedValueEnumerator(0);
				enumerator.owner = this.owner;
			}

			return enumerator;
		}

		[DebuggerHidden]
		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IEnumerable<double>)this).GetEnumerator();
		}
	}
}
