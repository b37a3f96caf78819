/// <summary>
/// The namespace of the slot machine's helpers. ManyMoneyView names it in a using and takes no type
/// from it.
/// </summary>
namespace SlotMachineHelper
{
}
