// The event system's data managers. SlotsManager imports this namespace but uses none of its
// types, so it is declared here empty.
namespace DataBase.DataManager.EventSystem
{
}
