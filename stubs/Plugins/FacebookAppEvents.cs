// Stand-in of the Facebook SDK's app events: logged events are kept in `appEvents` instead of being sent.
using System.Collections.Generic;

namespace Facebook.Unity
{
    public static partial class FB
    {
        public static List<KeyValuePair<string, Dictionary<string, object>>> appEvents = new List<KeyValuePair<string, Dictionary<string, object>>>();

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            appEvents.Add(new KeyValuePair<string, Dictionary<string, object>>(logEvent, parameters));
        }
    }
}
