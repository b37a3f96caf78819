// The event slot machine's views. EventManager imports this namespace but uses none of its types,
// so it is declared here empty.
namespace Jalsarix.Event.Views.EventSlotMachine
{
}
