// Stand-in for the outside library namespace PT.Widgets: the game names it only in a using (DailyBuyViewModel.cs) and takes no type from it.
namespace PT.Widgets
{
}
