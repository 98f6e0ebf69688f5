/*
 * Groups fonts under a key and picks one of four variants using two flags, bold weight and
 * restricted. The constructor scans the array once per variant with FirstOrDefault and keeps the
 * first match. Select maps each flag pair to one of the stored picks, and any of them may be null.
 */
using System.Linq;

internal sealed class ChoiceSet
{
	private readonly string key;

	private readonly FontFile2[] items;

	private readonly FontFile2 fallback;

	private readonly FontFile2 primary;

	private readonly FontFile2 secondary;

	private readonly FontFile2 tertiary;

	public ChoiceSet(string key, FontFile2[] items)
	{
		this.key = key;
		this.items = items;
		fallback = items.FirstOrDefault((FontFile2 font) => !font.IsBoldWeight() && !font.IsRestricted());
		primary = items.FirstOrDefault((FontFile2 font) => font.IsBoldWeight() && !font.IsRestricted());
		// Must run after primary is set: with no regular unrestricted font, the bold unrestricted
		// one stands in, so Select(false, false) still finds a font if one exists.
		if (Fallback() == null)
		{
			fallback = Primary();
		}
		secondary = items.FirstOrDefault((FontFile2 font) => !font.IsBoldWeight() && font.IsRestricted());
		tertiary = items.FirstOrDefault((FontFile2 font) => font.IsBoldWeight() && font.IsRestricted());
	}

	public string Key()
	{
		return key;
	}

	public FontFile2[] Items()
	{
		return items;
	}

	public FontFile2 Fallback()
	{
		return fallback;
	}

	public FontFile2 Primary()
	{
		return primary;
	}

	public FontFile2 Secondary()
	{
		return secondary;
	}

	public FontFile2 Tertiary()
	{
		return tertiary;
	}

	public FontFile2 Select(bool bold, bool restricted)
	{
		if (bold && restricted)
		{
			return Tertiary();
		}
		if (bold)
		{
			return Primary();
		}
		if (restricted)
		{
			return Secondary();
		}
		return Fallback();
	}

	public override string ToString()
	{
		return Key();
	}
}
