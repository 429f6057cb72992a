using System.Collections;
using UnityEngine;

/// <summary>
/// A skill that is active for its duration, running its action while it is.
/// </summary>
public abstract class SkillBase : MonoBehaviour
{
	public SkillID id;
	public float bonus;
	public float duration;
	public bool isActive;

	protected abstract IEnumerator ActionCoroutine();

	void Awake()
	{
		SkillsManager.skills.Add(this);
	}

	void OnDestroy()
	{
		SkillsManager.skills.Remove(this);
	}

	public void Activate()
	{
		isActive = true;
		PlayerPrefsController.SetInt("SkillsUsed", PlayerPrefsController.GetInt("SkillsUsed") + 1);
		SkillsManager.SkillChanged();
		StartCoroutine(ActionCoroutine());
		StartCoroutine(Deactivate());
	}

	IEnumerator Deactivate()
	{
		yield return new WaitForSeconds(duration);
		isActive = false;
		SkillsManager.SkillChanged();
	}
}
