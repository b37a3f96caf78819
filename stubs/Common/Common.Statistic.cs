// Stand-in for the outside library namespace Common.Statistic: the game names it only in a using (ManyMoneyView.cs) and takes no type from it.
namespace Common.Statistic
{
}
