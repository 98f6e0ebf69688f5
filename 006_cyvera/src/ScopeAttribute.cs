using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface, AllowMultiple = true, Inherited = false)]
internal sealed class ScopeAttribute : Attribute {
	private string label;

	public ScopeAttribute(string label) {
		this.SetLabel(label);
	}

	public string Label() {
		return this.label;
	}

	private void SetLabel(string label) {
		this.label = label;
	}
}
