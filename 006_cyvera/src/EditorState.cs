/// <summary>
/// Holds an oY body, a bW style, and locked and dirty flags. Assign sets the style, marks the state
/// dirty and hands the text to Body.Z. Reset clears only dirty and calls Body.khk, leaving style
/// and locked as they are. Clone copies style and both flags, and takes its body from Body.khl().
/// </summary>
internal sealed class EditorState
{
	internal oY Body;

	private bW style;

	private bool locked;

	private bool dirty;

	internal EditorState()
	{
		this.SetStyle(default(bW));
		this.Body = new oY();
	}

	public void SetText(string text)
	{
		this.Body.Z(text);
	}

	public bW GetStyle()
	{
		return this.style;
	}

	public void SetStyle(bW value)
	{
		this.style = value;
	}

	public bool HasContent()
	{
		return this.Body.Z();
	}

	public bool GetLocked()
	{
		return this.locked;
	}

	public void SetLocked(bool value)
	{
		this.locked = value;
	}

	public bool GetDirty()
	{
		return this.dirty;
	}

	public void SetDirty(bool value)
	{
		this.dirty = value;
	}

	public void Assign(bW value, string text)
	{
		this.SetStyle(value);
		this.SetDirty(true);
		this.SetText(text);
	}

	public void Reset()
	{
		this.SetDirty(false);
		this.Body.khk();
	}

	internal EditorState Clone()
	{
		EditorState copy = new EditorState();
		copy.SetStyle(this.GetStyle());
		copy.SetLocked(this.GetLocked());
		copy.SetDirty(this.GetDirty());
		copy.Body = this.Body.khl();
		return copy;
	}
}
