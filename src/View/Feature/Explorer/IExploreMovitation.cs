/*
 * Declares enumerator-returning game-start hooks and a tool-click handler that takes success and
 * failure enumerators.
 */
using System.Collections;

namespace View.Feature.Explorer
{
    public interface IExploreMovitation
    {
        IEnumerator BeforeGameStart();
        IEnumerator OnGameReadyToPlay();
        void OnToolItemClick(string toolName,IEnumerator onSuccess,IEnumerator onFail);
    }
}
