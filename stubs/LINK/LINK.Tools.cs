// Stand-in for the outside library namespace LINK.Tools: the game names it only in a using (EventGildDialog.cs) and takes no type from it.
namespace LINK.Tools
{
}
