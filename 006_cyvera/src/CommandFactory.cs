/*
 * Turns an element type name and an optional value into a BaseRequest object by looking the name
 * up in a fixed, case-insensitive table of creator delegates. Create is the only entry point. When
 * the name is found, the stored delegate is called with just the handle and the value. When it is
 * not found, a y3 is built from the name after it passes through IntConverter.Z, together with the
 * value and the flags. Each factory instance builds its own table when it is constructed, and
 * Create only reads it, so calls share no other state and may come in any order.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Sealed, and holding nothing but the creator table, so all of its behaviour lives in that table
/// and in Create. The creator delegate fixes every creator's result type to BaseRequest, so each
/// type listed in the table must be assignable to BaseRequest.
/// </summary>
internal sealed class CommandFactory : zS<ContainerHandle, BaseRequest>
{
	/// <summary>
	/// Keys are compared with StringComparer.OrdinalIgnoreCase, so matching ignores letter case but
	/// applies no culture rules. The collection initializer calls Add for each pair, so two keys
	/// that are equal under this comparer would throw ArgumentException when the factory is
	/// constructed. A new entry therefore needs a name that no other entry has in any casing. The
	/// field is an instance field, not static, so every factory allocates its own dictionary and
	/// delegates. Defaults2.dh and Defaults2.xh both lead to TextElement3.
	/// </summary>
	private readonly Dictionary<string, CommandCreator> creators = new Dictionary<string, CommandCreator>(StringComparer.OrdinalIgnoreCase)
	{
		{
			Defaults2.zA,
			(ContainerHandle handle, string value) => new AU(handle, value)
		},
		{
			Defaults2.Ch,
			(ContainerHandle handle, string value) => new LabelElement2(handle, value)
		},
		{
			Defaults2.dh,
			(ContainerHandle handle, string value) => new TextElement3(handle, value)
		},
		{
			Defaults2.uA,
			(ContainerHandle handle, string value) => new fd(handle, value)
		},
		{
			Defaults2.eh,
			(ContainerHandle handle, string value) => new LinkAnnotation(handle, value)
		},
		{
			Defaults2.l,
			(ContainerHandle handle, string value) => new ItemProperties(handle, value)
		},
		{
			Defaults2.Uh,
			(ContainerHandle handle, string value) => new DocumentField(handle, value)
		},
		{
			Defaults2.ZA,
			(ContainerHandle handle, string value) => new St(handle, value)
		},
		{
			Defaults2.xA,
			(ContainerHandle handle, string value) => new NumericField(handle, Defaults2.xA, value)
		},
		{
			Defaults2.FA,
			(ContainerHandle handle, string value) => new FU(handle, Defaults2.FA, value)
		},
		{
			Defaults2.VA,
			(ContainerHandle handle, string value) => new FU(handle, Defaults2.VA, value)
		},
		{
			Defaults2.fA,
			(ContainerHandle handle, string value) => new FU(handle, Defaults2.fA, value)
		},
		{
			Defaults2.LA,
			(ContainerHandle handle, string value) => new FU(handle, Defaults2.LA, value)
		},
		{
			Defaults2.SA,
			(ContainerHandle handle, string value) => new FU(handle, Defaults2.SA, value)
		},
		{
			Defaults2.aA,
			(ContainerHandle handle, string value) => new FU(handle, Defaults2.aA, value)
		},
		{
			Defaults2.IA,
			(ContainerHandle handle, string value) => new DefaultPartHandler(handle, value)
		},
		{
			Defaults2.OA,
			(ContainerHandle handle, string value) => new ConfigurableElement(handle, value)
		},
		{
			Defaults2.dA,
			(ContainerHandle handle, string value) => new xU(handle, value)
		},
		{
			Defaults2.hA,
			(ContainerHandle handle, string value) => new RemoteContentField(handle, value)
		},
		{
			Defaults2.b,
			(ContainerHandle handle, string value) => new Xd(handle, value)
		},
		{
			Defaults2.DA,
			(ContainerHandle handle, string value) => new FieldElement2(handle, value)
		},
		{
			Defaults2.UA,
			(ContainerHandle handle, string value) => new gU(handle, value)
		},
		{
			Defaults2.bA,
			(ContainerHandle handle, string value) => new ComponentNode(handle, value)
		},
		{
			Defaults2.MA,
			(ContainerHandle handle, string value) => new SourceFile(handle, value)
		},
		{
			Defaults2.nA,
			(ContainerHandle handle, string value) => new Ibutton(handle, value)
		},
		{
			Defaults2.mA,
			(ContainerHandle handle, string value) => new HeaderElement(handle, value)
		},
		{
			Defaults2.kh,
			(ContainerHandle handle, string value) => new DefaultNode(handle, value)
		},
		{
			Defaults2.ph,
			(ContainerHandle handle, string value) => new qU(handle, value)
		},
		{
			Defaults2.r,
			(ContainerHandle handle, string value) => new nU(handle, value)
		},
		{
			Defaults2.J,
			(ContainerHandle handle, string value) => new Sd(handle, value)
		},
		{
			Defaults2.lA,
			(ContainerHandle handle, string value) => new TextElement4(handle, Defaults2.lA, value)
		},
		{
			Defaults2.BA,
			(ContainerHandle handle, string value) => new TextElement4(handle, Defaults2.BA, value)
		},
		{
			Defaults2.oA,
			(ContainerHandle handle, string value) => new TextElement4(handle, Defaults2.oA, value)
		},
		{
			Defaults2.n,
			(ContainerHandle handle, string value) => new mU(handle, value)
		},
		{
			Defaults2.Y,
			(ContainerHandle handle, string value) => new TextElement5(handle, value)
		},
		{
			Defaults2.a,
			(ContainerHandle handle, string value) => new StyledItem(handle, value)
		},
		{
			Defaults2.z,
			(ContainerHandle handle, string value) => new ListElement(handle, value)
		},
		{
			Defaults2.R,
			(ContainerHandle handle, string value) => new AnnotationTree(handle, value)
		},
		{
			Defaults2.V,
			(ContainerHandle handle, string value) => new Element(handle, Defaults2.V, value)
		},
		{
			Defaults2.L,
			(ContainerHandle handle, string value) => new TextAnnotation2(handle, value)
		},
		{
			Defaults2.f,
			(ContainerHandle handle, string value) => new Element(handle, Defaults2.f, value)
		},
		{
			Defaults2.F,
			(ContainerHandle handle, string value) => new Element(handle, Defaults2.F, value)
		},
		{
			Defaults2.w,
			(ContainerHandle handle, string value) => new ElementFormat(handle, value)
		},
		{
			Defaults2.s,
			(ContainerHandle handle, string value) => new gt(handle, value)
		},
		{
			Defaults2.j,
			(ContainerHandle handle, string value) => new Td(handle, Defaults2.j, value)
		},
		{
			Defaults2.h,
			(ContainerHandle handle, string value) => new Td(handle, Defaults2.h, value)
		},
		{
			Defaults2.G,
			(ContainerHandle handle, string value) => new SquareAnnotation(handle, value)
		},
		{
			Defaults2.g,
			(ContainerHandle handle, string value) => new IHint(handle, value)
		},
		{
			Defaults2.rA,
			(ContainerHandle handle, string value) => new FormField3(handle, value)
		},
		{
			Defaults2.QA,
			(ContainerHandle handle, string value) => new ChildElement3(handle, value)
		},
		{
			Defaults2.e,
			(ContainerHandle handle, string value) => new IIcon(handle, value)
		},
		{
			Defaults2.M,
			(ContainerHandle handle, string value) => new et(handle, value, false, false)
		},
		{
			Defaults2.WA,
			(ContainerHandle handle, string value) => new IRow(handle, value)
		},
		{
			Defaults2.EA,
			(ContainerHandle handle, string value) => new NumericField(handle, Defaults2.EA, value)
		},
		{
			Defaults2.vA,
			(ContainerHandle handle, string value) => new NumericField(handle, Defaults2.vA, value)
		},
		{
			Defaults2.jA,
			(ContainerHandle handle, string value) => new DimensionSetting(handle, value)
		},
		{
			Defaults2.iA,
			(ContainerHandle handle, string value) => new BooleanAttribute(handle, value)
		},
		{
			Defaults2.YA,
			(ContainerHandle handle, string value) => new ITooltip(handle, value)
		},
		{
			Defaults2.sA,
			(ContainerHandle handle, string value) => new ISpan(handle, value)
		},
		{
			Defaults2.CA,
			(ContainerHandle handle, string value) => new SecureSession(handle, value)
		},
		{
			Defaults2.yA,
			(ContainerHandle handle, string value) => new HU(handle, value)
		},
		{
			Defaults2.tA,
			(ContainerHandle handle, string value) => new vU(handle, value)
		},
		{
			Defaults2.wA,
			(ContainerHandle handle, string value) => new Et(handle, value)
		},
		{
			Defaults2.RA,
			(ContainerHandle handle, string value) => new Z3(handle, value)
		},
		{
			Defaults2.mh,
			(ContainerHandle handle, string value) => new M3(handle, value)
		},
		{
			Defaults2.NA,
			(ContainerHandle handle, string value) => new LabeledNode(handle, value)
		},
		{
			Defaults2.HA,
			(ContainerHandle handle, string value) => new FloatingElement(handle, value)
		},
		{
			Defaults2.qA,
			(ContainerHandle handle, string value) => new Ht(handle, value)
		},
		{
			Defaults2.cA,
			(ContainerHandle handle, string value) => new NamedAnnotation(handle, value)
		},
		{
			Defaults2.AA,
			(ContainerHandle handle, string value) => new TU(handle, value)
		},
		{
			Defaults2.XA,
			(ContainerHandle handle, string value) => new TextBoxField(handle, value)
		},
		{
			Defaults2.PA,
			(ContainerHandle handle, string value) => new ct(handle, value)
		},
		{
			Defaults2.GA,
			(ContainerHandle handle, string value) => new DefaultSession(handle, value)
		},
		{
			Defaults2.KA,
			(ContainerHandle handle, string value) => new qt(handle, value)
		},
		{
			Defaults2.TA,
			(ContainerHandle handle, string value) => new TaggedNode(handle, value)
		},
		{
			Defaults2.JA,
			(ContainerHandle handle, string value) => new Ft(handle, value)
		},
		{
			Defaults2.vh,
			(ContainerHandle handle, string value) => new FlaggedItem2(handle, value)
		},
		{
			Defaults2.Dh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Dh, value)
		},
		{
			Defaults2.th,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.th, value)
		},
		{
			Defaults2.Oh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Oh, value)
		},
		{
			Defaults2.Ih,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Ih, value)
		},
		{
			Defaults2.Eh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Eh, value)
		},
		{
			Defaults2.Nh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Nh, value)
		},
		{
			Defaults2.Hh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Hh, value)
		},
		{
			Defaults2.qh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.qh, value)
		},
		{
			Defaults2.ch,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.ch, value)
		},
		{
			Defaults2.Ah,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Ah, value)
		},
		{
			Defaults2.Xh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Xh, value)
		},
		{
			Defaults2.Ph,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Ph, value)
		},
		{
			Defaults2.Gh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Gh, value)
		},
		{
			Defaults2.bh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.bh, value, default(ElementFlags))
		},
		{
			Defaults2.E,
			(ContainerHandle handle, string value) => new ShapeElement3(handle, value)
		},
		{
			Defaults2.q,
			(ContainerHandle handle, string value) => new bt(handle, value)
		},
		{
			Defaults2.H,
			(ContainerHandle handle, string value) => new Ut(handle, value)
		},
		{
			Defaults2.X,
			(ContainerHandle handle, string value) => new WindowObject(handle, value)
		},
		{
			Defaults2.c,
			(ContainerHandle handle, string value) => new yt(handle, value)
		},
		{
			Defaults2.rh,
			(ContainerHandle handle, string value) => new Document3(handle, value)
		},
		{
			Defaults2.pA,
			(ContainerHandle handle, string value) => new dU(handle, value)
		},
		{
			Defaults2.Mh,
			(ContainerHandle handle, string value) => new TaggedEntry(handle, value)
		},
		{
			Defaults2.hh,
			(ContainerHandle handle, string value) => new DefaultStyleReference(handle, value)
		},
		{
			Defaults2.i,
			(ContainerHandle handle, string value) => new ft(handle, value)
		},
		{
			Defaults2.Jh,
			(ContainerHandle handle, string value) => new NamedNode(handle, value)
		},
		{
			Defaults2.gh,
			(ContainerHandle handle, string value) => new TimedElement(handle, value)
		},
		{
			Defaults2.nh,
			(ContainerHandle handle, string value) => new RangedValue(handle, value)
		},
		{
			Defaults2.Qh,
			(ContainerHandle handle, string value) => new IFrame(handle, value)
		},
		{
			Defaults2.o,
			(ContainerHandle handle, string value) => new ResourceItem(handle, value)
		},
		{
			Defaults2.D,
			(ContainerHandle handle, string value) => new LabelElement(handle, value)
		},
		{
			Defaults2.y,
			(ContainerHandle handle, string value) => new ContentElement2(handle, value)
		},
		{
			Defaults2.C,
			(ContainerHandle handle, string value) => new TextAnnotation(handle, value)
		},
		{
			Defaults2.u,
			(ContainerHandle handle, string value) => new NamedElement(handle, value)
		},
		{
			Defaults2.yh,
			(ContainerHandle handle, string value) => new sw(handle, value)
		},
		{
			Defaults2.K,
			(ContainerHandle handle, string value) => new ModelItem(handle, value)
		},
		{
			Defaults2.d,
			(ContainerHandle handle, string value) => new cd(handle, value)
		},
		{
			Defaults2.W,
			(ContainerHandle handle, string value) => new It(handle, value)
		},
		{
			Defaults2.k,
			(ContainerHandle handle, string value) => new ScopedRequest(handle, value)
		},
		{
			Defaults2.m,
			(ContainerHandle handle, string value) => new DefaultOptions(handle, value)
		},
		{
			Defaults2.p,
			(ContainerHandle handle, string value) => new gd(handle, value)
		},
		{
			Defaults2.gA,
			(ContainerHandle handle, string value) => new nd(handle, value)
		},
		{
			Defaults2.O,
			(ContainerHandle handle, string value) => new NamedItem(handle, value)
		},
		{
			Defaults2.Zh,
			(ContainerHandle handle, string value) => new ISection(handle, value)
		},
		{
			Defaults2.uh,
			(ContainerHandle handle, string value) => new SimpleNode(handle, value)
		},
		{
			Defaults2.t,
			(ContainerHandle handle, string value) => new NamedBuffer(handle, value)
		},
		{
			Defaults2.T,
			(ContainerHandle handle, string value) => new vd(handle, value)
		},
		{
			Defaults2.kA,
			(ContainerHandle handle, string value) => new TitledItem(handle, value)
		},
		{
			Defaults2.Kh,
			(ContainerHandle handle, string value) => new NamedReference3(handle, Defaults2.Kh, value)
		},
		{
			Defaults2.eA,
			(ContainerHandle handle, string value) => new TextPropertyNode(handle, value)
		},
		{
			Defaults2.jh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.jh, null, default(ElementFlags))
		},
		{
			Defaults2.v,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.v, null, default(ElementFlags))
		},
		{
			Defaults2.N,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.N, null, default(ElementFlags))
		},
		{
			Defaults2.ih,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.ih, null, default(ElementFlags))
		},
		{
			Defaults2.Wh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.Wh, null, default(ElementFlags))
		},
		{
			Defaults2.x,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.x, null, default(ElementFlags))
		},
		{
			Defaults2.Yh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.Yh, null, default(ElementFlags))
		},
		{
			Defaults2.sh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.sh, null, default(ElementFlags))
		},
		{
			Defaults2.wh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.wh, null, default(ElementFlags))
		},
		{
			Defaults2.Rh,
			(ContainerHandle handle, string value) => new BaseRequest(handle, Defaults2.Rh, null, default(ElementFlags))
		},
		{
			Defaults2.xh,
			(ContainerHandle handle, string value) => new TextElement3(handle, value)
		}
	};

	/// <summary>
	/// The name is required and is used as a dictionary key, so a null name makes TryGetValue throw
	/// ArgumentNullException before either branch runs. The value defaults to null, and the flags
	/// default to default(ElementFlags). Every call returns a newly constructed object, because
	/// every table creator and the fallback both use new, so callers never receive a shared
	/// instance.
	/// </summary>
	public BaseRequest Create(ContainerHandle handle, string name, string value = null, ElementFlags flags = default(ElementFlags))
	{
		CommandCreator creator;
		// The lookup is a single probe with the ignore-case comparer. For example, a name that
		// differs from Defaults2.xA only in letter case still reaches the NumericField creator.
		// That creator then receives the table's constant, not the caller's string.
		if (creators.TryGetValue(name, out creator))
		{
			// Only the handle and the value reach a listed creator, and the flags argument is not
			// passed on along this path. For example, Create(h, Defaults2.xA, "5", f) returns new
			// NumericField(h, Defaults2.xA, "5"), and f plays no part. For the listed names whose
			// creator passes null, the value given here does not reach the object either.
			return creator(handle, value);
		}
		// Any name not in the table falls through to here, and this is the only path that forwards
		// the flags. This is also the only path where the name goes through IntConverter.Z; listed
		// names reach their creators untouched. For example, Create(h, "Foo", "v", f) with "Foo"
		// unlisted returns new y3(h, IntConverter.Z("Foo"), "v", f). Adding a name to the table
		// moves it off this path, so it stops being converted and stops receiving flags.
		return new y3(handle, IntConverter.Z(name), value, flags);
	}

	/// <summary>
	/// The signature takes only the handle and the value, with no name and no flags. A creator that
	/// needs the element name must therefore capture its own key constant, as the shared-type
	/// entries do. Extending this signature would require changing every lambda in the table along
	/// with the call in Create.
	/// </summary>
	private delegate BaseRequest CommandCreator(ContainerHandle handle, string value);
}
