/// <summary>
/// Immutable holder of three strings set at construction, each returned unchanged by its own
/// accessor, with no null checks.
/// </summary>
internal sealed class ThreePartName {
	private readonly string first;

	private readonly string second;

	private readonly string third;

	public ThreePartName(string first, string second, string third) {
		this.first = first;
		this.second = second;
		this.third = third;
	}

	public string First() {
		return this.first;
	}

	public string Third() {
		return this.third;
	}

	public string Second() {
		return this.second;
	}
}
