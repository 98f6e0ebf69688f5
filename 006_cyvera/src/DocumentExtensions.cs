/*
 * Extension helpers over layout entries. RunAsync starts a load through the session's
 * FontLoaderService for a URL taken from an entry's style, but only when HasActiveContent finds
 * the entry shown; FindAncestor searches an entry subtree for the entry of a given node. RunAsync
 * requires the entry's node to have an owner whose session provides the loader, and throws
 * InvalidOperationException otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;

internal static class DocumentExtensions
{
    public static System.Threading.Tasks.Task RunAsync(this LayoutEntry entry, CancellationToken cancellationToken)
    {
        // A node without an owner gives a null session, which falls into the throw below.
        IDocumentSession session = entry.GetNode().Owner?.GetSession();
        if (session == null)
        {
            throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508193181));
        }

        FontLoaderService loader = session.Get<FontLoaderService>()
            ?? throw new System.InvalidOperationException(ResourceStringDecoder.GetString(508192851));

        List<Task> tasks = new List<Task>();

        // Hidden content starts no load, and the method then returns the completed task that
        // WhenAll gives for an empty list.
        if (DocumentExtensions.HasActiveContent(entry))
        {
            LayoutNode3 node = entry as LayoutNode3;
            if (node != null)
            {
                IElement element = node.GetNode() as IElement;
                // Only a UrlValue under property N starts a load; a null or any other value type
                // is skipped.
                UrlValue source = ((IPropertySource)node.GetFooter()).GetProperty(ResourceNames.N).GetValue() as UrlValue;
                if (source != null)
                {
                    LocatorValue locator = new LocatorValue(CurveMath.GetLocation(source));
                    FontFile font = new FontFile(element, locator);
                    TaskHandleBase handle = loader.Load(font);
                    // Cancelling the token cancels the loader handle.
                    CancellationTokenRegistration registration = cancellationToken.Register(((ICancelable)handle).Cancel);

                    Task loadTask = handle.GetTask();
                    // Disposes the registration once the load ends. CancellationToken.None lets
                    // this continuation run even after the token has been cancelled.
                    loadTask.ContinueWith(_ => registration.Dispose(), CancellationToken.None, TaskContinuationOptions.ExecuteSynchronously, TaskScheduler.Default);
                    tasks.Add(loadTask);
                }
            }
        }

        // The list holds at most one task.
        return System.Threading.Tasks.Task.WhenAll(tasks);
    }

    public static bool HasActiveContent(
        this LayoutEntry entry)
    {
        // Entries whose node has no owner count as inactive; entries of any type other than
        // LayoutNode3 with an owner count as active.
        if (entry.GetNode().Owner != null)
        {
            LayoutNode3 node = entry as LayoutNode3;
            if (node != null)
            {
                ICssStyleDeclaration style = node.GetFooter();
                IHtmlElement element = node.GetNode() as IHtmlElement;
                // The element's hidden flag, display none and visibility hidden each make the
                // entry inactive, checked in that order.
                if (element != null && element.IsHidden)
                    return false;
                if (StyleValues.GetDisplay(style) == KeywordKind.None)
                    return false;
                if (StyleValues.GetVisibility(style) == KeywordKind.Hidden)
                    return false;
            }
            return true;
        }
        return false;
    }

    public static LayoutEntry FindAncestor(
     this LayoutEntry entry,
         Container target)
    {
        // Despite the name, this is a preorder search that returns the entry whose node is target,
        // compared with !=. Because Select is lazy, FirstOrDefault stops at the first child whose
        // subtree contains it; the result is null when no entry matches.
        if (entry.GetNode() != target)
        {
            return
                entry.GetChildren()
                .Select(child => FindAncestor(child, target))
                .Where(found => found != null)
                .FirstOrDefault();
        }
        return entry;
    }
}
