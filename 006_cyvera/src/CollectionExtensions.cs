/*
 * Extension helpers that read or set each sheet's y name and b flag on style sheet lists, and wrap
 * a container's items as such a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal static partial class CollectionExtensions
{
    public static System.Collections.Generic.IEnumerable<string> EnumerateNames(this IStyleSheetList list)
    {
        foreach (IStyleSheet sheet in list) {
            if (string.IsNullOrEmpty(sheet.y)) {
                // An empty name comes out as null, so every unnamed sheet yields null.
                yield return null;
            } else {
                yield return sheet.y;
            }
        }
    }

    public static System.Collections.Generic.IEnumerable<string> GetUnselectedNames(this IStyleSheetList list)
    {
        System.Collections.Generic.List<string> selected = new System.Collections.Generic.List<string>();
        foreach (IStyleSheet sheet in list) {
            string name = sheet.y;
            if (!string.IsNullOrEmpty(name) && !selected.Contains(name) && sheet.b) {
                selected.Add(name);
            }
        }

        // Returns the names of sheets whose b is false: names with b true are collected and Except
        // removes them. Except also drops duplicates, so each remaining name appears once, and
        // null appears once if any sheet is unnamed.
        return System.Linq.Enumerable.Except(list.EnumerateNames(), selected);
    }

    public static void SelectByName(this IStyleSheetList list, string selectedName)
    {
        foreach (IStyleSheet sheet in list) {
            string name = sheet.y;
            if (!string.IsNullOrEmpty(name)) {
                // Sets b to false for sheets named selectedName and to true for every other named
                // sheet; unnamed sheets keep their flag.
                sheet.b = name != selectedName;
            }
        }
    }

    public static IStyleSheetList AsCollection(this Container container)
    {
        return new ItemList(container.EnumerateItems());
    }

    public static pC GetNonNullNames(this Container container)
    {
        // Unlike EnumerateNames, empty names pass through here; only null is filtered out.
        return new zC(container.EnumerateItems().Select(sheet => sheet.y).Where(name => name != null));
    }

    public static string GetFirstValue(this IStyleSheetList list, string name)
    {
        string value = null;

        // The property is read in the loop's iterator clause, so the loop stops after the first
        // non-null result. An empty list returns null.
        for (int count = list.u, i = 0; i < count && value == null; value = list[i].GetProperty(name), i++) {
        }

        return value;
    }
}
