/// <summary>
/// Wraps one string as a named expression: its name is Keywords2.B, its only argument is a
/// TextValue of the string, and IntConverter.htg builds the label.
/// </summary>
internal sealed class LabelNode2 : ExpressionBase, INamed {
	private readonly string value;

	public LabelNode2(string value) {
		this.value = value;
	}

	public string GetLabel2() {
		return value;
	}

	public string GetName() {
        return Keywords2.B;
    }

    public INamed[] GetArguments() {
	    return new INamed[] { new TextValue(value) };
    }

	public string GetLabel() {
        return IntConverter.htg(GetName(), value);
    }
}
