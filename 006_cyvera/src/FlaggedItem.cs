/// <summary>
/// Starts from the query's default flags and toggles the Matched bit by XOR when the column value
/// matches its format. A null format counts as an empty one.
/// </summary>
internal sealed class FlaggedItem(ColumnContext context, string name) : ColumnConverterBase(context, name, true) {
    public override ColumnValue ComputeFlags(Query query) {
        var flags = ColumnConverterBase.DefaultFlags(query);
        if (ColumnConverterBase.IsMatch(Column().Value, Column().Format ?? string.Empty)) flags ^= ColumnValue.Matched;
        return flags;
    }
}
