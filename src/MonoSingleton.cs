using UnityEngine;

/// <summary>The global name of Jalsarix.MonoSingleton: the same instance under both names.</summary>
public class MonoSingleton<T> : Jalsarix.MonoSingleton<T> where T : MonoBehaviour
{
}
