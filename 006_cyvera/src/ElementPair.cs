/*
 * Presents an array of named items as a fixed pair: First is the first item, or default when the
 * array is empty, and Second is the second item, or First when there is only one. The indexer,
 * enumerator and Count all follow that two-slot view, while GetLabel joins every item's label.
 */
using System;
using System.Collections;
using System.Collections.Generic;

// Pair of two named elements.
internal class ElementPair<T0> : NodeBase2, INamed, IEnumerable<INamed>, IEnumerable
      where T0 : INamed
{
  private readonly T0[] elements;
  public ElementPair(T0[] elements = null)
  {
    this.elements = (elements ?? Array.Empty<T0>());
  }
  public INamed this[int index]
  {
    get
    {
      switch (index)
      {
        case 0:
          return this.First();
        case 1:
          return this.Second();
        default:
          throw new ArgumentOutOfRangeException(ResourceStringDecoder.GetString(508173463));
      }
    }
  }
  public string GetLabel()
  {
    int count = this.elements.Length;
    string[] array = new string[count];
    for (int i = 0; i < count; i++)
    {
      array[i] = this.elements[i].GetLabel();
    }
    // When IntConverter.Z returns true for the two labels, only the first one is kept.
    if (count == 2 && IntConverter.Z(array[1], array[0]))
    {
      count = 1;
      array = new string[]
      {
        array[0]
      };
    }
    return string.Join(ResourceStringDecoder.GetString(508186923), array);
  }

  public int Count()
  {
    // Always 2, even for an empty or longer array.
    return 2;
  }

  public T0 First()
  {
    if (this.elements.Length != 0)
    {
      return this.elements[0];
    }
    return default(T0);
  }

  public T0 Second()
  {
    if (this.elements.Length <= 1)
    {
      return this.First();
    }
    return this.elements[1];
  }

  IEnumerator<INamed> IEnumerable<INamed>.GetEnumerator()
  {
    yield return this.First();
    yield return this.Second();
  }

  IEnumerator IEnumerable.GetEnumerator()
  {
    return ((IEnumerable<INamed>)this).GetEnumerator();
  }
}
