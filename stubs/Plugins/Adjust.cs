// Stand-in of the Adjust attribution SDK: tracked events are kept in `trackedEvents` instead of being sent.
using System.Collections.Generic;

namespace com.adjust.sdk
{
    public class AdjustEvent
    {
        public string eventToken;
        public Dictionary<string, string> callbackParameters = new Dictionary<string, string>();

        public AdjustEvent(string eventToken)
        {
            this.eventToken = eventToken;
        }

        public void addCallbackParameter(string key, string value)
        {
            callbackParameters[key] = value;
        }
    }

    public class Adjust
    {
        public static List<AdjustEvent> trackedEvents = new List<AdjustEvent>();

        public static void trackEvent(AdjustEvent adjustEvent)
        {
            trackedEvents.Add(adjustEvent);
        }
    }
}
