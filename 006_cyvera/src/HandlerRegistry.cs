/*
 * Maps names, compared case-insensitively, to factories that build a pseudo-element for an
 * element. Three names are preset to T0 factories that carry the same name. Register throws if the
 * name already exists. Unregister returns the removed factory or null. Run falls back to
 * CreateDefaultHandler, which returns null, for empty or unknown names.
 */
using System;
using System.Collections.Generic;

internal sealed class HandlerRegistry : IQueryRunner
{
	internal delegate IPseudoElement ResultFactory(IElement element);

	private readonly Dictionary<string, ResultFactory> handlers = new Dictionary<string, ResultFactory>(StringComparer.OrdinalIgnoreCase)
	{
		{
			iL.Z,
			element => new T0(element, iL.Z)
		},
		{
			iL.u,
			element => new T0(element, iL.u)
		},
		{
			iL.C,
			element => new T0(element, iL.C)
		}
	};

	public void Register(string name, ResultFactory factory)
	{
		this.handlers.Add(name, factory);
	}

	public ResultFactory Unregister(string name)
	{
		ResultFactory value = null;
		if (this.handlers.TryGetValue(name, out value))
		{
			this.handlers.Remove(name);
		}
		return value;
	}

	protected IPseudoElement CreateDefaultHandler(IElement element, string name)
	{
		return null;
	}

	public IPseudoElement Run(IElement element, string name)
	{
		if (!string.IsNullOrEmpty(name) && this.handlers.TryGetValue(name, out var value))
		{
			return value(element);
		}
		return this.CreateDefaultHandler(element, name);
	}
}
