/*
 * Provides this group's default-option shortcuts, its text dump, its two tree walks and deep
 * cloning. Both walks visit this node before its content children, and the visitor walk composes
 * transforms down the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;

internal partial class LayoutNode2
{
	public TextRange BuildDefault()
	{
		return Build(LayoutOptions.GetDefault());
	}

	public IEnumerable<GroupList> EnumerateDefaultOutlines()
	{
		return EnumerateOutlines(LayoutOptions.GetDefault());
	}

	public override string ToString()
	{
		// Only direct children that are GeometryShape contribute, joined with no separator; nested
		// groups add nothing.
		return string.Join(null, GetChildren().GetItems().OfType<GeometryShape>().Select(shape => shape.ToString()));
	}

	internal override void Traverse(Action<ContentElement, GraphicsStateValues> visit, bool isRoot = true)
	{
		if (isRoot)
		{
			GetKind();
		}

		// Pre-order: the node is visited before any child, and children always get isRoot false.
		visit.Invoke(this, base.GetGraphicsState());
		foreach (ContentElement child in GetChildren().OfType<ContentElement>())
		{
			child.Traverse(visit, false);
		}
	}

	internal override void Traverse(LayoutVisitor visitor, Matrix transform)
	{
		visitor.Enter(this);
		// Own transform is applied first, then the inherited one, so children receive the full
		// transform down to them.
		transform = Matrix.Multiply(GetTransform(), transform);
		foreach (ContentElement child in GetChildren().OfType<ContentElement>())
		{
			child.Traverse(visitor, transform);
		}

		// Leave pairs with the Enter above, so the visitor sees each group's children bracketed by
		// its own calls.
		visitor.Leave();
	}

	internal override Element2 Clone(Document2 document)
	{
		// Every child is cloned into the target document, not only ContentElement ones, so the
		// copy is deep.
		LayoutNode2 clone = new LayoutNode2(document, null);
		clone.SetState(GetState());
		clone.SetTransform(GetTransform());
		foreach (Element2 child in GetChildren())
		{
			clone.GetChildren().Add(child.Clone(document));
		}

		return clone;
	}
}
