/*
 * Taps once, then waits one over the Skill_2 bonus seconds while active, so a bonus of 4 taps
 * every 0.25 seconds.
 */
using System.Collections;
using UnityEngine;

public class TapSkill : SkillBase
{
    protected override IEnumerator ActionCoroutine()
    {
        while (isActive)
        {
            float time = 1f / SkillsManager.GetSkillBonus(SkillID.Skill_2);
            GameController.Instance.Tap(1);
            yield return new WaitForSeconds(time);
        }
    }
}
