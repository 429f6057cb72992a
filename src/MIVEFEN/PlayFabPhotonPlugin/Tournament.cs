/*
 * Holds one tournament's schedule, state and reward table. GetRewards picks the reward list of the
 * first range whose inclusive valueFrom to valueTo span contains a value. GetReward then picks the
 * first reward in that list whose inclusive place span contains a position.
 */
using System;
using System.Collections.Generic;

namespace MIVEFEN.PlayFabPhotonPlugin
{
    public class Tournament
    {
        public string name;
        public float duration;
        public float durationOpen;
        public string rangeKey;
        public string competitionKey;

        public float rangeValue;
        public float? timeToJoinEnd;
        public DateTime? joinEndDate;
        public float? timeToEnd;
        public DateTime? endDate;
        public float timeToNextTournament;
        public DateTime nextTournamentDate;
        public bool rewarded;
        public bool banned;

        public List<Date> dates;
        public List<Range> ranges;

        public double value;

        /// <summary>
        /// Returns an empty list when no range matches; with ranges 0–100 and 101–200, a value of
        /// 100.5 matches neither.
        /// </summary>
        public List<Reward> GetRewards(float value)
        {
            for (int i = 0; i < ranges.Count; i++)
            {
                if (value >= ranges[i].valueFrom && value <= ranges[i].valueTo)
                {
                    return ranges[i].rewards;
                }
            }
            return new List<Reward>();
        }

        /// <summary>
        /// Returns null when no range or no place span matches.
        /// </summary>
        public Reward? GetReward(float value, int position)
        {
            var rewards = GetRewards(value);
            var index = rewards.FindIndex((x) => { return position >= x.placeFrom && position <= x.placeTo; });
            if (index >= 0)
            {
                return rewards[index];
            }
            return null;
        }
    }
}
