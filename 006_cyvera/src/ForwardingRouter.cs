/*
 * Dispatches attribute changes on elements to handlers for each element kind. The constructor
 * fills a list of forwarders, one for each Register call. SetAttribute then passes every change
 * through the whole list in registration order. Each forwarder checks both the element's runtime
 * type and the attribute name. So one change can reach several handlers when the element matches
 * more than one type registered for the same name.
 */
using System;
using System.Collections.Generic;

internal sealed class ForwardingRouter : IAttributeSetter
{
	/// <summary>
	/// Each entry takes the element, the attribute name and the value, and decides for itself
	/// whether to act. Entries are only ever appended, so list order is call order.
	/// </summary>
	private readonly List<Action<IElement, string, string>> forwarders;

	public ForwardingRouter()
	{
		forwarders = new List<Action<IElement, string, string>>();
		RegisterAll();
	}

	/// <summary>
	/// One name can be registered for several types, as CharsetKeywords.i is for ModelItem,
	/// ITooltip, ISpan, TextElement3 and ElementBase4. One type can also take several names, as
	/// RemoteContentField does. Some handlers ignore the value, such as those for TextElement3,
	/// IRow with CharsetKeywords.s, and ElementBase4.
	/// </summary>
	protected void RegisterAll()
	{
		Register<ElementBase2>(CharsetKeywords.U, (ElementBase2 element, string value) => element.NotifyValueChanged(value));
		Register<BaseRequest>(CharsetKeywords.uA, (BaseRequest element, string value) => element.NotifyValueChanged(value));
		Register<ISection>(CharsetKeywords.e, (ISection element, string value) => element.Z(value));
		Register<ModelItem>(CharsetKeywords.i, (ModelItem element, string value) => element.NotifyValueChanged(value));
		Register<RemoteContentField>(CharsetKeywords.mA, (RemoteContentField element, string value) => element.y(value));
		Register<RemoteContentField>(CharsetKeywords.q, (RemoteContentField element, string value) => element.U(value));
		Register<RemoteContentField>(CharsetKeywords.p, (RemoteContentField element, string value) => element.b(value));
		Register<RemoteContentField>(CharsetKeywords.e, (RemoteContentField element, string value) => element.D(value));
		Register<DocumentBase>(CharsetKeywords.E, (DocumentBase element, string value) => element.OnTitleChanged(value));
		Register<DocumentBase>(CharsetKeywords.IA, (DocumentBase element, string value) => element.OnSubtitleChanged(value));
		Register<IBadge>(CharsetKeywords.wA, (IBadge element, string value) => element.b(value));
		Register<IIcon>(CharsetKeywords.q, (IIcon element, string value) => element.Z(value));
		Register<Ibutton>(CharsetKeywords.I, (Ibutton element, string value) => element.Z(value));
		Register<IFrame>(CharsetKeywords.JA, (IFrame element, string value) => element.Z(value));
		Register<IHint>(CharsetKeywords.qA, (IHint element, string value) => element.Z(value));
		Register<ITooltip>(CharsetKeywords.i, (ITooltip element, string value) => element.Z(value));
		Register<ISpan>(CharsetKeywords.i, (ISpan element, string value) => element.Z(value));
		Register<TextElement3>(CharsetKeywords.i, (TextElement3 element, string value) => element.Z());
		Register<TextElement3>(CharsetKeywords.W, (TextElement3 element, string value) => element.Z());
		Register<TextElement3>(CharsetKeywords.mA, (TextElement3 element, string value) => element.Z());
		Register<TextElement3>(CharsetKeywords.EA, (TextElement3 element, string value) => element.Z());
		Register<IRow>(CharsetKeywords.vA, (IRow element, string value) => element.Z(value));
		Register<IRow>(CharsetKeywords.s, (IRow element, string value) => element.jyr());
		Register<ElementBase4>(CharsetKeywords.i, (ElementBase4 element, string value) => element.ResolveTarget());
		Register<ItemProperties>(CharsetKeywords.x, (ItemProperties element, string value) => element.InitFormatter(value));
	}

	public void Register<TElement>(string name, Action<TElement, string> apply) where TElement : IElement
	{
		// Wraps the typed handler so it fits the untyped list. The type test runs first, so the
		// cast cannot fail, and apply runs only when IntConverter.Z(attributeName, name) also
		// returns true.
		forwarders.Add((IElement element, string attributeName, string value) =>
		{
			if (element is TElement && IntConverter.Z(attributeName, name))
			{
				apply((TElement)element, value);
			}
		});
	}

	void IAttributeSetter.SetAttribute(IElement element, string name, string value)
	{
		// No forwarder ends the loop, so every matching handler runs. A change that matches
		// nothing has no effect.
		foreach (Action<IElement, string, string> forwarder in forwarders)
		{
			forwarder(element, name, value);
		}
	}
}
