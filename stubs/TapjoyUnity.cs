// Stand-in for the Tapjoy plugin's TapjoyUnity.TapjoyRuntimeCallbacks, the base class that
// src/TapjoyUnity/TapjoyCallbacksSample.cs overrides to hand the plugin a user id.
namespace TapjoyUnity
{
	public abstract class TapjoyRuntimeCallbacks
	{
		public virtual string GetFyberUserId()
		{
			return string.Empty;
		}
	}
}
