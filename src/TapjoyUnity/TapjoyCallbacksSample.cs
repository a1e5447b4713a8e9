namespace TapjoyUnity
{

    public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
    {
        /// <summary>
        /// Empty string means no Fyber user id is given.
        /// </summary>
        public override string GetFyberUserId()
        {
            // If you'd like to use the FyberUserId use your method of getting an id here.
            // See Fyber documentation for more details
            return string.Empty;
        }
    }
}
