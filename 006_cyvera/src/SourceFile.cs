/*
 * Implements a form-like element that turns its controls into a request and submits it. Attributes
 * such as directory, category, kind, charset and tag are read and written through
 * PropertyAccessor, with defaults applied on read. SubmitAsync calls Build or BuildFor, and both
 * go through CreateSubmission, which checks the owner's flags and validity and resolves the action
 * locator and method. CreateRequest then picks a builder by scheme and method. Each builder
 * gathers control values with CollectFormData and encodes them into a stream or into the locator.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

internal sealed partial class SourceFile : BaseRequest, rU, nw, IElement, Container, Settings, q0, IParentNode, IChildNode, P0, yS
{
	public SourceFile(ContainerHandle owner, string prefix = null) : base(owner, Defaults2.MA, prefix, ElementFlags.Special)
	{
	}

	public IElement this[int index]
	{
		get
		{
			return this.GetItems()[index];
		}
	}

	public IElement GetItem(string name)
	{
		return this.GetItems().Z(name);
	}

	public string Name()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.Z);
	}

	public void Name(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.Z, value, false);
	}

	public int Length()
	{
		return this.GetItems().FSFgZ();
	}

	public aS GetItems()
	{
		// The item collection is created on first access and cached, so later calls return the
		// same instance.
		return this.fbo ?? (this.fbo = new aS(this, null));
	}

	SS rU.m
	{
		get
		{
			return this.GetItems();
		}
	}

	public string AcceptCharset()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.XA);
	}

	public void AcceptCharset(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.XA, value, false);
	}

	public string Directory()
	{
		// Only a missing attribute falls back to the owner's DSFgC(). An empty attribute is
		// returned as it is.
		return PropertyAccessor.Z(this, CharsetKeywords.t) ?? this.jyl().DSFgC();
	}

	public void Directory(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.t, value, false);
	}

	public string Comment()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.GA);
	}

	public void Comment(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.GA, value, false);
	}

	public string Kind()
	{
		return JE.t(PropertyAccessor.Z(this, CharsetKeywords.PA)) ?? m7.O;
	}

	public void Kind(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.PA, value, false);
	}

	public string EncodingType()
	{
		return this.Kind();
	}

	public void EncodingType(string value)
	{
		this.Kind(value);
	}

	public string Category()
	{
		return JE.M(PropertyAccessor.Z(this, CharsetKeywords.KA)) ?? q3.Z;
	}

	public void Category(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.KA, value, false);
	}

	public bool IsHidden()
	{
		return PropertyAccessor.jwt(this, CharsetKeywords.TA);
	}

	public void IsHidden(bool value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.TA, value);
	}

	public string Tag()
	{
		return PropertyAccessor.Z(this, CharsetKeywords.c) ?? string.Empty;
	}

	public void Tag(string value)
	{
		PropertyAccessor.Z(this, CharsetKeywords.c, value, false);
	}

	public Task<IHtmlDocument> SubmitAsync()
	{
		zP request = this.Build();
		return ClientExtensions.SendWithHandlerAsync(ClientExtensions.GetScopedContext(base.Z(), this.Tag()), request, default(System.Threading.CancellationToken));
	}

	public Task<IHtmlDocument> SubmitAsync(nw submitter)
	{
		zP request = this.BuildFor(submitter);
		return ClientExtensions.SendWithHandlerAsync(ClientExtensions.GetScopedContext(base.Z(), this.Tag()), request, default(System.Threading.CancellationToken));
	}

	public zP Build()
	{
		// Build passes force=true, so CreateSubmission skips the validity checks. BuildFor
		// validates unless another condition lets the submission through.
		return this.CreateSubmission(this, true);
	}

	public zP BuildFor(nw submitter)
	{
		return this.CreateSubmission(submitter ?? this, false);
	}

	public void Reset()
	{
		using (IEnumerator<DU> enumerator = this.GetItems().Z())
		{
			while (enumerator.MoveNext())
			{
				enumerator.Current.DUFgZ();
			}
		}
	}

	public bool CheckValidity()
	{
		IEnumerable<DU> controls = this.GetControls();
		bool result = true;
		// Every control is checked with no early exit, so each one runs its check even after an
		// earlier failure.
		foreach (DU control in controls)
		{
			if (!PS.Z(control, StringConstants.TextKey01, false, true))
			{
				result = false;
			}
		}
		return result;
	}

	private IEnumerable<DU> GetControls()
	{
		return new amh(-2) { y = this };
	}

	public bool ReportValidity()
	{
		IEnumerable<DU> controls = this.GetControls();
		bool result = true;
		bool reported = false;
		foreach (DU control in controls)
		{
			if (!PS.Z(control, StringConstants.TextKey01, false, true))
			{
				// Only the first failing control gets nwFgu(). Later failures only change the
				// result.
				if (!reported)
				{
					((BaseRequest)control).nwFgu();
					reported = true;
				}
				result = false;
			}
		}
		return result;
	}

	public void RequestAutocomplete()
	{
	}

	private zP CreateSubmission(nw submitter, bool force)
	{
		ContainerHandle owner = this.jyl();
		// If the owner's flags include uA.Forms, nothing is built and null is returned.
		if ((owner.kwl() & uA.Forms) != uA.Forms)
		{
			// Submission proceeds when forced, when the submitter's G0FgZ check on
			// CharsetKeywords.n succeeds, when IsHidden() is true, or when every control passes.
			// Otherwise PS.Z is called on the form itself and null is returned.
			if (force || ((IElement)submitter).G0FgZ(CharsetKeywords.n) || this.IsHidden() || this.CheckValidity())
			{
				// An empty or missing directory targets the owner's DSFgC() locator. Otherwise the
				// directory is resolved against this element with KC.Z.
				LocatorValue action = string.IsNullOrEmpty(this.Directory()) ? new LocatorValue(owner.DSFgC()) : KC.Z(this, this.Directory());
				string scheme = action.m();
				HttpMethod method = JE.Z<HttpMethod>(this.Category(), HttpMethod.Get);
				return this.CreateRequest(method, scheme, action, submitter);
			}
			PS.Z(this, StringConstants.TextKey01, false, false);
		}
		return null;
	}

	private zP CreateRequest(HttpMethod method, string scheme, LocatorValue action, nw submitter)
	{
		if (JE.htd(scheme, MatchOptions.axn, MatchOptions.axo))
		{
			if (method == HttpMethod.Get)
			{
				return this.CreateGet(action, submitter);
			}
			if (method == HttpMethod.Post)
			{
				return this.CreatePost(action, submitter);
			}
		}
		else if (JE.Z(scheme, MatchOptions.U))
		{
			if (method == HttpMethod.Get)
			{
				return this.CreateNavigation(action);
			}
			if (method == HttpMethod.Post)
			{
				return this.EmbedBodyInQuery(action, submitter);
			}
		}
		else if (JE.Z(scheme, MatchOptions.b))
		{
			if (method == HttpMethod.Get)
			{
				return this.CreateWithRawBody(action, submitter);
			}
			if (method == HttpMethod.Post)
			{
				return this.CreateWithEncodedBody(action, submitter);
			}
		}
		else if (JE.htd(scheme, MatchOptions.C, MatchOptions.y))
		{
			// This scheme pair always navigates to the action, whatever the method.
			return this.CreateNavigation(action);
		}
		// Any scheme not matched above ends here as a GET. So does any method other than Get or
		// Post under the first three scheme checks.
		return this.CreateGet(action, submitter);
	}

	private zP EmbedBodyInQuery(LocatorValue action, nw submitter)
	{
		// The charset falls back to the owner's DSFgy() when AcceptCharset is empty.
		string charset = string.IsNullOrEmpty(this.AcceptCharset()) ? this.jyl().DSFgy() : this.AcceptCharset();
		H3 data = this.CollectFormData(submitter);
		string kind = this.Kind();
		string body = string.Empty;
		using (StreamReader streamReader = new StreamReader(X3.Z(data, kind, charset)))
		{
			body = streamReader.ReadToEnd();
		}
		// The serialized body is substituted only when the action's t() text contains one of two
		// markers, and each marker has its own encoding. With neither marker, the body is dropped
		// and the action is left unchanged.
		if (action.t().Contains(ResourceStringDecoder.GetString(508179266)))
		{
			body = JE.Z(EncodingLookup.NamedEncoding20.GetBytes(body));
			action.b(JE.Z(action.t(), ResourceStringDecoder.GetString(508179266), body));
		}
		else if (action.t().Contains(ResourceStringDecoder.GetString(508179277)))
		{
			body = JE.Z(EncodingLookup.Utf8NoBom.GetBytes(body));
			action.b(JE.Z(action.t(), ResourceStringDecoder.GetString(508179277), body));
		}
		return this.CreateNavigation(action);
	}

	private zP CreateWithRawBody(LocatorValue action, nw submitter)
	{
		Stream stream = this.CollectFormData(submitter).u(EncodingLookup.NamedEncoding20);
		string body = string.Empty;
		using (System.IO.StreamReader streamReader = new System.IO.StreamReader(stream))
		{
			body = streamReader.ReadToEnd();
		}
		// The data is serialized with NamedEncoding20, and one substring is replaced before the
		// text is stored through action.e.
		action.e(body.Replace(ResourceStringDecoder.GetString(508186915), ResourceStringDecoder.GetString(508179286)));
		return this.CreateNavigation(action);
	}

	private zP CreateWithEncodedBody(LocatorValue action, nw submitter)
	{
		H3 data = this.CollectFormData(submitter);
		string kind = this.Kind();
		Encoding encoding = EncodingLookup.NamedEncoding20;
		Stream stream = X3.Z(data, kind, encoding);
		string body = string.Empty;
		using (StreamReader streamReader = new StreamReader(stream))
		{
			body = streamReader.ReadToEnd();
		}
		// The stored value is a fixed prefix followed by the JE.Z form of the body's bytes.
		action.e(ResourceStringDecoder.GetString(508179232) + JE.Z(encoding.GetBytes(body)));
		return this.CreateNavigation(action);
	}

	private zP CreateNavigation(LocatorValue action)
	{
		return zP.Z(action, this, this.jyl().DSFgC());
	}

	private zP CreatePost(LocatorValue action, nw submitter)
	{
		string charset = string.IsNullOrEmpty(this.AcceptCharset()) ? this.jyl().DSFgy() : this.AcceptCharset();
		H3 data = this.CollectFormData(submitter);
		string kind = this.Kind();
		Stream stream = X3.Z(data, kind, charset);
		// When kind matches m7.I, the kind passed with the stream gains a separator and data.Z().
		if (JE.u(kind, m7.I))
		{
			kind = m7.I + ResourceStringDecoder.GetString(508179244) + data.Z();
		}
		return zP.Z(action, stream, kind, this, this.jyl().DSFgC());
	}

	private zP CreateGet(LocatorValue action, nw submitter)
	{
		string charset = string.IsNullOrEmpty(this.AcceptCharset()) ? this.jyl().DSFgy() : this.AcceptCharset();
		H3 data = this.CollectFormData(submitter);
		// The data is written with the charset's encoding and read back as text into action.e.
		Encoding encoding = EncodingLookup.GetCharsetEncoding(charset);
		using (StreamReader streamReader = new StreamReader(data.u(encoding)))
		{
			action.e(streamReader.ReadToEnd());
		}
		return this.CreateNavigation(action);
	}

	private H3 CollectFormData(nw submitter)
	{
		H3 data = new H3();
		foreach (DU control in LR.Z<DU>(this, true, null))
		{
			// A control is included only if LtFgu() is false, its c0FgZ() is not an IU, and its
			// LtFgZ() is this form.
			if (!control.LtFgu() && !(control.c0FgZ() is IU) && control.LtFgZ() == this)
			{
				control.DUFgZ(data, submitter);
			}
		}
		return data;
	}
}
