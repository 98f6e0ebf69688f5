/// <summary>
/// Mutable holder of three public ints. The parameterless constructor sets all three to zero.
/// </summary>
internal sealed class IntTriple
{
  public int First;
  public int Second;
  public int Third;
  public IntTriple(int first, int second, int third)
  {
    First = first;
    Second = second;
    Third = third;
  }

  public IntTriple()
  {
    First = 0;
    Second = 0;
    Third = 0;
  }
}
