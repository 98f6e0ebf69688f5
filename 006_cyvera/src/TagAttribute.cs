/*
 * Attribute holding one text string, set only in the constructor. It may be applied several times
 * to most kinds of members and is not inherited by derived types.
 */
using System;

[AttributeUsage(AttributeTargets.Class|AttributeTargets.Struct|AttributeTargets.Enum|AttributeTargets.Method|AttributeTargets.Property|AttributeTargets.Field|AttributeTargets.Event|AttributeTargets.Interface|AttributeTargets.Delegate,AllowMultiple=true,Inherited=false)]
internal sealed class TagAttribute:Attribute
{
	private string text;
	public TagAttribute(string text){SetText(text);}
	public string Text(){return text;}
	private void SetText(string value){text=value;}
}
