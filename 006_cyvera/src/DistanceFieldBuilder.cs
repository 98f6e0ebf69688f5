/*
 * Builds one integer grid per plane over a source rectangle by writing a level value into the
 * cells covered by that plane's shapes. It can then spread those values with a separable maximum
 * filter. TryComputeRow computes a plane's grid on its first request, caches whether anything was
 * covered, and copies a sub-rectangle of the grid into the region's int buffer. ComputeDistances
 * marks cells from mask, rectangle and circle shapes and, when the source asks for it, calls
 * Dilate. Dilate filters every row, then every column, then recurses into four sub-sources. The
 * grids and scratch buffers persist and are reused across calls.
 */
using System;

internal sealed class DistanceFieldBuilder : TM
{
	private LayerBase layer;

	/// <summary>
	/// Per-plane grids stored row by row with the source width as stride; cells that no shape
	/// covers hold 0.
	/// </summary>
	private int[][] distances;

	/// <summary>
	/// Window maxima for the even absolute positions of the line being filtered.
	/// </summary>
	private int[] evenBuffer;

	/// <summary>
	/// Window maxima for the odd absolute positions of the line being filtered.
	/// </summary>
	private int[] oddBuffer;

	/// <summary>
	/// Copy of one row or column with zero padding on both sides; allocated in ComputeDistances.
	/// </summary>
	private int[] lineBuffer;

	/// <summary>
	/// Set by ComputeDistances when any shape wrote at least one cell of the current plane.
	/// </summary>
	private bool hasCoverage;

	/// <summary>
	/// Coverage cached per plane, so later calls skip empty planes without computing them again.
	/// </summary>
	private bool[] planeCoverage;

	public DistanceFieldBuilder(gM[] shapes, int planeCount, LayerBase layer)
		: base(shapes, planeCount)
	{
		this.distances = new int[planeCount][];
		this.planeCoverage = new bool[planeCount];
		this.layer = layer;
	}

	/// <summary>
	/// Each plane's grid is computed at most once, guarded by base.C[plane]. The method returns
	/// false when that plane's computation found no covered cell.
	/// </summary>
	public override bool TryComputeRow(ImageRegion region, SourceModel source, int level, int plane)
	{
		int left = region.cxa;
		int top = region.u;
		int width = region.C;
		int height = region.y;
		int stride = source.k;
		int[] target = (int[])((ImageBuffer)region).RzFgZ();
		if (!base.C[plane])
		{
			ComputeDistances(source, level, plane);
			this.planeCoverage[plane] = this.hasCoverage;
			base.C[plane] = true;
		}
		if (!this.planeCoverage[plane])
		{
			return false;
		}
		int[] data = this.distances[plane];
		// Copies backwards from the region's bottom-right cell. With left 2, top 1, width 3,
		// height 2 and stride 10, the walk starts at grid index 24 and target index 5. After three
		// cells it moves back by stride minus width (7), from 21 to 14, which is the last cell of
		// the row above.
		int sourceIndex = (top + height - 1) * stride + left + width - 1;
		int targetIndex = width * height - 1;
		int skip = stride - width;
		for (int row = height; row > 0; row--)
		{
			for (int column = width; column > 0; column--)
			{
				target[targetIndex] = data[sourceIndex];
				sourceIndex--;
				targetIndex--;
			}
			sourceIndex -= skip;
		}
		return true;
	}

	public override string ToString()
	{
		return ResourceStringDecoder.GetString(508036549);
	}

