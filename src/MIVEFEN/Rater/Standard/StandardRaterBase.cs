using System;
using MIVEFEN.Core;
using UnityEngine;

namespace MIVEFEN.Rater.Standard
{
    public enum RaterWindowVariant
    {
        Standard
    }

    /// <summary>
    /// The rater plug-in: counts the stages won and asks for a rating when the game's rules allow,
    /// from the first session, while shown ("ShowRaterCount") fewer times than the limit.
    /// </summary>
    public abstract class StandardRaterBase<T> : Singleton<T> where T : StandardRaterBase<T>
    {
        public RaterWindowVariant RaterWindowVariant;

        Func<int> sessionNumber, winsBeforeFirst, winsBetween, limit;
        Func<bool> canShow;
        Action show;
        int wins;

        protected override void Awake()
        {
            base.Awake();
            Init();
        }

        public abstract void Init();

        protected void Init(Func<int> sessionNumber, Func<int> winsBeforeFirst, Func<int> winsBetween, Func<int> limit, Func<bool> canShow, Action show) =>
            (this.sessionNumber, this.winsBeforeFirst, this.winsBetween, this.limit, this.canShow, this.show) = (sessionNumber, winsBeforeFirst, winsBetween, limit, canShow, show);

        /// <summary>Run when the player wins: shows the rater once the rules allow.</summary>
        public void StageWon()
        {
            int shown = PlayerPrefs.GetInt("ShowRaterCount");
            if (++wins >= (shown == 0 ? winsBeforeFirst() : winsBetween()) && sessionNumber() >= 1 && shown < limit() && canShow())
            {
                wins = 0;
                show();
            }
        }
    }
}
