/*
 * Maps names, compared case-insensitively, to factories that build operations for a target,
 * starting with two built-in entries. Create builds from a registered factory and leaves it
 * registered, while TakeHandler removes the factory it returns. A null or unknown name falls back
 * to CreateDefault, which yields null.
 */
using System;
using System.Collections.Generic;

internal sealed class HandlerRegistry2 : RegistryBase
{
    private readonly Dictionary<string, HandlerCreator> handlers = new Dictionary<string, HandlerCreator>(StringComparer.OrdinalIgnoreCase)
    {
        { KeyTable.Key01, target => new PrimaryHandler(target) },
        { KeyTable.Key02, target => new SecondaryHandler(target) }
    };

    /// <summary>
    /// Dictionary.Add throws ArgumentException when the name, ignoring case, is already present.
    /// </summary>
    public void Add(string name, HandlerCreator creator)
    {
        handlers.Add(name, creator);
    }

    /// <summary>
    /// Returns null when the name is absent. A found factory is removed, so a second call with the
    /// same name gets null. Unlike Create, a null name is not checked, and TryGetValue throws on
    /// it.
    /// </summary>
    public HandlerCreator TakeHandler(string name)
    {
        HandlerCreator creator;
        if (handlers.TryGetValue(name, out creator))
        {
            handlers.Remove(name);
        }
        return creator;
    }

    protected AsyncOperation CreateDefault(ExtensionTarget target, string name)
    {
        return null;
    }

    public AsyncOperation Create(ExtensionTarget target, string name)
    {
        HandlerCreator creator;
        if (name != null && handlers.TryGetValue(name, out creator))
        {
            return creator(target);
        }
        return CreateDefault(target, name);
    }

    internal delegate AsyncOperation HandlerCreator(ExtensionTarget target);
}
