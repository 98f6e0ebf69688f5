/*
 * Lazily yields records by taking jqq from the cursor that jql returns, for as long as its Z
 * reports true.
 */
using System.Collections.Generic;

internal sealed partial class RecordSet
{
    internal IEnumerable<RecordSet.Record> EnumerateRecords()
    {
       var cursor = jql();
       while (cursor.Z())
       {
          yield return cursor.jqq();
       }
    }
}
