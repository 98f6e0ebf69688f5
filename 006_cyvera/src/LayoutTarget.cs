/*
 * Pairs the annotation in glw with a QuadBounds and reports a target for that annotation, taken
 * first from kdd and then from the entries of kdf in a fixed order of entry types.
 */
using System.Linq;

internal sealed partial class LayoutTarget
{
    private readonly QuadBounds bounds;

    public LayoutTarget(lq annotation, QuadBounds bounds)
    {
        this.glw = annotation;
        this.bounds = bounds;
    }

    public QuadBounds GetLayout()
    {
        return this.bounds;
    }

    public bool HasTarget()
    {
        if (this.glw.kdd() != null)
        {
            return true;
        }
        // Only object entries count here. Text and Tq entries do not make HasTarget true, though
        // DescribeTarget can still return text for them.
        return this.glw.kdf().OfType<ObjectEntry>().Any<ObjectEntry>();
    }

    public string DescribeTarget()
    {
        PageDestination destination = this.glw.kdd();
        ContentStream content;
        // A direct destination wins; otherwise the first object entry supplies one.
        if (destination == null)
        {
            ObjectEntry entry = this.glw.kdf().OfType<ObjectEntry>().FirstOrDefault<ObjectEntry>();
            if (entry != null)
            {
                destination = entry.ReadObject();
            }
        }
        if (destination != null)
        {
            DestinationObject target = destination.ToDestinationObject();
            if (target == null)
            {
                content = null;
            }
            else
            {
                content = ((ChangeTracker)NodeExtensions.ToKa(target)).Z();
            }
            // Once a destination exists, missing content gives null without trying the text or Tq
            // entries.
            if (content == null)
            {
                return null;
            }
            return string.Format(ResourceStringDecoder.GetString(508452046), content.jnh().u(), content.jnh().Z());
        }
        // The fallbacks run in order: the first TextEntry, then the first Tq, else null.
        TextEntry textEntry = this.glw.kdf().OfType<TextEntry>().FirstOrDefault<TextEntry>();
        if (textEntry != null)
        {
            return textEntry.ReadText();
        }
        Tq tq = this.glw.kdf().OfType<Tq>().FirstOrDefault<Tq>();
        if (tq != null)
        {
            return tq.Z();
        }
        return null;
    }
}
