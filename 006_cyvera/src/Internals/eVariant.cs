namespace Internals
{
  internal enum eVariant
  {
    First = 0,
    Second = 1,
    Third = 2,
  }
}
