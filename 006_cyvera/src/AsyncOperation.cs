/*
 * Base for asynchronous operations. It holds an ExtensionTarget and an IStreamSource, both fixed
 * at construction, for subclasses that implement RunAsync.
 */
using System.Threading.Tasks;

internal abstract class AsyncOperation
{
    private readonly ExtensionTarget definition;
    private readonly IStreamSource source;

    public abstract Task RunAsync();

    public AsyncOperation(ExtensionTarget definition, IStreamSource source)
    {
        this.definition = definition;
        this.source = source;
    }

    public IStreamSource Source()
    {
        return source;
    }

    public ExtensionTarget Definition()
    {
        return definition;
    }

    public LocatorValue CreateLocator()
    {
        // A null or empty ImageBox produces a null locator instead of a LocatorValue.
        if (!string.IsNullOrEmpty(definition.ImageBox))
        {
            return new LocatorValue(definition.ImageBox);
        }
        return null;
    }
}