	public override void ComputeDistances(SourceModel source, int level, int plane)
	{
		int originX = source.t;
		int originY = source.M;
		int width = source.k;
		int height = source.p;
		gM[] shapes = base.Z;
		int maxSide = ((width > height) ? width : height);
		// Reuses the plane's grid when it is large enough, clearing it so that uncovered cells
		// read as 0.
		if (this.distances[plane] == null || this.distances[plane].Length < width * height)
		{
			this.distances[plane] = new int[width * height];
		}
		else
		{
			int[] existing = this.distances[plane];
			for (int i = width * height - 1; i >= 0; i--)
			{
				existing[i] = 0;
			}
		}
		int[] data = this.distances[plane];
		// Each of the even and odd maxima needs at most half of the longer side, rounded up.
		if (this.evenBuffer == null || this.evenBuffer.Length < (maxSide + 1) / 2)
		{
			this.evenBuffer = new int[(maxSide + 1) / 2];
		}
		if (this.oddBuffer == null || this.oddBuffer.Length < (maxSide + 1) / 2)
		{
			this.oddBuffer = new int[(maxSide + 1) / 2];
		}
		this.hasCoverage = false;
		for (int s = shapes.Length - 1; s >= 0; s--)
		{
			// Only shapes assigned to this plane are drawn. Each writes the same level, so
			// overlapping shapes do not change the result.
			if (shapes[s].U != plane)
			{
				continue;
			}
			int value = level;
			if (shapes[s].u)
			{
				lz mask = shapes[s].Z;
				// The mask must have exactly the layer's width and height; the layer's position
				// places the mask in grid coordinates.
				if (this.layer.vvFgU() != mask.vvFgU() || this.layer.vvFgb() != mask.vvFgb())
				{
					throw new ArgumentException(ResourceStringDecoder.GetString(508036527));
				}
				int x0 = this.layer.vvFgm();
				int y0 = this.layer.vvFgk();
				int x1 = x0 + this.layer.vvFgU() - 1;
				int y1 = y0 + this.layer.vvFgb() - 1;
				if (x0 > originX + width || y0 > originY + height || x1 < originX || y1 < originY)
				{
					continue;
				}
				// Converts to grid coordinates. skipX and skipY record how many mask columns and
				// rows fall left of or above the grid, so a layer starting at x -3 gives skipX 3
				// and x0 0.
				x0 -= originX;
				x1 -= originX;
				y0 -= originY;
				y1 -= originY;
				int skipX = 0;
				int skipY = 0;
				if (x0 < 0)
				{
					skipX = -x0;
					x0 = 0;
				}
				if (y0 < 0)
				{
					skipY = -y0;
					y0 = 0;
				}
				// Clamps the span to the grid edge: with width 10, x0 8 and x1 12, spanX is 2.
				int spanX = ((x1 > width - 1) ? (width - x0) : (x1 + 1 - x0));
				int spanY = ((y1 > height - 1) ? (height - y0) : (y1 + 1 - y0));
				ImageRegion region = new ImageRegion();
				// Mask pixels equal to this value count as uncovered.
				int empty = -lz.fpl;
				int hits = 0;
				region.cxa = skipX;
				region.C = spanX;
				region.y = 1;
				int index = (y0 + spanY - 1) * width + x0 + spanX - 1;
				int skip = width - spanX;
				for (int row = spanY; row > 0; row--)
				{
					// Reads one mask row at a time, bottom to top, starting from the row offset by
					// skipY.
					region.u = skipY + row - 1;
					region = (ImageRegion)mask.HvFgZ(region, 0);
					int[] pixels = region.VzFgZ();
					for (int column = spanX; column > 0; column--)
					{
						if (pixels[column - 1] != empty)
						{
							data[index] = value;
							hits++;
						}
						index--;
					}
					index -= skip;
				}
				// Coverage is set only if some mask pixel inside the grid was not empty.
				if (hits != 0)
				{
					this.hasCoverage = true;
				}
				continue;
			}
			// Rectangle shapes have their top-left at (b, D), width t and height M. Any overlap
			// sets coverage before the clamped area is filled.
			if (shapes[s].C)
			{
				int x0 = shapes[s].b;
				int y0 = shapes[s].D;
				int x1 = shapes[s].t + x0 - 1;
				int y1 = shapes[s].M + y0 - 1;
				if (x0 <= originX + width && y0 <= originY + height && x1 >= originX && y1 >= originY)
				{
					this.hasCoverage = true;
					x0 -= originX;
					x1 -= originX;
					y0 -= originY;
					y1 -= originY;
					x0 = ((x0 < 0) ? 0 : x0);
					y0 = ((y0 < 0) ? 0 : y0);
					int spanX = ((x1 > width - 1) ? (width - x0) : (x1 + 1 - x0));
					int spanY = ((y1 > height - 1) ? (height - y0) : (y1 + 1 - y0));
					int index = (y0 + spanY - 1) * width + x0 + spanX - 1;
					int skip = width - spanX;
					for (int row = spanY; row > 0; row--)
					{
						for (int column = spanX; column > 0; column--)
						{
							data[index] = value;
							index--;
						}
						index -= skip;
					}
				}
				continue;
			}
			// Otherwise the shape is a circle around (e, m) with radius k. Every grid cell is
			// tested, and the strict comparison means radius 0 marks nothing.
			int centerX = shapes[s].e - originX;
			int centerY = shapes[s].m - originY;
			int radius = shapes[s].k;
			int cell = height * width - 1;
			for (int row = height - 1; row >= 0; row--)
			{
				for (int column = width - 1; column >= 0; column--)
				{
					if ((column - centerX) * (column - centerX) + (row - centerY) * (row - centerY) < radius * radius)
					{
						data[cell] = value;
						this.hasCoverage = true;
					}
					cell--;
				}
			}
		}
		// The line buffer holds the longer side plus the largest before-plus-after margin of
		// either kernel. If the first kernel's sums are 2+2 and 1+1 and the second kernel's
		// largest is 3, the buffer is maxSide + 4.
		if (source.Z)
		{
			Z6 first = source.BMFgu();
			Z6 second = source.BMFgZ();
			int margin = first.Z6FgU() + first.Z6Fgb();
			int firstOther = first.Z6FgD() + first.Z6Fgt();
			int secondMargin = second.Z6FgU() + second.Z6Fgb();
			int secondOther = second.Z6FgD() + second.Z6Fgt();
			margin = ((margin > firstOther) ? margin : firstOther);
			secondMargin = ((secondMargin > secondOther) ? secondMargin : secondOther);
			margin = ((margin > secondMargin) ? margin : secondMargin);
			this.lineBuffer = new int[maxSide + margin];
			// Filtering is skipped for a plane with no coverage, which leaves its grid all zero.
			if (this.hasCoverage)
			{
				this.Dilate(source, width, height, plane);
			}
		}
	}

