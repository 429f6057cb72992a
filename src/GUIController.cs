using UnityEngine;

/// <summary>
/// The game scene's interface: its windows and the back-button queue of open ones.
/// </summary>
public class GUIController : MonoBehaviour
{
	public static GUIController instance;

	public GameObject upgradeInfoWindow;
	public MilestoneIconsController upgradeInfoMilestones;

	void Awake()
	{
		instance = this;
	}

	/// <summary>Opens the part's milestone info window: its milestones, the bought ones tinted.</summary>
	public void ShowUpgradeInfo(BasicUpgradeType type)
	{
		upgradeInfoWindow.SetActive(true);
		upgradeInfoMilestones.Init(BasicUpgradeSkillsContainer.Instance.GetSkill(type));
		upgradeInfoMilestones.Refresh(BasicUpgradeSkillsManager.GetLevel(type));
	}
}
