/// <summary>
/// Sets up and sequences the output passes of an image decode, keeping all stage objects on the
/// shared ImageHeader. The constructor does three things. It rejects an i other than 8, a
/// non-positive q, H or c, and an H*c product that overflows int. It fills a 1280-byte clamp table:
/// indices 0..511 are 0, 512..767 hold 0..255, and 768..1279 hold 255. It creates the stages, using
/// Xm for one pass and Pm for two passes when hfc is set. Advance either ends a dummy pass,
/// switching jA, TA and GA to final mode, or starts the next pass. It inserts a dummy pass first
/// when hfe and hfi allow, and then updates the progress counts in cfk.
/// </summary>
internal sealed class StreamPhaseController
{
	private ImageHeader header;

	private int passNumber;

	private bool isDummyPass;

	private bool usingMergedUpsample;

	private mm onePassQuantizer;

	private mm twoPassQuantizer;

	public StreamPhaseController(ImageHeader header)
	{
		this.header = header;
		SelectModules();
	}

	public void Advance()
	{
		if (isDummyPass)
		{
			isDummyPass = false;
			header.jA.mmFgZ(false);
			header.TA.SetState((Phase)2);
			header.GA.SetMode((Phase)2);
		}
		else
		{
			if (header.hfc && header.G == null)
			{
				if (header.hfe && header.hfi)
				{
					header.jA = twoPassQuantizer;
					isDummyPass = true;
				}
				else if (header.hfg)
				{
					header.jA = onePassQuantizer;
				}
				else
				{
					((Controller)header).Z((ErrorCode)39);
				}
			}
			header.QA.Z();
			header.KA.UpdateState();
			if (!header.hey)
			{
				header.rA.Reset();
				if (header.hfc)
				{
					header.jA.mmFgZ(isDummyPass);
				}
				header.TA.SetState((Phase)(isDummyPass ? 3 : 0));
				header.GA.SetMode((Phase)0);
			}
		}
		if (header.cfk != null)
		{
			ChangeNotifier notifier = header.cfk;
			notifier.SetSpacing(passNumber);
			notifier = header.cfk;
			notifier.SetOffset(passNumber + (isDummyPass ? 2 : 1));
			if (header.hew && !header.JA.lai())
			{
				ChangeNotifier progress = header.cfk;
				progress.SetOffset(progress.GetOffset() + (header.hfi ? 2 : 1));
			}
		}
	}

	public void SkipPass()
	{
		if (header.hfc)
		{
			header.jA.mmFgZ();
		}
		passNumber++;
	}

	public bool IsDone()
	{
		return isDummyPass;
	}

	private void SelectModules()
	{
		if (header.i != 8)
		{
			((Controller)header).Z((ErrorCode)12, new object[1] { header.i });
		}
		header.llr();
		PrepareRangeLimitTable();
		if (header.q <= 0 || header.H <= 0 || header.c <= 0)
		{
			((Controller)header).Z((ErrorCode)28);
		}
		long num = header.H * header.c;
		if ((int)num != num)
		{
			((Controller)header).Z((ErrorCode)59);
		}
		passNumber = 0;
		usingMergedUpsample = header.lmq();
		onePassQuantizer = null;
		twoPassQuantizer = null;
		if (!header.hfc || !header.hew)
		{
			header.hfg = (header.hfi = (header.hfh = false));
		}
		if (header.hfc)
		{
			if (header.hey)
			{
				((Controller)header).Z((ErrorCode)40);
			}
			if (header.c != 3)
			{
				header.hfg = true;
				header.hfh = (header.hfi = false);
				header.G = null;
			}
			else if (header.G != null)
			{
				header.hfh = true;
			}
			else if (header.hfe)
			{
				header.hfi = true;
			}
			else
			{
				header.hfg = true;
			}
			if (header.hfg)
			{
				header.jA = new Xm(header);
				onePassQuantizer = header.jA;
			}
			if (header.hfi || header.hfh)
			{
				header.jA = new Pm(header);
				twoPassQuantizer = header.jA;
			}
		}
		if (!header.hey)
		{
			if (usingMergedUpsample)
			{
				header.rA = new YCbCrConverter(header);
			}
			else
			{
				header.hA = new em(header);
				header.rA = new RowScaler(header);
			}
			header.TA = new PipelineWriter(header, header.hfi);
		}
		header.QA = new Nm(header);
		if (header.w)
		{
			header.nA = new lE(header);
		}
		else
		{
			header.nA = new ym(header);
		}
		bool flag = header.JA.lah() || header.hew;
		header.KA = new TileWalker(header, flag);
		if (!header.hey)
		{
			header.GA = new ChunkEncoder(header);
		}
		header.JA.u();
		if (header.cfk != null && !header.hew && header.JA.lah())
		{
			int num2 = ((!header.s) ? header.her : (2 + 3 * header.her));
			header.cfk.SetRows(0);
			header.cfk.SetColumns(header.MA * num2);
			header.cfk.SetSpacing(0);
			header.cfk.SetOffset(header.hfi ? 3 : 2);
			passNumber++;
		}
	}

	private void PrepareRangeLimitTable()
	{
		byte[] array = new byte[1280];
		int num = 512;
		header.eA = array;
		header.mA = num;
		for (int i = 0; i <= 255; i++)
		{
			array[num + i] = (byte)i;
		}
		for (int j = 256; j < 768; j++)
		{
			array[num + j] = byte.MaxValue;
		}
	}
}
