/// <summary>
/// Immutable wrapper that returns its stored string as both value and label.
/// </summary>
internal sealed class TextValue2 : ValueBase2, INamed {
	private readonly string text;

	public TextValue2(string text) {
		this.text = text;
	}

	public string Value2() {
		return this.text;
	}

	public string GetLabel() {
		return this.text;
	}
}
