// Stand-in for the Umeng analytics SDK: each event is printed instead of sent.
using UnityEngine;

namespace Umeng
{
    public static class Analytics
    {
        public static void Event(string eventId) => Debug.Log("[umeng] event " + eventId);
    }

    public static class GA
    {
        public static void StartLevel(string level) => Debug.Log("[umeng] start level " + level);

        public static void FinishLevel(string level) => Debug.Log("[umeng] finish level " + level);

        public static void FailLevel(string level) => Debug.Log("[umeng] fail level " + level);
    }
}
