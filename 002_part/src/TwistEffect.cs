/*
 * Post-process effect on a camera that chains up to six screen passes in fixed slots: 0 war fog, 1
 * radial blur, 2 twist and 3 to 5 paste-picture. PlayEffect turns a slot on and sets its
 * parameters. Twist and paste slots are switched off by the StopEffect coroutine after one second,
 * and radial blur switches itself off when its range falls back below zero. OnRenderImage runs the
 * enabled slots in index order, passing the image between two temporary render textures. Materials
 * are created from the assigned shaders on first use and destroyed in OnDisable.
 */
using System.Collections;
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Image Effects/Twist Effect")]
[RequireComponent(typeof(Camera))]
public class TwistEffect : MonoBehaviour
{
    #region 特效参数
    /// <summary>
    /// Sent to the twist shader as the x, y and z of _TwistParams.
    /// </summary>
    public Vector3 m_twistParam = new Vector3(10, 0.8f, 0.1f);
	/// <summary>
	/// Time.time when the current twist started, sent as _StartTime.
	/// </summary>
	float m_startTime = 0.0f;
	
	public Shader m_twistShader = null;
	
	/// <summary>
	/// Animated radial blur amount; it grows by m_blurSpeed per second until it passes 5, then the
	/// speed flips and it shrinks.
	/// </summary>
	float m_blurRange = 0.0f;
	float m_blurSpeed = 2.0f;
	
	public Shader m_PastePicShader = null;

    public Shader m_WarFogShader = null;
    public Shader m_RadialBlurShader = null;

    // 内部创建
    Material m_twistMaterial = null;
	Material m_pastePicMaterial = null;
    Material m_warfogMaterial = null;
    Material m_radialBlurMaterial = null;
	
	// It only supports 6 effects at once.
	PostProcessType[] m_effectType = 
	{ PostProcessType.ppt_WarFog, PostProcessType.ppt_RadialBlur, 
	  PostProcessType.ppt_Twist, PostProcessType.ppt_PastePic, 
	  PostProcessType.ppt_PastePic, PostProcessType.ppt_PastePic};
	/// <summary>
	/// Indexed like m_effectType; Start resets it so only the war fog slot is on.
	/// </summary>
	bool[] m_effectEnable = new bool[6];	
	
	/// <summary>
	/// Per-slot screen UV centre, used by the twist and paste slots.
	/// </summary>
	Vector2[] m_Params = new Vector2[6];

    // 特效动态分配资源
    public RenderTexture m_warFogTexture = null;
    /// <summary>
    /// Read as m_PasteTex[idx % 2], so slots 3 and 5 use entry 1 and slot 4 uses entry 0; at least
    /// two entries are needed.
    /// </summary>
    public Texture[] m_PasteTex = null;

    // 特效参数
    #endregion 特效参数

    #region Material

