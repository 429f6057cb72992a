/*
 * A scene singleton for map visuals. It handles a background sprite that is remembered across
 * sessions in PlayerPrefs, particle effects for defeat, skills, portal and rewards, the cube mesh
 * variant, and the placement of the opponent. It subscribes to SkillsManager.ActivateSkillAction
 * in Start and unsubscribes in OnDestroy, so the static event stops calling into this object once
 * it is destroyed.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
    const string BackgroundPrefsKey = "bg_index";
    
    // === Singleton ===
    public static MapController instance;

    [SerializeField] Transform opponentPoint;
    [SerializeField] MapCubeMatrix map;

    [SerializeField] Sprite[] backgroundSprites;
    [SerializeField] SpriteRenderer backgroundRenderer;
    
    [SerializeField] ParticleSystem defeatParticles;
    [SerializeField] AudioSource defeatSound;
    
    [SerializeField] ParticleSystem skillParticleSystem;
    [SerializeField] ParticleSystem portalParticleSystem;
    
    [SerializeField] ParticleSystem currencyExplosionParticleSystem;
    [SerializeField] ParticleSystem softCurrencyParticleSystem;
    [SerializeField] ParticleSystem collectCurrencyParticleSystem;

    void Awake()
    {
        // instance is set in Awake so that other objects can use it in Start; a later instance
        // replaces an earlier one.
        instance = this;
    }
    
    void Start()
    {
        SkillsManager.ActivateSkillAction += RefreshSkillParticles;
        InitBackground();
    }

    public void PlayDefeatAnim()
    {
        defeatParticles.Play();
        defeatSound.Play();
    }

    void RefreshSkillParticles()
    {
        // Skill particles play while either of the two skills is active and stop when neither is.
        var shouldPlay = SkillsManager.GetSkillActive(SkillID.Skill_1) || SkillsManager.GetSkillActive(SkillID.Skill_2);
        // Play or Stop is called only when the state changes, so a running system is not
        // restarted.
        if (shouldPlay != skillParticleSystem.isPlaying)
        {
            if (shouldPlay)
                skillParticleSystem.Play();
            else
                skillParticleSystem.Stop();
        }
    }

    void InitBackground()
    {
        var id = PlayerPrefs.GetInt(BackgroundPrefsKey, -1);
        // A missing key (-1) or an index past the array, such as 5 with four sprites, leads to a
        // new random background.
        if (id == -1 || id >= backgroundSprites.Length)
        {
            SetRandomBackground();
        }
        else
        {
            backgroundRenderer.sprite = backgroundSprites[id];
        }
    }

    public void SetRandomBackground()
    {
        var id = Random.Range(0, backgroundSprites.Length);
        backgroundRenderer.sprite = backgroundSprites[id];
        
        // Saving at once means the chosen background is restored at the next launch.
        PlayerPrefs.SetInt(BackgroundPrefsKey, id);
        PlayerPrefs.Save();
    }

    public void SetPortalActive(bool active)
    {
        if (active != portalParticleSystem.isPlaying)
        {
            if (active)
                portalParticleSystem.Play();
            else
                portalParticleSystem.Stop();
        }
    }
    
    public void SetVariant(string variantName)
    {
        map.SetMesh(variantName);
    }
    
    public void SetOpponent(OpponentController opponent)
    {
        // With worldPositionStays false the local values are kept, and zeroing the position then
        // places the opponent exactly at opponentPoint.
        opponent.transform.SetParent(opponentPoint, false);
        opponent.transform.localPosition = Vector3.zero;
    }

    public void PlayRewardParticles(bool soft, bool collect)
    {
        currencyExplosionParticleSystem.Play();

        if (soft)
            softCurrencyParticleSystem.Play();

        if (collect)
            collectCurrencyParticleSystem.Emit(1);
    }
    
    public void DebugSetCurrencyParticleCount(short count)
    {
        // Replaces the bursts with a single burst at time 0 of count particles, so the next Play
        // of the soft currency system fires that many.
        softCurrencyParticleSystem.emission.SetBursts(new []
        {
            new ParticleSystem.Burst(0.0f, count)
        });
    }
        
    void OnDestroy()
    {
        SkillsManager.ActivateSkillAction -= RefreshSkillParticles;
    }
}
