namespace cyvera
{
/// <summary>
/// Language of the RTF document (\deflang), see Converter.RtfLanguage.
/// </summary>
public enum eRtfLanguage
{
	l_English,
	l_EnglishUK,
	l_Albanian,
	l_Belgian,
	l_Bulgarian,
	l_Czech,
	l_Danish,
	l_Finnish,
	l_French,
	l_German,
	l_Hungarian,
	l_Italian,
	l_Japanese,
	l_Korean,
	l_Latvian,
	l_Lithuanian,
	l_Netherlands,
	l_Norwegian,
	l_Portuguese,
	l_Romanian,
	l_Russian,
	l_SimplifiedChinese,
	l_Spanish,
	l_Swedish,
	l_Thai,
	l_TraditionalChinese,
	l_Turkish,
	l_Ukrainian
    }
}