	/// <summary>
	/// Runs a row pass with the BMFgZ kernel and a column pass with the BMFgu kernel over the
	/// sub-rectangle at (e, m). Each line is copied into the padded buffer. The maximum over a
	/// window is then taken for each even and each odd absolute position. Finally the line is
	/// rewritten with all even results first and all odd results after them.
	/// </summary>
	private void Dilate(SourceModel source, int stride, int rows, int plane)
	{
		int left = source.e;
		int top = source.m;
		int width = source.k;
		int height = source.p;
		int max = 0;
		int index = 0;
		int[] data = this.distances[plane];
		int[] even = this.evenBuffer;
		int[] odd = this.oddBuffer;
		int[] line = this.lineBuffer;
		int parity = 0;
		if (!source.Z)
		{
			return;
		}
		Z6 kernel = source.BMFgZ();
		int beforeA = kernel.Z6FgU();
		int beforeB = kernel.Z6FgD();
		int afterA = kernel.Z6Fgb();
		int afterB = kernel.Z6Fgt();
		int spanA = beforeA + afterA + 1;
		int spanB = beforeB + afterB + 1;
		// The parity of the x origin decides which local columns are absolute-even. With x origin
		// 0 and width 5, the evens are columns 0, 2 and 4 (evenLast 2) and the odds are 1 and 3
		// (oddLast 1). In every branch the two counts add up to the width.
		parity = source.t % 2;
		int evenLast;
		int oddLast;
		if (source.k % 2 == 0)
		{
			evenLast = width / 2 - 1;
			oddLast = evenLast;
		}
		else if (parity == 0)
		{
			evenLast = (width + 1) / 2 - 1;
			oddLast = width / 2 - 1;
		}
		else
		{
			oddLast = (width + 1) / 2 - 1;
			evenLast = width / 2 - 1;
		}
		int padBefore = ((beforeA > beforeB) ? beforeA : beforeB);
		int padAfter = ((afterA > afterB) ? afterA : afterB);
		// Padding cells are set to zero and the copies below never overwrite them, so positions
		// past the line's ends contribute 0.
		for (int pos = padBefore - 1; pos >= 0; pos--)
		{
			line[pos] = 0;
		}
		for (int pos = padBefore + width - 1 + padAfter; pos >= width; pos--)
		{
			line[pos] = 0;
		}
		// Starts one row past the last row, so the decrement at the top of the loop lands on that
		// row's last cell.
		int rowEnd = (top + height) * stride + left + width - 1;
		for (int row = height - 1; row >= 0; row--)
		{
			rowEnd -= stride;
			index = rowEnd;
			int pos = width - 1 + padBefore;
			for (int count = width; count > 0; count--)
			{
				line[pos] = data[index];
				index--;
				pos--;
			}
			// Even slot k covers columns parity+2k-beforeA through parity+2k+afterA, scanned
			// backwards. With beforeA and afterA both 1 and parity 0, slot 1 takes the maximum of
			// columns 1 to 3.
			int start = padBefore + parity + 2 * evenLast + afterA;
			for (int slot = evenLast; slot >= 0; slot--)
			{
				pos = start;
				for (int remaining = spanA; remaining > 0; remaining--)
				{
					int value = line[pos];
					if (value > max)
					{
						max = value;
					}
					pos--;
				}
				even[slot] = max;
				// The running maximum restarts at 0, so a window never yields less than 0.
				max = 0;
				start -= 2;
			}
			// Odd slots are centred on columns 1-parity+2k and use the second pair of widths.
			start = padBefore - parity + 2 * oddLast + 1 + afterB;
			for (int slot = oddLast; slot >= 0; slot--)
			{
				pos = start;
				for (int remaining = spanB; remaining > 0; remaining--)
				{
					int value = line[pos];
					if (value > max)
					{
						max = value;
					}
					pos--;
				}
				odd[slot] = max;
				max = 0;
				start -= 2;
			}
			// Writes the odd results into the right part of the row and the even results into the
			// left part.
			index = rowEnd;
			for (int slot = oddLast; slot >= 0; slot--)
			{
				data[index] = odd[slot];
				index--;
			}
			for (int slot = evenLast; slot >= 0; slot--)
			{
				data[index] = even[slot];
				index--;
			}
		}
		kernel = source.BMFgu();
		beforeA = kernel.Z6FgU();
		beforeB = kernel.Z6FgD();
		afterA = kernel.Z6Fgb();
		afterB = kernel.Z6Fgt();
		spanA = beforeA + afterA + 1;
		spanB = beforeB + afterB + 1;
		// Repeats the same procedure along columns, using the parity of the y origin and stepping
		// by stride.
		parity = source.M % 2;
		if (source.p % 2 == 0)
		{
			evenLast = height / 2 - 1;
			oddLast = evenLast;
		}
		else if (source.M % 2 == 0)
		{
			evenLast = (height + 1) / 2 - 1;
			oddLast = height / 2 - 1;
		}
		else
		{
			oddLast = (height + 1) / 2 - 1;
			evenLast = height / 2 - 1;
		}
		padBefore = ((beforeA > beforeB) ? beforeA : beforeB);
		padAfter = ((afterA > afterB) ? afterA : afterB);
		for (int pos = padBefore - 1; pos >= 0; pos--)
		{
			line[pos] = 0;
		}
		for (int pos = padBefore + height - 1 + padAfter; pos >= height; pos--)
		{
			line[pos] = 0;
		}
		// Begins one column past the last, so the decrement selects the last column of the bottom
		// row.
		int columnEnd = (top + height - 1) * stride + left + width;
		for (int column = width - 1; column >= 0; column--)
		{
			columnEnd--;
			index = columnEnd;
			int pos = height - 1 + padBefore;
			for (int count = height; count > 0; count--)
			{
				line[pos] = data[index];
				index -= stride;
				pos--;
			}
			int start = padBefore + parity + 2 * evenLast + afterA;
			for (int slot = evenLast; slot >= 0; slot--)
			{
				pos = start;
				for (int remaining = spanA; remaining > 0; remaining--)
				{
					int value = line[pos];
					if (value > max)
					{
						max = value;
					}
					pos--;
				}
				even[slot] = max;
				max = 0;
				start -= 2;
			}
			start = padBefore - parity + 2 * oddLast + 1 + afterB;
			for (int slot = oddLast; slot >= 0; slot--)
			{
				pos = start;
				for (int remaining = spanB; remaining > 0; remaining--)
				{
					int value = line[pos];
					if (value > max)
					{
						max = value;
					}
					pos--;
				}
				odd[slot] = max;
				max = 0;
				start -= 2;
			}
			index = columnEnd;
			for (int slot = oddLast; slot >= 0; slot--)
			{
				data[index] = odd[slot];
				index -= stride;
			}
			for (int slot = evenLast; slot >= 0; slot--)
			{
				data[index] = even[slot];
				index -= stride;
			}
		}
		// Repeats on four sub-sources; each call returns at once unless that source's Z is set.
		if (source.Z)
		{
			this.Dilate(source.TopRight(), stride, rows, plane);
			this.Dilate(source.BottomLeft(), stride, rows, plane);
			this.Dilate(source.BottomRight(), stride, rows, plane);
			this.Dilate(source.TopLeft(), stride, rows, plane);
		}
	}
}
