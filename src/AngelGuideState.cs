/*
 * Plain data holder of four flags that record which angel guide steps have been shown or applied.
 */
using Jalsarix;
using UnityEngine;

public class AngelGuideState
{
    public bool isGuideShowed;
    public bool isAngelAddToUser;
    public bool isMainAngelGuideShow;
    public bool hasShowBeginAngelGuide;
}
