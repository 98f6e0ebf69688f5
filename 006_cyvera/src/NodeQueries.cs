/// <summary>
/// Holds no members; being static, it cannot be instantiated.
/// </summary>
internal static class NodeQueries
{
}
