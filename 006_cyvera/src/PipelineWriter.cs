/*
 * Moves image rows from a source through a converter into caller output, in a stage chosen by
 * SetState. Direct reads straight into output. Converting reads up to one block into a scratch
 * block and converts it out. Collecting fills a whole-image buffer one block at a time and runs
 * the converter with no output array. Replaying converts rows from that buffer. SetState must be
 * called before Write, and Collect and Replay need the buffered constructor path.
 */
using System;

internal sealed partial class PipelineWriter
{
	private Stage stage;

	private ImageHeader header;

	private ChunkedBuffer<byte> buffer;

	private byte[][] rows;

	private int blockRows;

	private int rowIndex;

	private int rowOffset;

	public PipelineWriter(ImageHeader header, bool buffered)
	{
		this.header = header;
		if (!header.UsesBuffer)
		{
			return;
		}
		blockRows = header.BlockRows;
		if (buffered)
		{
			buffer = ImageReader.CreateBuffer(header.Width * header.Components, ArrayCopy.RoundUp(header.Height, blockRows));
			buffer.Register(header);
		}
		else
		{
			rows = ImageReader.AllocateRows(header.Width * header.Components, blockRows);
		}
	}

	public void SetState(WriteMode mode)
	{
		switch (mode)
		{
		case WriteMode.Normal:
			if (header.UsesBuffer)
			{
				stage = Stage.Converting;
				if (rows == null)
				{
					// In buffered mode the scratch block is the first block of the buffer.
					rows = buffer?.GetRows(0, blockRows);
				}
			}
			else
			{
				stage = Stage.Direct;
			}
			break;
		case WriteMode.Collect:
			if (buffer == null)
			{
				((ImageReader)header).Fail(ErrorCode.InvalidState);
			}
			stage = Stage.Collecting;
			break;
		case WriteMode.Replay:
			if (buffer == null)
			{
				((ImageReader)header).Fail(ErrorCode.InvalidState);
			}
			stage = Stage.Replaying;
			break;
		default:
			((ImageReader)header).Fail(ErrorCode.InvalidState);
			break;
		}
		// Every mode change restarts at block 0, row offset 0.
		rowIndex = (rowOffset = 0);
	}

	public void Write(RowBuffer[] input, ref int inputIndex, int inputCount, byte[][] output, ref int outputIndex, int outputCount)
	{
		switch (stage)
		{
		case Stage.Converting:
			WriteConverted(input, ref inputIndex, inputCount, output, ref outputIndex, outputCount);
			break;
		case Stage.Collecting:
			Collect(input, ref inputIndex, inputCount, ref outputIndex);
			break;
		case Stage.Direct:
			header.Source.Read(input, ref inputIndex, inputCount, output, ref outputIndex, outputCount);
			break;
		case Stage.Replaying:
			Replay(output, ref outputIndex, outputCount);
			break;
		default:
			((ImageReader)header).Fail(ErrorCode.UnexpectedStage);
			break;
		}
	}

	private void WriteConverted(RowBuffer[] input, ref int inputIndex, int inputCount, byte[][] output, ref int outputIndex, int outputCount)
	{
		// At most one block per call: asking for 10 rows with 4-row blocks reads and converts 4,
		// then outputIndex advances by the rows actually read.
		int count = outputCount - outputIndex;
		if (count > blockRows)
		{
			count = blockRows;
		}
		int read = 0;
		header.Source.Read(input, ref inputIndex, inputCount, rows, ref read, count);
		header.Converter.Convert(rows, 0, output, outputIndex, read);
		outputIndex += read;
	}

	private void Collect(RowBuffer[] input, ref int inputIndex, int inputCount, ref int outputIndex)
	{
		// A new block is fetched only at a block boundary, so a partial read resumes at rowOffset
		// on the next call.
		if (rowOffset == 0)
		{
			rows = buffer.GetRows(rowIndex, blockRows);
		}
		int previous = rowOffset;
		header.Source.Read(input, ref inputIndex, inputCount, rows, ref rowOffset, blockRows);
		if (rowOffset > previous)
		{
			int count = rowOffset - previous;
			header.Converter.Convert(rows, previous, null, 0, count);
			// outputIndex counts the rows collected even though nothing is written to output.
			outputIndex += count;
		}
		if (rowOffset >= blockRows)
		{
			rowIndex += blockRows;
			rowOffset = 0;
		}
	}

	private void Replay(byte[][] output, ref int outputIndex, int outputCount)
	{
		if (rowOffset == 0)
		{
			rows = buffer.GetRows(rowIndex, blockRows);
		}
		int count = blockRows - rowOffset;
		int available = outputCount - outputIndex;
		if (count > available)
		{
			count = available;
		}
		// The count is capped by the rest of the block, the output space and the rows left in the
		// image. With height 10, 4-row blocks and rowIndex 8, at most 2 rows are emitted, so
		// padding past the image height never reaches output.
		available = header.Height - rowIndex;
		if (count > available)
		{
			count = available;
		}
		header.Converter.Convert(rows, rowOffset, output, outputIndex, count);
		outputIndex += count;
		rowOffset += count;
		if (rowOffset >= blockRows)
		{
			rowIndex += blockRows;
			rowOffset = 0;
		}
	}
}
