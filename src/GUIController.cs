using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene's interface: its windows and the back-button queue of open ones.
/// </summary>
public partial class GUIController : MonoBehaviour
{
	public static GUIController instance;

	public GameObject upgradeInfoWindow;
	public MilestoneIconsController upgradeInfoMilestones;
	public StarterPackButton starterPackButton;
	public TournamentButton tournamentButton;
	public AchievmentPaneController achievmentPane;

	/// <summary>The open windows, newest last; the back button closes the newest.</summary>
	public readonly List<GameObject> backQueue = new List<GameObject>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>Builds and shows the upgrade list, and builds the achievements, once the scene is up.</summary>
	void Start()
	{
		BasicUpgradeItemsController.instance.Init();
		BasicUpgradeItemsController.instance.Show();
		achievmentPane.Init();
	}

	public void AddToBackQueue(GameObject window)
	{
		backQueue.Add(window);
	}

	public void RemoveFromBakcQueue()
	{
		if (backQueue.Count > 0)
			backQueue.RemoveAt(backQueue.Count - 1);
	}

	/// <summary>Opens the part's milestone info window: its milestones, the bought ones tinted.</summary>
	public void ShowUpgradeInfo(BasicUpgradeType type)
	{
		upgradeInfoWindow.SetActive(true);
		upgradeInfoMilestones.Init(BasicUpgradeSkillsContainer.Instance.GetSkill(type));
		upgradeInfoMilestones.Refresh(BasicUpgradeSkillsManager.GetLevel(type));
	}
}
