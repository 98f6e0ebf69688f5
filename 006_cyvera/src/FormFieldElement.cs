/// <summary>
/// A break element put into mode (BreakKind)4 that holds a symbol font, a character code and a form
/// field type, each with its own getter and setter. Mode hides the base member to return the font.
/// Both clone paths build a new element with the same three values and then attach a copy of
/// Target(). Clone takes its owner from Z() and uses Target().Copy(), while CloneWith takes the
/// context's target scope and uses Target().CloneFor(context).
/// </summary>
internal sealed class FormFieldElement : BreakElement, IDocumentContext {
	private SymbolFont symbolFont;
	private SymbolCharCode charCode;
	private FormFieldType fieldType;

	public FormFieldElement(DocumentModel document, SymbolFont font, SymbolCharCode code, FormFieldType type) : base(document) {
		SetMode((BreakKind)4);
		symbolFont = font;
		this.charCode = code;
		this.fieldType = type;
	}

	public new SymbolFont Mode() {
		return symbolFont;
	}

	public void SetContext(SymbolFont font) {
		symbolFont = font;
	}

	public SymbolCharCode GetOptions() {
		return charCode;
	}

	public void SetOptions(SymbolCharCode code) {
		charCode = code;
	}

	public FormFieldType GetLayout() {
		return fieldType;
	}

	public void SetLayout(FormFieldType type) {
		fieldType = type;
	}

	protected override ChildElement Clone(bool deep) {
		FormFieldElement copy = new FormFieldElement(((ChildElement) this).Z(), this.Mode(), GetOptions(), GetLayout());
		copy.Attach(Target().Copy());
		return copy;
	}

	public FormFieldElement CloneTyped2() {
		return (FormFieldElement) Clone(true);
	}

	internal override ChildElement CloneWith(CloneContext context, bool deep) {
		FormFieldElement copy = new FormFieldElement(context.GetTargetScope(), this.Mode(), GetOptions(), GetLayout());
		copy.Attach((BodyResult) Target().CloneFor(context));
		return copy;
	}
}
