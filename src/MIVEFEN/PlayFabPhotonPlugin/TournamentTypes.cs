using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    /// <summary>A tournament's date.</summary>
    [Serializable]
    public class Date
    {
    }

    /// <summary>The rewards for players whose range value lies within valueFrom to valueTo.</summary>
    [Serializable]
    public class Range
    {
        public float valueFrom;
        public float valueTo;
        public List<Reward> rewards;
    }

    /// <summary>What the places placeFrom to placeTo (zero-based, inclusive) win.</summary>
    [Serializable]
    public struct Reward
    {
        public int placeFrom;
        public int placeTo;
        public int type;
        public int amount;
    }
}
