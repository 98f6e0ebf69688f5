internal sealed partial class PlaneScaler
{
	/// <summary>
	/// Per-component state indexed by component number; all four arrays hold ten entries, so at
	/// most ten components fit.
	/// </summary>
	private PlaneScaler.ScaleMode[] modes = new PlaneScaler.ScaleMode[10];

	/// <summary>
	/// Output rows each component fills per row group; Scale multiplies this by the group index to
	/// find where to write.
	/// </summary>
	private int[] outputRowGroups = new int[10];

	/// <summary>
	/// Column and row expansion factors, set only for the Integral mode.
	/// </summary>
	private byte[] horizontalExpand = new byte[10];

	private byte[] verticalExpand = new byte[10];

	private ImageData image;

	/// <summary>
	/// Set when any component uses a smoothing mode; read through NeedsPostFilter.
	/// </summary>
	private bool needsPostFilter;

	public PlaneScaler(ImageData source)
	{
		image = source;
		needsPostFilter = false;
		if (source.UsesCcir601Sampling)
		{
			((Controller)source).RaiseError(ErrorCode.Ccir601NotImplemented);
		}
		bool smoothingSupported = true;
		for (int component = 0; component < source.ComponentCount; component++)
		{
			LayerInfo info = source.Components()[component];
			// Group sizes scale the component's sampled size by the image's minimum scaled size.
			// For example, Right() 1, Column 8 and a minimum of 8 give 1, and with
			// MaxHorizontalFactor 2 that is a 2:1 horizontal ratio.
			int horizontalGroup = info.Right() * info.Column / image.MinHorizontalScaledSize;
			int verticalGroup = info.Bottom() * info.Row / image.MinVerticalScaledSize;
			int horizontalInput = image.MaxHorizontalFactor;
			int verticalInput = image.MaxVerticalFactor;
			outputRowGroups[component] = verticalGroup;
			// Equal input and output sizes mean a straight copy, or a smoothing pass when a
			// smoothing factor is set.
			if (horizontalInput == horizontalGroup && verticalInput == verticalGroup)
			{
				if (source.SmoothingFactor != 0)
				{
					modes[component] = PlaneScaler.ScaleMode.FullSizeSmooth;
					needsPostFilter = true;
				}
				else
				{
					modes[component] = PlaneScaler.ScaleMode.FullSize;
				}
			}
			else if (horizontalInput == horizontalGroup * 2 && verticalInput == verticalGroup)
			{
				// Two input columns per output column with equal rows; this mode has no smoothing
				// form, so smoothingSupported is cleared.
				smoothingSupported = false;
				modes[component] = PlaneScaler.ScaleMode.H2V1;
			}
			else if (horizontalInput == horizontalGroup * 2 && verticalInput == verticalGroup * 2)
			{
				if (source.SmoothingFactor != 0)
				{
					// Two-by-two reduction has a smoothing form, which also sets the post-filter
					// flag.
					modes[component] = PlaneScaler.ScaleMode.H2V2Smooth;
					needsPostFilter = true;
				}
				else
				{
					modes[component] = PlaneScaler.ScaleMode.H2V2;
				}
			}
			else if (horizontalInput % horizontalGroup == 0 && verticalInput % verticalGroup == 0)
			{
				// Any other whole-number ratio averages boxes; for example, max factors 4 and 2
				// over groups of 1 store expansions of 4 and 2.
				smoothingSupported = false;
				modes[component] = PlaneScaler.ScaleMode.Integral;
				horizontalExpand[component] = (byte)(horizontalInput / horizontalGroup);
				verticalExpand[component] = (byte)(verticalInput / verticalGroup);
			}
			else
			{
				((Controller)source).RaiseError(ErrorCode.FractionalSamplingNotImplemented);
			}
		}
		// Smoothing that some component cannot apply is only traced, not raised as an error, so
		// scaling goes on without it.
		if (source.SmoothingFactor != 0 && !smoothingSupported)
		{
			((Controller)source).Trace(0, ErrorCode.SmoothingNotImplemented);
		}
	}

	public void Scale(byte[][][] input, int inputRow, byte[][][] output, int outputRowGroup)
	{
		for (int component = 0; component < image.ComponentCount; component++)
		{
			// Each component writes at its own row offset: with a row group of 1, group index 3
			// writes output row 3, while a group of 2 writes row 6.
			int outputRow = outputRowGroup * outputRowGroups[component];
			switch (modes[component])
			{
			case PlaneScaler.ScaleMode.FullSizeSmooth:
				FullSizeSmoothDownsample(component, input[component], inputRow, output[component], outputRow);
				break;
			case PlaneScaler.ScaleMode.FullSize:
				FullSizeDownsample(component, input[component], inputRow, output[component], outputRow);
				break;
			case PlaneScaler.ScaleMode.H2V1:
				H2V1Downsample(component, input[component], inputRow, output[component], outputRow);
				break;
			case PlaneScaler.ScaleMode.H2V2Smooth:
				H2V2SmoothDownsample(component, input[component], inputRow, output[component], outputRow);
				break;
			case PlaneScaler.ScaleMode.H2V2:
				H2V2Downsample(component, input[component], inputRow, output[component], outputRow);
				break;
			case PlaneScaler.ScaleMode.Integral:
				IntegralDownsample(component, input[component], inputRow, output[component], outputRow);
				break;
			}
		}
	}

	public bool NeedsPostFilter()
	{
		return needsPostFilter;
	}

	/// <summary>
	/// Averages blocks of hExpand by vExpand input pixels with rounding; a 2 by 2 block summing 10
	/// with bias 2 gives 12 / 4 = 3.
	/// </summary>
	private void IntegralDownsample(int component, byte[][] input, int inputRow, byte[][] output, int outputRow)
	{
		LayerInfo info = image.Components()[component];
		int outputCols = info.SpacingY() * info.Column;
		int hExpand = horizontalExpand[info.Top()];
		// Pads the input rows on the right first, so the last block reads copies of the edge pixel
		// instead of values past the image width.
		ExpandRightEdge(input, inputRow, image.MaxVerticalFactor, image.ImageWidth, outputCols * hExpand);
		int vExpand = verticalExpand[info.Top()];
		int pixelCount = hExpand * vExpand;
		int bias = pixelCount / 2;
		int inRow = 0;
		int outRow = 0;
		while (inRow < image.MaxVerticalFactor)
		{
			int outCol = 0;
			int inCol = 0;
			while (outCol < outputCols)
			{
				int sum = 0;
				for (int v = 0; v < vExpand; v++)
				{
					for (int h = 0; h < hExpand; h++)
					{
						sum += input[inputRow + inRow + v][inCol + h];
					}
				}
				output[outputRow + outRow][outCol] = (byte)((sum + bias) / pixelCount);
				outCol++;
				inCol += hExpand;
			}
			inRow += vExpand;
			outRow++;
		}
	}

	private void FullSizeDownsample(int component, byte[][] input, int inputRow, byte[][] output, int outputRow)
	{
		// Copies the rows unchanged, then pads the copy, not the input, out to the component's
		// column count.
		ArrayCopy.CopyRows(input, inputRow, output, outputRow, image.MaxVerticalFactor, image.ImageWidth);
		LayerInfo info = image.Components()[component];
		ExpandRightEdge(output, outputRow, image.MaxVerticalFactor, image.ImageWidth, info.SpacingY() * info.Column);
	}

	private void H2V1Downsample(int component, byte[][] input, int inputRow, byte[][] output, int outputRow)
	{
		LayerInfo info = image.Components()[component];
		int outputCols = info.SpacingY() * info.Column;
		ExpandRightEdge(input, inputRow, image.MaxVerticalFactor, image.ImageWidth, outputCols * 2);
		for (int row = 0; row < image.MaxVerticalFactor; row++)
		{
			// Bias alternates 0 and 1 per column, so rounding goes down and then up; a pair of 3
			// and 4 yields 3 in one column and 4 in the next.
			int bias = 0;
			int inCol = 0;
			for (int outCol = 0; outCol < outputCols; outCol++)
			{
				output[outputRow + row][outCol] = (byte)(input[inputRow + row][inCol] + input[inputRow + row][inCol + 1] + bias >> 1);
				bias ^= 1;
				inCol += 2;
			}
		}
	}

	private void H2V2Downsample(int component, byte[][] input, int inputRow, byte[][] output, int outputRow)
	{
		LayerInfo info = image.Components()[component];
		int outputCols = info.SpacingY() * info.Column;
		ExpandRightEdge(input, inputRow, image.MaxVerticalFactor, image.ImageWidth, outputCols * 2);
		int inRow = 0;
		int outRow = 0;
		while (inRow < image.MaxVerticalFactor)
		{
			// Bias alternates between 1 and 2 (1 xor 3); a four-pixel sum of 6 gives 1 and then 2
			// in adjacent columns.
			int bias = 1;
			int inCol = 0;
			for (int outCol = 0; outCol < outputCols; outCol++)
			{
				output[outputRow + outRow][outCol] = (byte)(input[inputRow + inRow][inCol] + input[inputRow + inRow][inCol + 1] + input[inputRow + inRow + 1][inCol] + input[inputRow + inRow + 1][inCol + 1] + bias >> 2);
				bias ^= 3;
				inCol += 2;
			}
			inRow += 2;
			outRow++;
		}
	}

	private void H2V2SmoothDownsample(int component, byte[][] input, int inputRow, byte[][] output, int outputRow)
	{
		LayerInfo info = image.Components()[component];
		int outputCols = info.SpacingY() * info.Column;
		// Smoothing reads one row above and one row below each pair. Padding therefore covers
		// MaxVerticalFactor plus two rows starting at inputRow - 1, and the caller must supply
		// those context rows.
		ExpandRightEdge(input, inputRow - 1, image.MaxVerticalFactor + 2, image.ImageWidth, outputCols * 2);
		// Fixed-point weights with 16 fractional bits. Four members at 16384 - 80s plus twenty
		// neighbor units at 16s (edge neighbors count twice, corners once) always total 65536.
		// With s = 0 the result is the plain four-pixel average.
		int memberScale = 16384 - image.SmoothingFactor * 80;
		int neighborScale = image.SmoothingFactor * 16;
		int inRow = 0;
		int outRow = 0;
		while (inRow < image.MaxVerticalFactor)
		{
			// The first column has no left neighbor, so the pair's own left pixels stand in for
			// column -1.
			int outCol = 0;
			int in0 = 0;
			int in1 = 0;
			int above = 0;
			int below = 0;
			int memberSum = input[inputRow + inRow][in0] + input[inputRow + inRow][in0 + 1] + input[inputRow + inRow + 1][in1] + input[inputRow + inRow + 1][in1 + 1];
			int neighborSum = input[inputRow + inRow - 1][above] + input[inputRow + inRow - 1][above + 1] + input[inputRow + inRow + 2][below] + input[inputRow + inRow + 2][below + 1] + input[inputRow + inRow][in0] + input[inputRow + inRow][in0 + 2] + input[inputRow + inRow + 1][in1] + input[inputRow + inRow + 1][in1 + 2];
			neighborSum += neighborSum;
			neighborSum += input[inputRow + inRow - 1][above] + input[inputRow + inRow - 1][above + 2] + input[inputRow + inRow + 2][below] + input[inputRow + inRow + 2][below + 2];
			memberSum = memberSum * memberScale + neighborSum * neighborScale;
			// Adding 32768 before shifting right by 16 rounds to the nearest value.
			output[outputRow + outRow][outCol] = (byte)(memberSum + 32768 >> 16);
			outCol++;
			in0 += 2;
			in1 += 2;
			above += 2;
			below += 2;
			// Middle columns take true neighbors from column -1 and column +2 of each pair.
			for (int count = outputCols - 2; count > 0; count--)
			{
				memberSum = input[inputRow + inRow][in0] + input[inputRow + inRow][in0 + 1] + input[inputRow + inRow + 1][in1] + input[inputRow + inRow + 1][in1 + 1];
				neighborSum = input[inputRow + inRow - 1][above] + input[inputRow + inRow - 1][above + 1] + input[inputRow + inRow + 2][below] + input[inputRow + inRow + 2][below + 1] + input[inputRow + inRow][in0 - 1] + input[inputRow + inRow][in0 + 2] + input[inputRow + inRow + 1][in1 - 1] + input[inputRow + inRow + 1][in1 + 2];
				neighborSum += neighborSum;
				neighborSum += input[inputRow + inRow - 1][above - 1] + input[inputRow + inRow - 1][above + 2] + input[inputRow + inRow + 2][below - 1] + input[inputRow + inRow + 2][below + 2];
				memberSum = memberSum * memberScale + neighborSum * neighborScale;
				output[outputRow + outRow][outCol] = (byte)(memberSum + 32768 >> 16);
				outCol++;
				in0 += 2;
				in1 += 2;
				above += 2;
				below += 2;
			}
			// The last column likewise reuses the pair's right pixels in place of column +2.
			memberSum = input[inputRow + inRow][in0] + input[inputRow + inRow][in0 + 1] + input[inputRow + inRow + 1][in1] + input[inputRow + inRow + 1][in1 + 1];
			neighborSum = input[inputRow + inRow - 1][above] + input[inputRow + inRow - 1][above + 1] + input[inputRow + inRow + 2][below] + input[inputRow + inRow + 2][below + 1] + input[inputRow + inRow][in0 - 1] + input[inputRow + inRow][in0 + 1] + input[inputRow + inRow + 1][in1 - 1] + input[inputRow + inRow + 1][in1 + 1];
			neighborSum += neighborSum;
			neighborSum += input[inputRow + inRow - 1][above - 1] + input[inputRow + inRow - 1][above + 1] + input[inputRow + inRow + 2][below - 1] + input[inputRow + inRow + 2][below + 1];
			memberSum = memberSum * memberScale + neighborSum * neighborScale;
			output[outputRow + outRow][outCol] = (byte)(memberSum + 32768 >> 16);
			inRow += 2;
			outRow++;
		}
	}

	private void FullSizeSmoothDownsample(int component, byte[][] input, int inputRow, byte[][] output, int outputRow)
	{
		LayerInfo info = image.Components()[component];
		int outputCols = info.SpacingY() * info.Column;
		ExpandRightEdge(input, inputRow - 1, image.MaxVerticalFactor + 2, image.ImageWidth, outputCols);
		// Weights for a 3 by 3 window: the center gets 65536 - 512s and each of the eight
		// neighbors gets 64s, which again total 65536.
		int memberScale = 65536 - image.SmoothingFactor * 512;
		int neighborScale = image.SmoothingFactor * 64;
		for (int row = 0; row < image.MaxVerticalFactor; row++)
		{
			int outCol = 0;
			int inCol = 0;
			int above = 0;
			int below = 0;
			// colSum holds the three pixels of the current column. The neighbor sum adds the
			// previous column, the current column minus its center, and the next column, giving
			// the eight neighbors.
			int colSum = input[inputRow + row - 1][above] + input[inputRow + row + 1][below] + input[inputRow + row][inCol];
			above++;
			below++;
			int memberSum = input[inputRow + row][inCol];
			inCol++;
			int nextColSum = input[inputRow + row - 1][above] + input[inputRow + row + 1][below] + input[inputRow + row][inCol];
			// At the left edge the current column stands in for the missing previous column.
			int neighborSum = colSum + (colSum - memberSum) + nextColSum;
			memberSum = memberSum * memberScale + neighborSum * neighborScale;
			output[outputRow + row][outCol] = (byte)(memberSum + 32768 >> 16);
			outCol++;
			int lastColSum = colSum;
			colSum = nextColSum;
			for (int count = outputCols - 2; count > 0; count--)
			{
				memberSum = input[inputRow + row][inCol];
				inCol++;
				above++;
				below++;
				nextColSum = input[inputRow + row - 1][above] + input[inputRow + row + 1][below] + input[inputRow + row][inCol];
				neighborSum = lastColSum + (colSum - memberSum) + nextColSum;
				memberSum = memberSum * memberScale + neighborSum * neighborScale;
				output[outputRow + row][outCol] = (byte)(memberSum + 32768 >> 16);
				outCol++;
				lastColSum = colSum;
				colSum = nextColSum;
			}
			memberSum = input[inputRow + row][inCol];
			// At the right edge the current column stands in for the missing next column.
			neighborSum = lastColSum + (colSum - memberSum) + colSum;
			memberSum = memberSum * memberScale + neighborSum * neighborScale;
			output[outputRow + row][outCol] = (byte)(memberSum + 32768 >> 16);
		}
	}

	private static void ExpandRightEdge(byte[][] rows, int startRow, int rowCount, int inputCols, int outputCols)
	{
		// Copies each row's last real pixel into the extra columns; with 5 input and 8 output
		// columns, columns 5 to 7 get the value at column 4. Nothing is written when the output is
		// not wider.
		int padding = outputCols - inputCols;
		if (padding <= 0)
		{
			return;
		}
		for (int row = startRow; row < startRow + rowCount; row++)
		{
			byte edge = rows[row][inputCols - 1];
			for (int col = 0; col < padding; col++)
			{
				rows[row][inputCols + col] = edge;
			}
		}
	}
}
