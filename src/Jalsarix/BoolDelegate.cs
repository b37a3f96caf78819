/*
 * Declares a delegate that takes no arguments and returns a bool.
 */
namespace Jalsarix
{
    public delegate bool BoolDelegate();
}
