/*
 * Holds a layout entry's root container, header and footer style declarations, left and right
 * class records and child entries. Each is read and replaced through a get/set pair with no checks
 * or side effects.
 */
using System.Collections.Generic;
using System.Linq;

internal sealed class LayoutNode3 : LayoutEntry
{
    private Container root;
    private ICssStyleDeclaration header;
    private ICssStyleDeclaration footer;
    private ClassRecord left;
    private ClassRecord right;
    /// <summary>
    /// Starts as an empty sequence, so GetChildren returns a usable enumerable until SetChildren
    /// replaces it, possibly with null.
    /// </summary>
    private IEnumerable<LayoutEntry> children = Enumerable.Empty<LayoutEntry>();
    public LayoutNode3()
    {
    }
    public Container GetRoot()
    {
        return this.root;
    }
    public void SetRoot(Container root)
    {
        this.root = root;
    }
    public IEnumerable<LayoutEntry> GetChildren()
    {
        return this.children;
    }
    public void SetChildren(IEnumerable<LayoutEntry> children)
    {
        this.children = children;
    }
    public ICssStyleDeclaration GetHeader()
    {
        return this.header;
    }
    public void SetHeader(ICssStyleDeclaration header)
    {
        this.header = header;
    }
    public ICssStyleDeclaration GetFooter()
    {
        return this.footer;
    }
    public void SetFooter(ICssStyleDeclaration footer)
    {
        this.footer = footer;
    }
    public ClassRecord GetLeft()
    {
        return this.left;
    }
    public void SetLeft(ClassRecord left)
    {
        this.left = left;
    }
    public ClassRecord GetRight()
    {
        return this.right;
    }
    public void SetRight(ClassRecord right)
    {
        this.right = right;
    }
}
