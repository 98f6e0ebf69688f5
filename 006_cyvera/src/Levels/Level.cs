/*
 * Four levels with implicit values that rise in declared order, from Low as 0 to Critical as 3.
 */
namespace Levels {
    internal enum Level {

        Low,

        Medium,

        High,

        Critical
    }
}
