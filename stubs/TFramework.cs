// Stand-in for the TFramework logger: DEBUG.Log writes as Debug.Log does.
namespace TFramework
{
	public static class DEBUG
	{
		public static void Log(object message) => UnityEngine.Debug.Log(message);
	}
}
