using System;
using System.Collections.Generic;
using MIVEFEN.Localization;
using MIVEFEN.PlayFabPhotonPlugin;
using UnityEngine;

/// <summary>
/// The base of the tournament windows: the shown tournament, its prizes and the countdown to its end.
/// </summary>
public abstract class TournamentPopup : MonoBehaviour, IClose
{
	public LocalizedLabel timeText;

	protected Tournament tournament;
	protected abstract string TimeTextId { get; }

	float timeToEnd;
	bool counting;

	/// <summary>Shows the tournament; with countdown on, the label counts timeToEnd seconds down to EntTimeAction.</summary>
	protected void Init(Tournament tournament, float timeToEnd, bool countdown)
	{
		this.tournament = TournamentManager.tournament = tournament;
		this.timeToEnd = timeToEnd;
		counting = countdown;
		if (countdown)
			ShowTime();
	}

	void Update()
	{
		if (!counting)
			return;
		timeToEnd -= Time.unscaledDeltaTime;
		if (timeToEnd > 0)
			ShowTime();
		else
		{
			counting = false;
			EntTimeAction();
		}
	}

	void ShowTime()
	{
		var left = TimeSpan.FromSeconds(Math.Ceiling(timeToEnd));
		timeText.localizationParams = new[] { $"{(int)left.TotalHours:00}:{left.Minutes:00}:{left.Seconds:00}" };
		timeText.Refresh(TimeTextId);
	}

	protected abstract void EntTimeAction();

	protected List<Reward> GetRewards(int rangeValue) => tournament.GetRewards(rangeValue);

	public virtual void Close()
	{
		counting = false;
		gameObject.SetActive(false);
	}
}
