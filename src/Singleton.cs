/// <summary>The global name of Jalsarix.Singleton: the same instance under both names.</summary>
public class Singleton<T> : Jalsarix.Singleton<T> where T : class, new()
{
}
