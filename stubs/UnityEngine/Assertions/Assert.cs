// Stand-in for UnityEngine.Assertions: src only imports the namespace, so Assert is a blank placeholder.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
	}
}