    protected Material warfogMaterial
    {
        get
        {
            if (m_warfogMaterial == null)
            {
                // Created on first access; HideAndDontSave keeps the material out of the hierarchy
                // and out of saved scenes, so it must be destroyed by hand, as OnDisable does.
                m_warfogMaterial = new Material(m_WarFogShader);
                m_warfogMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            return m_warfogMaterial;
        }
    }

	protected Material twistMaterial
	{
		get
		{
			if (m_twistMaterial == null)
			{
				m_twistMaterial = new Material(m_twistShader);
				m_twistMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			
			return m_twistMaterial;
		}
	}
	
	protected Material pastePicMaterial
	{
		get
		{
			if (m_pastePicMaterial == null)
			{
				m_pastePicMaterial = new Material(m_PastePicShader);
				m_pastePicMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			
			return m_pastePicMaterial;
		}
	}

    protected Material radialBlurMaterial
    {
        get
        {
            if (m_radialBlurMaterial == null)
            {
                m_radialBlurMaterial = new Material(m_RadialBlurShader);
                m_radialBlurMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            return m_radialBlurMaterial;
        }
    }
	// Material
	#endregion Material

    #region Initial and Terminate
    protected void OnDisable()
    {
        // Each material is destroyed and nulled, so the getters build fresh ones if the component
        // is enabled again.
        if (m_warfogMaterial)
        {
            DestoryByMode(m_warfogMaterial);
            m_warfogMaterial = null;
        }

        if (m_twistMaterial)
        {
            DestoryByMode(m_twistMaterial);
            m_twistMaterial = null;
        }

        if (m_pastePicMaterial)
        {
            DestoryByMode(m_pastePicMaterial);
            m_pastePicMaterial = null;
        }

        if (m_radialBlurMaterial)
        {
            DestoryByMode(m_radialBlurMaterial);
            m_radialBlurMaterial = null;
        }
    }

    void DestoryByMode(Object obj)
    {
        Destroy(obj);
    }

	// Use this for initialization
	protected void Start ()
	{
		// Without image-effect support the component disables itself before any material is built.
		if (!SystemInfo.supportsImageEffects){
            HLog.LogError("Not supportsImageEffects");
			enabled=false;
			return;
		}
        HLog.Log("Start() PostProcess!!! ");
		m_effectEnable = new bool[]{true, false, false, false, false, false} ;

        // Reading the getters here is what first creates all four materials.
        if (warfogMaterial == null || twistMaterial == null || pastePicMaterial == null || radialBlurMaterial == null)
        {
            HLog.LogError("No twistShader assigned! Disabling...");
            enabled = false;
        }
        else if (!m_warfogMaterial.shader.isSupported ||
            !m_twistMaterial.shader.isSupported || 
			!pastePicMaterial.shader.isSupported ||
            !radialBlurMaterial.shader.isSupported
            )
        {
			// There's a shader file that don't supports.
			
            HLog.LogError("Shader not be supported!.");
            HLog.Log(m_warfogMaterial.shader.isSupported + "_" + m_twistMaterial.shader.isSupported + "_" + pastePicMaterial.shader.isSupported + "_" + radialBlurMaterial.shader.isSupported + "____yyyyy_______________________");
            enabled = false;
        }
	}
    #endregion Initial and Terminate

    #region Do Twist
    private void DoEffectToImage(RenderTexture source, RenderTexture dest, int idx, PostProcessType type)
    {
        switch (type)
        {
            case PostProcessType.ppt_WarFog:
                // The fog texture is bound as _FogTex next to the source image.
                m_warfogMaterial.SetTexture("_MainTex", source);
                m_warfogMaterial.SetTexture("_FogTex", m_warFogTexture);
                Graphics.Blit(source, dest);
                break;
            case PostProcessType.ppt_RadialBlur:
                {
                    // With speed 2 and a start of 0.01, the range passes 5 after about 2.5 s, then
                    // falls for about as long; below 0 it is clamped and slot 1 turns itself off.
                    m_blurRange += m_blurSpeed * Time.deltaTime;
                    if (m_blurRange > 5)
                    {
                        m_blurSpeed = -m_blurSpeed;
                    }
                    else if (m_blurRange < 0.0f)
                    {
                        m_blurRange = 0.0f;
                        m_effectEnable[1] = false;
                    }
                    m_radialBlurMaterial.SetTexture("_MainTex", source);
                    m_radialBlurMaterial.SetVector("_CenterUV", new Vector4(0.5f, 0.5f, 0, 0));
                    m_radialBlurMaterial.SetVector("_BlurParams", new Vector4(0.4f, m_blurRange, 0, 0));
                    Graphics.Blit(source, dest, radialBlurMaterial);
                }
                break;
            case PostProcessType.ppt_Twist:
                m_twistMaterial.SetTexture("_MainTex", source);
                m_twistMaterial.SetFloat("_StartTime", m_startTime);
                // Twist centre comes from the UV that PlayEffect stored for this slot.
                m_twistMaterial.SetVector("_CenterUV", new Vector4(m_Params[idx].x, m_Params[idx].y, 0, 0));
                m_twistMaterial.SetVector("_TwistParams", new Vector4(m_twistParam.x, m_twistParam.y, m_twistParam.z, 0));
                Graphics.Blit(source, dest, twistMaterial);
                break;
            case PostProcessType.ppt_PastePic:
                m_pastePicMaterial.SetTexture("_MainTex", source);	// Full Screen Texture.
                m_pastePicMaterial.SetTexture("_PasteTex", m_PasteTex[idx % 2]);	// Hit Texture.
                // _RectUV carries the paste centre in x and y, and the texture's width and height
                // divided by the screen's in z and w.
                m_pastePicMaterial.SetVector("_RectUV",
                                             new Vector4(m_Params[idx].x, m_Params[idx].y, m_PasteTex[idx % 2].width / Camera.mainCamera.GetScreenWidth(), m_PasteTex[idx % 2].height / Camera.mainCamera.GetScreenHeight()));
                Graphics.Blit(source, dest, m_pastePicMaterial);
                break;
        }
    }
	// Called by camera to apply image effect
	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
        // All passes run only once these materials exist; otherwise no blit happens in this
        // method.
        if (warfogMaterial != null && twistMaterial != null &&
			pastePicMaterial != null)
		{
			// Two temporaries of the source size with no depth buffer hold the intermediate
			// images.
			RenderTexture lastRt = RenderTexture.GetTemporary(source.width, source.height, 0);
			RenderTexture currentRt = RenderTexture.GetTemporary(source.width, source.height, 0);
			
			// The first enabled pass reads source and writes lastRt; later passes alternate
			// direction. For example, with slots 0 and 2 on, slot 0 writes lastRt, slot 2 reads
			// lastRt into currentRt and flips last2Current to false, so currentRt is the one
			// copied out.
			bool blitDone = false;
			bool last2Current = true;
			for (int i=0; i<6; i++)
			{
				if (m_effectEnable[i])
				{
					if (!blitDone)
					{
						DoEffectToImage(source, lastRt, i, m_effectType[i]);
						blitDone = true;
					}
					else 
					{
						if (last2Current)
						{
							DoEffectToImage(lastRt, currentRt, i, m_effectType[i]);
						}
						else
						{
							DoEffectToImage(currentRt, lastRt, i, m_effectType[i]);
						}
						last2Current = !last2Current;
					}
				}
			}
			
            if (blitDone)
			{
				if (last2Current)
				{
					Graphics.Blit(lastRt, destination);
				}
				else
				{
					Graphics.Blit(currentRt, destination);
				}
			}
			else
			{
				// With no slot enabled, the source is copied straight through.
				Graphics.Blit(source, destination);
			}
			
			// Both temporaries are released every frame, whether or not they were used.
			RenderTexture.ReleaseTemporary(lastRt);
			RenderTexture.ReleaseTemporary(currentRt);
        }
	}
	
	public void PlayEffect(PostProcessType type, params object[] param)
	{
		switch (type)
		{
		case PostProcessType.ppt_WarFog:
            // A request for a slot that is already on is ignored, so its timing and parameters are
            // not restarted.
            if (!m_effectEnable[0] && warfogMaterial != null)
            {
                m_effectEnable[0] = true; 
            }
			break;
        case PostProcessType.ppt_RadialBlur:
            if (!m_effectEnable[1] && radialBlurMaterial != null)
            {
                m_effectEnable[1] = true;
                // Restarts the ramp; Abs makes it rise again even if the last run ended while the
                // speed was negative.
                m_blurRange = 0.01f;	// 0.01f;
                m_blurSpeed = Mathf.Abs(m_blurSpeed);
            }
            break;
		case PostProcessType.ppt_Twist:
			if (!m_effectEnable[2] && twistMaterial != null)
			{
				m_effectEnable[2] = true;
				// param[0] must be a boxed Vector3 screen position; (640, 360) on a 1280 by 720
				// screen becomes UV (0.5, 0.5).
				Vector3 screenPos = (Vector3)param[0];
                Vector2 center = new Vector2(screenPos.x / Camera.mainCamera.GetScreenWidth(), screenPos.y / Camera.mainCamera.GetScreenHeight());
				
                m_Params[2] = center;
				m_startTime = Time.time;
				// The twist slot lasts one second.
				StartCoroutine(StopEffect(1.0f, 2));
			}
			break;
		case PostProcessType.ppt_PastePic:
			if (pastePicMaterial != null)
			{
				// Takes the first free slot from 3 to 5; when all three are busy, the request is
				// dropped.
				for (int i=3; i<6; i++)
				{
					if (!m_effectEnable[i] && pastePicMaterial != null)
					{
						m_effectEnable[i] = true;
                        Vector2 center = new Vector2();
						if (i == 3) // MIDDLE
						{
							// Slot 3 lands in the middle band, slot 4 on the left and slot 5 on
							// the right, all between 0.2 and 0.7 in y.
							center.x = InGameTools.SelfRandomRange(0.4f, 0.6f);
							center.y = InGameTools.SelfRandomRange(0.2f, 0.7f);
						}
						else if (i == 4) // LEFT
						{
							center.x = InGameTools.SelfRandomRange(0.0f, 0.3f);
							center.y = InGameTools.SelfRandomRange(0.2f, 0.7f);
						}
						else
						{
							center.x = InGameTools.SelfRandomRange(0.7f, 1.0f);
							center.y = InGameTools.SelfRandomRange(0.2f, 0.7f);
						}
						
						m_Params[i] = center;
						StartCoroutine(StopEffect(1.0f, i));
						break;
					}
				}
			}
			
			break;			
		}
	}
	
	public IEnumerator StopEffect(float waitTime, int iIdx)
	{
		// Clears the slot after the wait. PlayEffect skips slots that are already on, so each
		// running coroutine belongs to the current activation of its slot.
		yield return new WaitForSeconds(waitTime);
		
		if (m_effectEnable[iIdx])
		{
			m_effectEnable[iIdx] = false;
		}
	}
    #endregion Do Twist
}
