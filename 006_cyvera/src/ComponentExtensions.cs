/*
 * Extension methods over ContainerHandle and IHtmlDocument that create, detach and enumerate
 * elements, run actions through f.Z, and push state changes to trackers. CreateElement scans types
 * by reflection, builds the first instance a constructor yields, and adopts it into the document.
 * UpdateStates and PropagateTo both walk the trackers from handle.kwj().Z() across related
 * containers, and UpdateStates ends by calling RefreshAll. InitializeAsync awaits every start task
 * before it collects any stop task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

internal static class ComponentExtensions
{
	internal static void ForEachWhere(this ContainerHandle handle, Predicate<sC> predicate, Action<sC> action)
	{
		// The enumerator is disposed in finally, so it is released even when the predicate or the
		// action throws.
		IEnumerator<sC> enumerator = handle.Z<sC>().GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				sC current = enumerator.Current;
				if (predicate(current))
				{
					action(current);
				}
			}
		}
		finally
		{
			if (enumerator != null)
			{
				((IDisposable)enumerator).Dispose();
			}
		}
	}

	public static TElement CreateElement<TElement>(this IHtmlDocument document) where TElement : IElement
	{
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508166405));
		}
		// Picks the first type that passes both mE.Z filters; when none does, control falls
		// through to the ArgumentException at the end.
		Type elementType = (from t in mE.kdq(typeof(ServiceScope)).GetTypes()
			where mE.Z<TElement>(t)
			where !mE.Z(t)
			select t).FirstOrDefault();
		if (elementType != null)
		{
			// Constructors are tried fewest parameters first. A ContainerHandle parameter receives
			// the document, and every other parameter receives its declared default value.
			foreach (ConstructorInfo item in elementType.GetConstructors().OrderBy((ConstructorInfo c) => c.GetParameters().Length))
			{
				ParameterInfo[] parameters = item.GetParameters();
				object[] array = new object[parameters.Length];
				for (int i = 0; i < parameters.Length; i++)
				{
					array[i] = ((!(parameters[i].ParameterType == typeof(ContainerHandle))) ? parameters[i].DefaultValue : document);
				}
				object obj = item.Invoke(array);
				if (obj == null)
				{
					continue;
				}
				TElement val = (TElement)obj;
				(val as ElementBase2)?.WRFgZ();
				document.AdoptNode((Container)val);
				return val;
			}
		}
		throw new ArgumentException(ResourceStringDecoder.GetString(508166416));
	}

	public static void Detach(this IHtmlDocument document, Container node)
	{
		// Only iR nodes can be detached. The node is first removed from whatever U() returns, then
		// handed the document; that argument is null when the document is not a ContainerHandle.
		if (node is iR child)
		{
			child.U()?.u(child, false);
			child.Z(document as ContainerHandle);
			return;
		}
		throw new vS(dS.InvalidArgument);
	}

	internal static void ExecuteAsync(this ContainerHandle handle, Action action)
	{
		f.Z(handle.Z(), action, CA.Default);
	}

	internal static Task ExecuteAsync(this ContainerHandle handle, Action<CancellationToken> action)
	{
		// The void action is wrapped in a function returning true so it can use the same generic
		// f.Z path as ExecuteAsyncWithResult.
		return f.Z<bool>(handle.Z(), (CancellationToken token) =>
		{
			action(token);
			return true;
		}, CA.Default);
	}

	internal static Task<T> ExecuteAsyncWithResult<T>(this ContainerHandle handle, Func<CancellationToken, T> func)
	{
		return f.Z(handle.Z(), func, CA.Default);
	}

	internal static void UpdateStates(this ContainerHandle handle, AC change)
	{
		// The trackers are copied to an array first. With no trackers the method returns early and
		// RefreshAll is not called.
		cC[] array = handle.kwj().Z().ToArray();
		if (array.Length == 0)
		{
			return;
		}
		IEnumerable<Container> enumerable = KC.y(change.CCFgZ());
		for (int i = 0; i < array.Length; i++)
		{
			cC tracker = array[i];
			// Null means no container has passed the filters yet. After a false is computed, every
			// later container is skipped, so false sticks; otherwise the last value wins. Example:
			// containers computing true, false, true leave false, while true, true leave true.
			bool? flag = null;
			IEnumerator<Container> enumerator = enumerable.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					Container current = enumerator.Current;
					cC.aix state = tracker.jiq(current);
					if (state.Z())
					{
						continue;
					}
					if (!(current == change.CCFgZ()) && !state.u)
					{
						continue;
					}
					if (change.Z() && !state.y)
					{
						continue;
					}
					if (change.Z() && state.D != null && (!state.D.Contains(change.CCFgu()) || change.CCFgC() != null))
					{
						continue;
					}
					if (change.u() && !state.C)
					{
						continue;
					}
					if (change.C() && !state.eji)
					{
						continue;
					}
					bool? flag2 = flag;
					if ((!flag2.GetValueOrDefault()) && flag2.HasValue)
					{
						continue;
					}
					flag = (change.Z() && !state.b) || (change.u() && !state.U);
				}
			}
			finally
			{
				if (enumerator != null)
				{
					((IDisposable)enumerator).Dispose();
				}
			}
			// A tracker that matched no container is left unchanged.
			if (flag.HasValue)
			{
				tracker.Z(change.Z(flag.Value));
			}
		}
		// Refresh runs once, after every tracker has been updated.
		handle.RefreshAll();
	}

	internal static void PropagateTo(this ContainerHandle handle, Container source)
	{
		IEnumerable<Container> targets = KC.C(source);
		// This is a lazy sequence, so it is enumerated again for each target, giving targets ×
		// trackers calls.
		IEnumerable<cC> trackers = handle.kwj().Z();
		foreach (Container item in targets)
		{
			foreach (cC tracker in trackers)
			{
				tracker.Z(item, source);
			}
		}
	}

	internal static void InvokeNameValidator(this ContainerHandle handle)
	{
		if (!handle.y())
		{
			return;
		}
		INamedItem namedItem = handle.DSFgZ() as INamedItem;
		if (namedItem != null)
		{
			string name = namedItem.Z;
			if (!string.IsNullOrEmpty(name))
			{
				Predicate<string> predicate = (string value) => false;
				predicate(name);
			}
		}
	}

	internal static void RefreshAll(this ContainerHandle handle)
	{
		handle.kwj().kmh();
	}

	internal static void NoOp(this ContainerHandle handle)
	{
	}

	public static IEnumerable<Task> CollectStartTasks(this IHtmlDocument document)
	{
		return ClientExtensions.GetTasksOfType<et>(document.DSFgZ());
	}

	public static IEnumerable<Task> CollectStopTasks(this IHtmlDocument document)
	{
		return ClientExtensions.GetTasksOfType<kd>(document.DSFgZ());
	}

	public static async Task InitializeAsync(this IHtmlDocument document)
	{
		// ToArray starts all start tasks before the first await. If any of them faults, WhenAll
		// throws and the stop tasks are never collected or awaited.
		await Task.WhenAll(document.CollectStartTasks().ToArray()).ConfigureAwait(continueOnCapturedContext: false);
		await Task.WhenAll(document.CollectStopTasks().ToArray()).ConfigureAwait(continueOnCapturedContext: false);
	}

	public static IEnumerable<TaskHandleBase> EnumerateItems(this IHtmlDocument document)
	{
		// The method is not an iterator, so the null check runs at call time. GetAsync itself runs
		// only when the result is enumerated, and again on each enumeration; null results are
		// dropped.
		if (document == null)
		{
			throw new ArgumentNullException(ResourceStringDecoder.GetString(508166606));
		}
		return from item in document.Z.OfType<IAsyncSource>().Select((IAsyncSource source) => source.GetAsync())
			where item != null
			select item;
	}
}
