/*
 * Form field element whose identifier, caption, label, hint, read-only flag, tooltip and
 * placeholder are stored as attributes through PropertyAccessor, each keyed by a CharsetKeywords
 * entry. The identifier is lowercased and defaults to ValueKinds.N, and it chooses the behaviour.
 * RefreshAsync sends the owning form down one of two rUFgZ paths, ShouldProcess lets only
 * ValueKinds.N through, and WriteTo writes only for the submitting field. needsRefresh and
 * needsValidation are plain flags with no logic behind their accessors.
 */
using System;
using System.Threading.Tasks;

internal sealed class DocumentField : DU, tU, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS, bU
{
	private bool needsRefresh;

	private bool needsValidation;

	public string Identifier
	{
		get
		{
			// A missing attribute falls back to ValueKinds.N, and the value is always returned
			// lowercased with the invariant culture.
			return (PropertyAccessor.Z(this, CharsetKeywords.x) ?? ValueKinds.N).ToLowerInvariant();
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.x, value, false);
		}
	}

	public string Caption
	{
		get
		{
			// When the attribute is absent the caption comes from the owning handle's DSFgC(); it
			// is null when there is no handle either.
			string text = PropertyAccessor.Z(this, CharsetKeywords.K);
			if (text == null)
			{
				ContainerHandle handle = jyl();
				if (handle == null)
				{
					return null;
				}
				text = handle.DSFgC();
			}
			return text;
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.K, value, false);
		}
	}

	public string Label
	{
		get
		{
			// The raw attribute passes through IntConverter.t, and a null result becomes an empty
			// string.
			return IntConverter.t(PropertyAccessor.Z(this, CharsetKeywords.g)) ?? string.Empty;
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.g, value, false);
		}
	}

	public string Hint
	{
		get
		{
			return IntConverter.M(PropertyAccessor.Z(this, CharsetKeywords.T)) ?? string.Empty;
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.T, value, false);
		}
	}

	public bool IsReadOnly
	{
		get
		{
			return PropertyAccessor.jwt(this, CharsetKeywords.n);
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.n, value);
		}
	}

	public string Tooltip
	{
		get
		{
			return PropertyAccessor.Z(this, CharsetKeywords.J) ?? string.Empty;
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.J, value, false);
		}
	}

	public string Placeholder
	{
		get
		{
			return PropertyAccessor.Z(this, CharsetKeywords.I) ?? string.Empty;
		}
		set
		{
			PropertyAccessor.Z(this, CharsetKeywords.I, value, false);
		}
	}

	internal bool GetNeedsRefresh()
	{
		return needsRefresh;
	}

	internal void SetNeedsRefresh(bool value)
	{
		needsRefresh = value;
	}

	internal bool GetNeedsValidation()
	{
		return needsValidation;
	}

	internal void SetNeedsValidation(bool value)
	{
		needsValidation = value;
	}

	public DocumentField(ContainerHandle owner, string prefix = null)
		: base(owner, Defaults2.Uh, prefix, default(ElementFlags))
	{
	}

	public override async void RefreshAsync()
	{
		// The base request runs first. If it reports handled, or there is no owning form, nothing
		// more happens. Because the method is async void, exceptions here cannot be observed by
		// the caller.
		bool handled = await ((BaseRequest)this).Z().ConfigureAwait(false);
		rU form = LtFgZ();
		if (handled || form == null)
		{
			return;
		}
		string identifier = Identifier;
		// The N identifier awaits the form's rUFgZ with this field; q calls the parameterless
		// rUFgZ without awaiting it; any other identifier does nothing.
		if (IntConverter.Z(identifier, ValueKinds.N))
		{
			await form.rUFgZ((nw)this).ConfigureAwait(false);
		}
		else if (IntConverter.Z(identifier, ValueKinds.q))
		{
			form.rUFgZ();
		}
	}

	protected override bool ShouldProcess()
	{
		if (IntConverter.Z(Identifier, ValueKinds.N))
		{
			// Only N identifiers are processed, and only when KC.hvb returns false for this field.
			return !KC.hvb(this);
		}
		return false;
	}

	internal override void WriteTo(H3 output, nw submitter)
	{
		string text = Identifier;
		// Output is written only when this field is the submitter and IntConverter.htd accepts the
		// identifier against ValueKinds.N and ValueKinds.q.
		if (this == submitter && IntConverter.htd(text, ValueKinds.N, ValueKinds.q))
		{
			output.Z(LtFgZ(), Placeholder, text);
		}
	}
}
