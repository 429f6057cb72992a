/*
 * Manages one upgrade's row of milestone icons: it sets their sprites from skill data, tints the
 * unlocked ones and animates a new unlock.
 */
using UnityEngine;



public class MilestoneIconsController : MonoBehaviour

{

	public MilestoneIconController[] milestoneIcons;



	public Color milestoneColor;



	public Color milestoneGray;



	public void Init(UpgradeSkillData skillData)

	{
		// Icon i gets the bonus type of skill level i; without skill data every icon is hidden.
		if (skillData != null)

		{
			for (int i = 1; i <= milestoneIcons.Length; i++)

			{
				milestoneIcons[i - 1].Init(skillData.GetBonusType(i - 1));
			}
		}
		else

		{
			for (int j = 1; j <= milestoneIcons.Length; j++)

			{
				milestoneIcons[j - 1].gameObject.SetActive(false);
			}
		}
	}



	public void Refresh(int milestoneLevel)

	{
		// Example: level 2 colors icons 0 and 1 and grays the rest.
		for (int i = 0; i < milestoneIcons.Length; i++)

		{
			if (i < milestoneLevel)

			{
				milestoneIcons[i].Refresh(milestoneColor);
			}
			else

			{
				milestoneIcons[i].Refresh(milestoneGray);
			}
		}
	}



	public void Unlock(BasicUpgradeType type)

	{
		// The current skill level indexes the next icon; BasicUpgradeItem calls this before buying
		// the skill.
		milestoneIcons[BasicUpgradeSkillsManager.GetLevel(type)].Unlock();
	}
}
