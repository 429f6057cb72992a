/*
 * Builds and drives the achievements pane. Init creates one row per enabled achievement index,
 * gives each row a handler chosen by that index, and starts a coroutine that refreshes the rows
 * about once a second. Show and Close slide the pane with DOTween, switch raycasting and
 * interactivity on the CanvasGroup, and set the visible flag; that flag decides whether periodic
 * passes rebuild the texts or only the progress bars. Refresh either asks the coroutine for a pass
 * soon or, when forced, updates every row at once. Both paths set the collect-all button and the
 * menu notification from whether any row can be upgraded.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MIVEFEN.Localization;

public class AchievmentPaneController : MonoBehaviour, IClose, IGuiControl
{
	/// <summary>
	/// Only InstantiateAchievment fills this list, so Init must run before Show, Refresh,
	/// CollectAll or HidingParticles. Disabled ids are skipped, so a row's place in the list can
	/// differ from its id.
	/// </summary>
	List<AchievmentItem> items;
	public GraphicRaycaster canvasParent = null;

	public CanvasGroup group = null;

	public ScrollRect scrollRect = null;
	public GameObject achievmentPrefab = null;
	public RectTransform achievmentsParent = null;

	public Text complited = null;
	public LocalizedLabel performanceBonus = null;
	public Text bonusValueText = null;

	[System.NonSerialized]
	RectTransform rectTransform = null;
	public LocalizedLabel descriptionText = null;
	public Button collectAllButton;

	bool visible = false;

	/// <summary>
	/// The copy is activated and its texts filled at once, before SetEvent gives the row its
	/// achieType.
	/// </summary>
	AchievmentItem InstantiateAchievment(int id)
	{
		GameObject achievment = Instantiate(achievmentPrefab, achievmentsParent);

		achievment.SetActive(true);
		AchievmentItem achievmentComponent = achievment.GetComponent<AchievmentItem>();

		achievmentComponent.SetID(id);
		achievmentComponent.controller = this;
		RefreshItem(achievmentComponent);

		items.Add(achievmentComponent);

		return achievmentComponent;
	}

	/// <summary>
	/// Sets animBlock and switches off the full-bar glow on each row; Close calls this so no glow
	/// stays on the hidden pane.
	/// </summary>
	void DeactiveGlow()
	{
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].fullBarAnim != null) {
				items[i].animBlock = true;
			}
			items[i].fullBarAnim.SetActive (false);
		}
	}

	/// <summary>
	/// Runs only while the CanvasGroup is interactable. Show sets that flag before its forced
	/// refresh and Close clears it, so rows on a closed pane are not rebuilt.
	/// </summary>
	void RefreshItem(AchievmentItem it)
	{
		if (group.interactable)
		{
			int id = it.id;

			it.SetStarts(AchievmentManager.Instance.GetLevel(id));

			it.description.localizationId = AchievmentManager.Instance.GetDescription(id);
			// For id 3 the required amount goes into the key main_league{N}_title, and the
			// translated text becomes the parameter; an amount of 2 looks up main_league2_title.
			// Other ids show the amount itself.
			if (id == 3)
			{
				it.description.localizationParams[0] = LocalizationManager.GetText(string.Format("main_league{0}_title", AchievmentManager.Instance.GetAmountReq(id).GetAmount()));
			}
			else
			{
				it.description.localizationParams[0] = AchievmentManager.Instance.GetAmountReq(id).GetAmount();
			}
			it.description.Refresh();
			it.RefreshButton();
			it.UpdateProgressBar();
			it.UpdateButton();
		}
	}

	/// <summary>
	/// Init passes the row's index cast to AchievmentType. A value not listed leaves achieType
	/// null, and the upgrade checks and CollectAll skip such rows.
	/// </summary>
	private void SetEvent(AchievmentItem item, AchievmentType id)
	{
		switch (id)
		{
			case AchievmentType.Performance:
				item.achieType = new PerformanceAchievment();
				break;
			case AchievmentType.CollectSoft:
				item.achieType = new CashAchievment();
				break;
			case AchievmentType.NormalOpponent:
				item.achieType = new NormalOpponentAchievment();
				break;
			case AchievmentType.Tap:
				item.achieType = new TapAchevment();
				break;
			case AchievmentType.Skill:
				item.achieType = new SkillAchievment();
				break;
			case AchievmentType.Cards:
				item.achieType = new CardAchievment();
				break;
			case AchievmentType.UniqueCard:
				item.achieType = new UniqueCardAchievment();
				break;
			case AchievmentType.Ascend:
				item.achieType = new AscendAchievment();
				break;
			case AchievmentType.Nitro:
				item.achieType = new NitroAchievment();
				break;
			case AchievmentType.GrandPrix:
				item.achieType = new GrandPrixAchievment();
				break;
			case AchievmentType.Trophy:
				item.achieType = new TrophyAchievement();
				break;
			case AchievmentType.Cars:
				item.achieType = new CarAchievement();
				break;
			case AchievmentType.Tournament:
				item.achieType = new TournamentAchievement();
				break;
		}
	}
		
	/// <summary>
	/// refreshTimer counts down once per outer frame. When it drops below zero, canRefresh is
	/// raised and the timer is reset to 1; Refresh(false) can raise canRefresh early. A pass
	/// handles one row per frame, so 10 rows take 10 frames, and the timer is not decremented
	/// during those frames.
	/// </summary>
	IEnumerator UpdateAchievments()
	{
		while (true)
		{
			refreshTimer -= Time.deltaTime;
			if (canRefresh)
			{
				canRefresh = false;
				bool canUpgrade = false;

				for (int i = 0; i < items.Count; i++)
				{
					if (visible)
					{
						RefreshItem(items[i]);
					}
					else
					{
						items[i].UpdateProgressBar();
					}

					if (items[i].achieType != null)
					{
						if (items[i].achieType.CanUpgrade())
						{
							canUpgrade = true;
						}
						if (items[i].achieType.CanUpgradeExternal())
						{
							ExternalAchievementsManager.Instance.UnlockAchievement((AchievmentType)items[i].id);
						}
					}

					yield return null;
				}

				if (canUpgrade)
				{
					collectAllButton.interactable = true;
					collectAllButton.image.sprite = SpriteHolder.instance.orangeButtonSprite;
					GUIController.instance.achievementsNotification.SetActive(true);
				}
				else
				{
					collectAllButton.interactable = false;
					collectAllButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
					GUIController.instance.achievementsNotification.SetActive(false);
				}

				if (visible)
				{
					// The percent is the per-level bonus times 100 times the summed levels; 0.25
					// per level with 4 levels gives 100, shown as +100%.
					float bonus = StartParametersContainer.AchievementPreformancebonus * 100 *
						AchievmentManager.Instance.GetLevelsSum();
					string progress = string.Format("{0}/{1}", AchievmentManager.Instance.GetLevelsSum(), AchievmentManager.Instance.GetMaxLevelSum());
					complited.text = string.Format(LocalizationManager.GetText("achievments_completed"), progress);

					performanceBonus.localizationId = "achievments_bonus_name";
					performanceBonus.localizationParams[0] = string.Empty;
					bonusValueText.text = string.Format("+{0}%", bonus.ToString());

					performanceBonus.Refresh();
				}
			}
			if (refreshTimer < 0f)
			{
				canRefresh = true;
				refreshTimer = 1f;
			}

			yield return null;
		}
	}

	public void Init()
	{
		items = new List<AchievmentItem>();

		int count = AchievmentsContainer.Instance.GetAchievmentsCount();

		//poki co zabezpieczenie
		if (count > 13)
		{
			count = 13;
		}

		for (int i = 0; i < count; i++)
		{
			bool enable = AchievmentManager.Instance.IsAchievEnabled(i);
			if (!enable)
			{
				continue;
			}

			AchievmentItem item = InstantiateAchievment(i);
			SetEvent(item, (AchievmentType)i);
		}

		rectTransform = GetComponent<RectTransform>();
		DeactiveGlow();
		StartCoroutine("UpdateAchievments");

		// The description shows the per-level bonus alone, so 0.25 becomes 25%.
		float bonusPercentage = StartParametersContainer.AchievementPreformancebonus * 100;
		descriptionText.localizationParams[0] = string.Format("{0}%", bonusPercentage);
		descriptionText.Refresh();
	}

	/// <summary>
	/// Cancels a pending HideCam, so a close within 0.6 seconds of opening does not switch the main
	/// camera off afterwards.
	/// </summary>
	public void OnHide()
	{
		MainCam.instance.EnableCamera();
		CancelInvoke("HideCam");
	}
	void HideCam()
	{
		MainCam.instance.DisableCamera();
	}

	public void OnShow()
	{
		// Waits until the 0.5 second slide-in is over before turning the main camera off.
		Invoke("HideCam", 0.6f);
	}

	public void Show()
	{
		visible = true;
		GUIController.instance.WillShowFullScreenWindow();
		OnShow();

		canvasParent.enabled = true;

		ProgressBarController.instance.BlockAnimation = true;

		group.alpha = 1f;
		// This must be true before Refresh(true) below, or RefreshItem skips every row.
		group.interactable = true;
		group.blocksRaycasts = true;

		// Stops a slide still running from an earlier Show or Close, so the two tweens do not
		// fight.
		rectTransform.DOKill();
		rectTransform.DOLocalMoveY(0f, 0.5f);

		//refresh informacji o sukona
		Refresh(true);

		//odblokowanie scrollowania
		if (scrollRect != null)
		{
			scrollRect.enabled = true;
		}
		StartCoroutine("HideLockers");
		GameController.Instance.AddFullScreenWindow();
	}

	IEnumerator HideLockers()
	{
		yield return new WaitForSeconds(0.35f);
		MenuPanel.instance.lockerController.HideLockers();
	}

	public void Close()
	{
		visible = false;
		GUIController.instance.WillHideFullScreenWindow();
		OnHide();

		canvasParent.enabled = false;

		ProgressBarController.instance.BlockAnimation = false;

		group.interactable = false;
		group.blocksRaycasts = false;

		GUIController.instance.RemoveFromBakcQueue ();

		rectTransform.DOKill();
		rectTransform.DOLocalMoveY(GUIController.instance.mainCanvas.rect.height, 0.5f);

		StartCoroutine("alphaTo0");

		DeactiveGlow ();

		//zablokowanie scrollowania
		if (scrollRect != null)
		{
			scrollRect.enabled = false;
		}
		MenuPanel.instance.SetLockers();
		GameController.Instance.RemoveFullScreenWindow();
	}

	IEnumerator alphaTo0()
	{
		// Waits as long as the 0.5 second slide-out in Close before zeroing alpha.
		yield return new WaitForSeconds(0.5f);
		group.alpha = 0f;
	}

	//flaga odswiezania statusu
	bool canRefresh = false;
	//odswiezanie nie bedzie mo¿liwe w czesie
	float refreshTimer = 0f;

	/// <summary>
	/// Without force, this only flags the coroutine to make a pass on its next frame. With force,
	/// every row is updated in this frame and the timer restarts at 1 second, so the coroutine does
	/// not repeat the work at once.
	/// </summary>
	public void Refresh(bool forceRefresh = false)
	{
		if (!forceRefresh)
		{
			canRefresh = true;
			return;
		}

		bool canUpgrade = false;

		for (int i = 0; i < items.Count; i++) {
			if (forceRefresh)
			{
				RefreshItem(items[i]);
			}
			if (items[i].achieType != null) {
				if (items[i].achieType.CanUpgrade ())
				{
					canUpgrade = true;
				}
				if (items[i].achieType.CanUpgradeExternal())
				{
					ExternalAchievementsManager.Instance.UnlockAchievement((AchievmentType)items[i].id);
				}
			}
		}
		if (canUpgrade)
		{
			collectAllButton.interactable = true;
			collectAllButton.image.sprite = SpriteHolder.instance.orangeButtonSprite;
			GUIController.instance.achievementsNotification.SetActive(true);
		}
		else
		{
			collectAllButton.interactable = false;
			collectAllButton.image.sprite = SpriteHolder.instance.grayButtonSprite;
			GUIController.instance.achievementsNotification.SetActive(false);
		}

		if (visible)
		{
			float bonus = StartParametersContainer.AchievementPreformancebonus * 100 *
				AchievmentManager.Instance.GetLevelsSum();
			string progress = string.Format("{0}/{1}", AchievmentManager.Instance.GetLevelsSum(), AchievmentManager.Instance.GetMaxLevelSum());
			complited.text = string.Format(LocalizationManager.GetText("achievments_completed"), progress);

			performanceBonus.localizationId = "achievments_bonus_name";
			performanceBonus.localizationParams[0] = string.Empty;
			bonusValueText.text = string.Format("+{0}%", bonus.ToString());

			performanceBonus.Refresh();

		}

		canRefresh = false;
		refreshTimer = 1f;
	}

	/// <summary>
	/// Upgrades each row again and again while its handler allows it, up to the achievement's max
	/// level. With max level 3, iterCount reaches 4 on the fourth turn and the loop breaks even if
	/// CanUpgrade still returns true. A forced Refresh then updates the texts and the button.
	/// </summary>
	public void CollectAll()
	{
		for (int j = 0; j < items.Count; j++)
		{
			bool canUpgrade = true;
			int iterCount = 0;
			int achievmentMaxLevel = AchievmentsContainer.Instance.GetMaxLevel(items[j].id);

			while (canUpgrade)
			{
				if (items[j].achieType != null)
				{
					iterCount++;
					if (iterCount > achievmentMaxLevel)
					{
						break;
					}

					if (items[j].achieType.CanUpgrade())
					{
						items[j].PlayAnimCoroutine();
						AchievmentManager.Instance.UpgradeAchievment(items[j].id);
					}
					else
					{
						canUpgrade = false;
					}
				}
				else
				{
					break;
				}
			}
		}
		Refresh(true);

	}

	[SerializeField]
	float topOffset = -30;
	/// <summary>
	/// Each row counts as 130 units tall. Rows whose index is at or below (anchored Y + topOffset)
	/// / 130 lose their glow and get animBlock; the rest are unblocked and redraw their bar. Y 300
	/// with an offset of -30 gives 270 / 130 ≈ 2.08, so rows 0 to 2 are blocked.
	/// </summary>
	public void HidingParticles()
	{
		float offset = achievmentsParent.anchoredPosition.y;
		offset += topOffset;

		for (int i = 0; i < items.Count; i++)
		{
			if ((offset / 130 >= i))
			{
				if (items[i].fullBarAnim.activeSelf)
				{
					items[i].animBlock = true;
					items[i].fullBarAnim.SetActive(false);
				}
			}
			else
			{
				items[i].animBlock = false;
				items[i].UpdateProgressBar();
			}
		}
	}
}
