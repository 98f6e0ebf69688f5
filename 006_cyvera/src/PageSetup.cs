/*
 * Holds one section's page layout: width and height, orientation, margins, page borders, columns,
 * numbering and related values, plus a shared table of standard paper sizes in millimetres.
 * Orientation and paper kind interact: SetOrientation swaps width and height, SetPaperKind fills
 * them according to the current orientation, and DetectPaperKind matches them back against the
 * table. CloneSetup produces an unattached copy.
 */
using System;
using System.Collections.Generic;

internal sealed class PageSetup : xk
{
	/// <summary>
	/// formatting and state must exist before ResetDefaults runs, since it resets the collection
	/// and calls Copy on the ContentBuilder.
	/// </summary>
	public PageSetup()
	{
		this.formatting = new BorderCollection(BorderSides.Outside);
		this.state = new ContentBuilder(this);
		this.ResetDefaults();
	}

	/// <summary>
	/// Each entry puts the shorter side first. Some kinds share a size: EnvelopeC5 and C5,
	/// EnvelopeC6 and C6, Tabloid and Ledger.
	/// </summary>
	static PageSetup()
	{
		PageSetup.paperSizes = new Dictionary<PaperKind, ColorRange>();
		PageSetup.paperSizes.Add(PaperKind.A0, new ColorRange(841.0, 1189.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A1, new ColorRange(594.0, 841.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A2, new ColorRange(420.0, 594.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A3, new ColorRange(297.0, 420.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A4, new ColorRange(210.0, 297.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A5, new ColorRange(148.0, 210.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A6, new ColorRange(105.0, 148.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.A7, new ColorRange(74.0, 105.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B0, new ColorRange(1000.0, 1414.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B1, new ColorRange(707.0, 1000.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B2, new ColorRange(500.0, 707.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B3, new ColorRange(353.0, 500.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B4, new ColorRange(250.0, 353.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B5, new ColorRange(176.0, 250.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B6, new ColorRange(125.0, 176.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.B7, new ColorRange(88.0, 125.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C0, new ColorRange(917.0, 1297.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C1, new ColorRange(648.0, 917.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C2, new ColorRange(458.0, 648.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C3, new ColorRange(324.0, 458.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C4, new ColorRange(229.0, 324.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C5, new ColorRange(162.0, 229.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C6, new ColorRange(114.0, 162.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.C7, new ColorRange(81.0, 114.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.EnvelopeC5, new ColorRange(162.0, 229.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.EnvelopeC6, new ColorRange(114.0, 162.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.EnvelopeDL, new ColorRange(110.0, 220.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.Executive, new ColorRange(184.1, 266.7, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.Tabloid, new ColorRange(279.0, 432.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.Legal, new ColorRange(216.0, 356.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.Letter, new ColorRange(216.0, 279.0, LengthUnit.Millimeter));
		PageSetup.paperSizes.Add(PaperKind.Ledger, new ColorRange(279.0, 432.0, LengthUnit.Millimeter));
	}

	internal Section2 GetOwner()
	{
		return this.owner;
	}

	/// <summary>
	/// A PageSetup belongs to one Section2 at a time. Attaching while already attached throws,
	/// while passing null detaches and is always allowed.
	/// </summary>
	internal void SetOwner(Section2 value)
	{
		if (value != null && this.owner != null)
		{
			throw new InvalidOperationException(ResourceStringDecoder.GetString(508132428));
		}
		this.owner = value;
	}

	public double GetScale()
	{
		return this.scale;
	}

	public void SetScale(double value)
	{
		this.scale = value;
	}

	public EZ GetMode()
	{
		return this.mode;
	}

	public void SetMode(EZ value)
	{
		this.mode = value;
	}

	public int GetColumnCount()
	{
		return this.columnCount;
	}

	public void SetColumnCount(int value)
	{
		this.columnCount = value;
	}

	public int GetStartNumber()
	{
		return this.startNumber;
	}

	/// <summary>
	/// Zero and negative values throw; ResetDefaults sets 1.
	/// </summary>
	public void SetStartNumber(int value)
	{
		if (value < 1)
		{
			throw new ArgumentException(ResourceStringDecoder.GetString(508132576));
		}
		this.startNumber = value;
	}

	public CopyMode GetOrientation()
	{
		return this.orientation;
	}

	/// <summary>
	/// Any change of orientation swaps width and height; setting the same value again leaves them
	/// as they are.
	/// </summary>
	public void SetOrientation(CopyMode value)
	{
		if (this.orientation != value)
		{
			double swap = this.width;
			this.width = this.height;
			this.height = swap;
		}
		this.orientation = value;
	}

	/// <summary>
	/// Sets orientation without the width and height swap that SetOrientation performs.
	/// </summary>
	internal void SetOrientationRaw(CopyMode value)
	{
		this.orientation = value;
	}

	public ContentBuilder GetState()
	{
		return this.state;
	}

	void xk.xkFgZ(ContentBuilder value)
	{
		this.state = value;
	}

	public double GetHeight()
	{
		return this.height;
	}

	public void SetHeight(double value)
	{
		this.height = value;
	}

	public PageLayout2 GetMargins()
	{
		return this.margins;
	}

	/// <summary>
	/// Null throws ArgumentNullException; the given object is stored as is.
	/// </summary>
	public void SetMargins(PageLayout2 value)
	{
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		this.margins = value;
	}

	public ParagraphStyle GetSectionInfo()
	{
		return this.sectionInfo;
	}

	public void SetSectionInfo(ParagraphStyle value)
	{
		this.sectionInfo = value;
	}

	public int? GetFirstPageNumber()
	{
		return this.firstPageNumber;
	}

	public void SetFirstPageNumber(int? value)
	{
		this.firstPageNumber = value;
	}

	public bool GetMirrored()
	{
		return this.mirrored;
	}

	public void SetMirrored(bool value)
	{
		this.mirrored = value;
	}

	public double GetWidth()
	{
		return this.width;
	}

	public void SetWidth(double value)
	{
		this.width = value;
	}

	/// <summary>
	/// The page is first put into the table's order: in the default orientation as (width, height),
	/// otherwise as (height, width). The first entry whose u() and Z() both lie within 3.0 of the
	/// page's wins, else Custom. Where two kinds share a size, the dictionary's enumeration order
	/// decides which is returned.
	/// </summary>
	public PaperKind DetectPaperKind()
	{
		ColorRange size = (this.orientation == default(CopyMode)) ? new ColorRange(this.width, this.height) : new ColorRange(this.height, this.width);
		foreach (KeyValuePair<PaperKind, ColorRange> entry in PageSetup.paperSizes)
		{
			ColorRange candidate = entry.Value;
			if (Math.Abs(size.u() - candidate.u()) <= 3.0 && Math.Abs(size.Z() - candidate.Z()) <= 3.0)
			{
				return entry.Key;
			}
		}
		return PaperKind.Custom;
	}

	/// <summary>
	/// Custom leaves the page untouched, and any other kind missing from the table makes the
	/// indexer throw KeyNotFoundException. Margins are replaced by a clone of the preset only when
	/// GetPreset returns one; otherwise the old margins stay.
	/// </summary>
	public void SetPaperKind(PaperKind kind)
	{
		if (kind == PaperKind.Custom)
		{
			return;
		}
		ColorRange size = PageSetup.paperSizes[kind];
		if (this.orientation == default(CopyMode))
		{
			this.width = size.u();
			this.height = size.Z();
		}
		else
		{
			this.width = size.Z();
			this.height = size.u();
		}
		PageLayout2 preset = PageLayout2.GetPreset(kind, this.orientation);
		if (preset != null)
		{
			this.margins = preset.Clone();
		}
	}

	public Tc GetLineNumbering()
	{
		return this.lineNumbering;
	}

	public void SetLineNumbering(Tc value)
	{
		this.lineNumbering = value;
	}

	public Ej GetPageBorders()
	{
		return this.pageBorders;
	}

	/// <summary>
	/// Null throws; what is stored is value.hmr(), not value itself.
	/// </summary>
	public void SetPageBorders(Ej value)
	{
		if (value == null)
		{
			throw new ArgumentNullException();
		}
		this.pageBorders = value.hmr();
	}

	public BorderCollection GetFormatting()
	{
		return this.formatting;
	}

	/// <summary>
	/// The copy's owner stays null, so SetOwner can attach it without tripping the one-owner check.
	/// Orientation is set on the field, skipping the swap, and width and height are copied
	/// afterwards anyway. SetStartNumber cannot throw here, because the constructor's ResetDefaults
	/// and the setter's check keep every start number at 1 or above.
	/// </summary>
	public PageSetup CloneSetup()
	{
		PageSetup copy = new PageSetup();
		copy.SetScale(this.GetScale());
		copy.SetMode(this.GetMode());
		copy.SetColumnCount(this.GetColumnCount());
		copy.SetStartNumber(this.GetStartNumber());
		copy.SetMirrored(this.GetMirrored());
		copy.orientation = this.orientation;
		// The copy gets a ContentBuilder from Wrap with the copy as argument, not this object's
		// instance.
		copy.state = this.state.Wrap(copy);
		copy.SetHeight(this.GetHeight());
		copy.SetMargins(this.GetMargins().Clone());
		copy.SetSectionInfo(this.GetSectionInfo());
		copy.SetFirstPageNumber(this.GetFirstPageNumber());
		copy.SetWidth(this.GetWidth());
		copy.SetLineNumbering(this.GetLineNumbering());
		copy.SetPageBorders(this.GetPageBorders().hmr());
		copy.formatting = this.GetFormatting().Clone();
		return copy;
	}

	/// <summary>
	/// Orientation is reset before SetPaperKind so Letter's size is written in default order, and
	/// the explicit SetMargins then installs a clone of the default Letter preset. Owner and first
	/// page number are left as they are.
	/// </summary>
	public void ResetDefaults()
	{
		this.SetSectionInfo(default(ParagraphStyle));
		this.SetMode(default(EZ));
		this.SetStartNumber(1);
		this.SetColumnCount(1);
		this.SetScale(UnitConverter.Z(360.0, LengthUnit.Twip));
		this.SetMirrored(false);
		this.SetLineNumbering(default(Tc));
		this.SetOrientation(default(CopyMode));
		this.SetPaperKind(PaperKind.Letter);
		this.SetMargins(PageLayout2.GetPreset(PaperKind.Letter, default(CopyMode)).Clone());
		this.SetPageBorders(new Ej(1));
		this.GetFormatting().Reset();
		this.GetState().Copy();
	}

	/// <summary>
	/// Shared by all instances and filled once by the static constructor.
	/// </summary>
	private static Dictionary<PaperKind, ColorRange> paperSizes;

	private Section2 owner;

	private double scale;

	private EZ mode;

	private int columnCount;

	private int startNumber;

	/// <summary>
	/// Read by SetPaperKind and DetectPaperKind to decide which of width and height takes the
	/// table's first value.
	/// </summary>
	private CopyMode orientation;

	private ContentBuilder state;

	private double height;

	private PageLayout2 margins;

	private ParagraphStyle sectionInfo;

	private int? firstPageNumber;

	private bool mirrored;

	private double width;

	private Tc lineNumbering;

	private Ej pageBorders;

	private BorderCollection formatting;
}
