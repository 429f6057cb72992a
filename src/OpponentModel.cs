/*
 * Controls one opponent model: its animator states, its scale, and an outline colour that flashes
 * red when tapped and fades back. Init must run first, because it turns shadows on and gives all
 * colour renderers one copied material, so the outline colour can change without altering the
 * source asset. PrepareForShowing turns the animator back on and resets the idle animation and
 * colour, while Cleanup clears the tap cooldown and stops the animator before reuse.
 */
using UnityEngine;
using System.Linq;

public class OpponentModel : MonoBehaviour
{
	const string IdleAnimName = "Idle";
	const string TappedAnimName = "TakeDamage";
	const string DefeatAnimName = "Die";
	/// <summary>
	/// The hash is computed once, so repeated taps skip the string lookup.
	/// </summary>
	readonly int TappedAnimHash = Animator.StringToHash(TappedAnimName);
	
	public OpponentModelVariant variant;
	
	[SerializeField] Animator anim;
    /// <summary>
    /// This is nullable so the first SetScaleFactor call records the original scale; later factors
    /// apply to that scale instead of compounding.
    /// </summary>
    Vector3? initialScale;

    [SerializeField] Renderer[] colorRenderers;
    
	public float defeatAnimDuration = 1.0f;
	
	public Color baseColor = Color.black;
    Color hurtColor = Color.red;
    
    Material outlineMaterial;
    const string OutlinePropertyName = "_OutlineColor";
    const float TappedOutlineTime = 0.5f;
    
    float timeUntilTapEffect;
    float outlineColorTime;

    public void Init()
    {
	    foreach (var r in colorRenderers)
	    {
		    r.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On;
	    }
	    
	    InitOutlineMat();
    }
    
    public void PrepareForShowing()
    {
	    if (anim)
		    anim.enabled = true;
	    PlayIdleAnim();
	    SetOutlineColor(baseColor);
    }

    void InitOutlineMat()
    {
        if (colorRenderers.Length > 0)
        {
            // One copy of the first renderer's shared material is assigned to every colour
            // renderer.
            outlineMaterial = new Material(colorRenderers[0].sharedMaterial);
            foreach (var r in colorRenderers)
            {
                r.material = outlineMaterial;
            }
        }
    }

    void Update()
    {
        if (timeUntilTapEffect > 0f)
            timeUntilTapEffect -= Time.deltaTime;
        
        if (outlineColorTime > 0f)
        {
            outlineColorTime -= Time.deltaTime;
            if (outlineColorTime < 0f)
                outlineColorTime = 0;

            // The fraction falls from 1 to 0 over 0.5 seconds; with 0.25 seconds left, the colour
            // is halfway between baseColor and red.
            SetOutlineColor(Color.Lerp(baseColor, hurtColor, outlineColorTime / TappedOutlineTime));
        }

    }

    void SetOutlineColor(Color color)
    {
        if (outlineMaterial)
        {
            // Materials whose shader lacks _OutlineColor are left unchanged.
            if (outlineMaterial.HasProperty(OutlinePropertyName))
                outlineMaterial.SetColor(OutlinePropertyName, color);
        }
    }

    public void SetScaleFactor(float factor)
	{
		if (!initialScale.HasValue)
			initialScale = transform.localScale;
		transform.localScale = initialScale.Value * factor;
	}

	public void PlayIdleAnim()
	{
		if (anim)
			anim.Play(IdleAnimName);
	}
	
	public void PlayTappedAnim()
	{
		if (anim && timeUntilTapEffect <= 0f)
		{
			// The tap animation restarts from time 0 on layer 0 at most once per 0.1 seconds,
			// while the outline flash restarts on every tap.
			timeUntilTapEffect = 0.1f;
			anim.Play(TappedAnimHash, 0, 0f);
		}
		
		outlineColorTime = TappedOutlineTime;
	}

	public void PlayDefeatAnim()
	{
		if (anim)
			anim.Play(DefeatAnimName);
	}

	public void StopAllAnims()
	{
		if (anim)
			anim.enabled = false;
	}

	public void SetActive(bool active)
	{
		gameObject.SetActive(active);
	}

	public void Cleanup()
	{
		timeUntilTapEffect = 0.0f;
		StopAllAnims();
	}
	
	void Reset()
	{
		if (!anim)
			anim = GetComponent<Animator>();

		// Reset runs in the editor, setting defaults and collecting child renderers other than
		// particle renderers.
		defeatAnimDuration = 0.5f;
		
		colorRenderers = GetComponentsInChildren<Renderer>().Where(r => !(r is ParticleSystemRenderer)).ToArray();
	}
}
