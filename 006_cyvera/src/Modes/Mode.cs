/*
 * Three modes with implicit values; None is 0, so an unset Mode field reads as None.
 */
namespace Modes
{
    internal enum Mode
    {
        None,

        Read,

        Write
    }
}
