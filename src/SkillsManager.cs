using System;
using System.Collections.Generic;
using System.Linq;

public enum SkillID
{
	Skill_1,
	Skill_2,
	Skill_3,
	Skill_4,
	Skill_5
}

/// <summary>
/// The skills in the scene; each registers itself.
/// </summary>
public static class SkillsManager
{
	internal static readonly List<SkillBase> skills = new List<SkillBase>();

	/// <summary>Raised when a skill turns on or off.</summary>
	public static event Action ActivateSkillAction;

	internal static void SkillChanged() => ActivateSkillAction?.Invoke();

	public static float GetSkillBonus(SkillID id) => skills.Where(s => s.id == id).Select(s => s.bonus).FirstOrDefault();

	public static bool GetSkillActive(SkillID id) => skills.Any(s => s.id == id && s.isActive);

	public static void ActivateSkill(SkillID id) => skills.FirstOrDefault(s => s.id == id)?.Activate();
}
