// Stand-in for the ad network (rewarded videos and interstitials): nothing is shown. A rewarded video is
// reported as watched on the next frame of the engine loop; an interstitial is only counted.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Ads
    {
        public static int InterstitialCount;

        private static AdsRunner runner;

        public static void ShowRewarded(Action onWatched)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("AdsNetwork");
                Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<AdsRunner>();
            }
            runner.pending.Add(onWatched);
        }

        public static void ShowInterstitial()
        {
            InterstitialCount++;
        }
    }

    // hidden helper on a DontDestroyOnLoad object: reports the pending videos as watched in its next Update
    internal class AdsRunner : MonoBehaviour
    {
        internal List<Action> pending = new List<Action>();

        private void Update()
        {
            if (pending.Count == 0)
                return;
            List<Action> watched = pending;
            pending = new List<Action>();
            foreach (Action onWatched in watched)
                onWatched();
        }
    }
}
