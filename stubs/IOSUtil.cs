// Stand-in for Game Center behind IOSUtil: no service, the achievements screen is only announced.
using UnityEngine;

namespace com.selredor.utils
{
    public class IOSUtil
    {
        private static IOSUtil _Instance;

        public static IOSUtil Instance()
        {
            if (_Instance == null) _Instance = new IOSUtil();
            return _Instance;
        }

        public void ShowAchievementsUI() => Debug.Log("[game center] would open the achievements screen");
    }
}
