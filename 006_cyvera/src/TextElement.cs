/*
 * Element with a fixed name and WE content that ignores rule binding and writes the result of
 * Content().iwn() as its CSS output.
 */
using System.IO;

internal sealed class TextElement:ElementBase
{
	private readonly string name;
	private readonly WE content;
	public TextElement(ex container,string name,WE content):base(container,default(yx)){this.name=name;this.content=content;}

	public string GetRoot(){return name;}
	public WE Content(){return content;}
	protected override void OnBind(ICssRule rule){}
	public override void WriteCss(TextWriter writer, ITextJoiner joiner)
	{writer.Write(Content().iwn());}
}
