/*
 * Extension methods on elements. One resolves a style declaration through the element's style
 * host. The others set attributes on each element of a sequence and return that same sequence, so
 * calls can be chained. The null checks these methods make throw ArgumentNullException before any
 * element is touched.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static class ElementExtensions
{
    public static ICssStyleDeclaration GetRootContainer(this IElement element)
    {
        element = element ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508167903));
        // The cast throws if element is not a Container, and a missing y or g makes the method
        // return null.
        StyleHost host = ((Container)element).y?.g;
        if (host == null)
        {
            return null;
        }
        return Dw.hlo(host, element, (string)null);
    }

    public static T ApplyAttribute<T>(this T context, string selector, string attribute) where T : class, IEnumerable<IElement>
    {
        T context0 = context;
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508167850));
        }

        context = context0;
        selector = selector ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508167861));
        // Only elements of type nw are visited and the others are skipped. attribute is not
        // checked, so a null passes through to cnFgZ.
        foreach (nw element in context.OfType<nw>())
        {
            ((cn)Ax.Z((IElement)element))?.cnFgZ(selector, attribute, (string)null);
        }
        return context;
    }

    public static T ApplyAttributes<T>(this T context, IEnumerable<KeyValuePair<string, string>> selectors) where T : class, IEnumerable<IElement>
    {
        T context0 = context;
        if (context == null)
        {
            throw new ArgumentNullException(ResourceStringDecoder.GetString(508167808));
        }

        context = context0;
        selectors = selectors ?? throw new ArgumentNullException(ResourceStringDecoder.GetString(508167819));
        foreach (nw element in context.OfType<nw>())
        {
            // selectors is enumerated again for each element, so a sequence that can be read only
            // once would apply only to the first element.
            foreach (KeyValuePair<string, string> keyValuePair in selectors)
            {
                ((cn)Ax.Z((IElement)element))?.cnFgZ(keyValuePair.Key, keyValuePair.Value, (string)null);
            }
        }
        return context;
    }

    /// <summary>
    /// The dictionary from ToPropertyDictionary goes to ApplyAttributes, which performs the null
    /// checks.
    /// </summary>
    public static T ApplyAttributesFromObject<T>(this T context, object value) where T : class, IEnumerable<IElement>
    {
        Dictionary<string, string> dictionary = CoreExtensions.ToPropertyDictionary(value);
        return ApplyAttributes(context, dictionary);
    }
}
