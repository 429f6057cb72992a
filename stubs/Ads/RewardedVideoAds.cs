// Stand-in for the ad network's SDK (rewarded videos), plain and in-process: a video is cached as
// soon as the app starts the network; a shown video reports itself watched on a later frame, and
// the next one is cached.
using System;
using UnityEngine;

namespace AdNetwork
{
    public class RewardedVideoAds
    {
        readonly Action<bool> closed;

        public bool IsCached { get; private set; } = true;

        public RewardedVideoAds(Action<bool> closed) => this.closed = closed;

        public void Show()
        {
            IsCached = false;
            var frame = Time.frameCount;
            Action report = null;
            report = () =>
            {
                if (Time.frameCount == frame)
                    return;
                Engine.Updated -= report;
                IsCached = true;
                closed(true);
            };
            Engine.Updated += report;
        }
    }
}
