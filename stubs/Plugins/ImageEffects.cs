// Stands in for Unity's Standard Assets image effects that the code uses: ImageEffectBase (base of a camera effect
// with a shader and its material) and Vignetting. Nothing is rendered; the effects keep their settings.
using UnityEngine;

[RequireComponent(typeof(Camera))]
[AddComponentMenu("")]
public class ImageEffectBase : MonoBehaviour
{
	public Shader shader;
	private Material m_Material;

	protected virtual void Start()
	{
		if (!SystemInfo.supportsImageEffects || shader == null || !shader.isSupported)
			enabled = false;
	}

	protected Material material
	{
		get
		{
			if (m_Material == null)
			{
				m_Material = new Material(shader);
				m_Material.hideFlags = HideFlags.HideAndDontSave;
			}
			return m_Material;
		}
	}

	protected virtual void OnDisable()
	{
		if (m_Material) DestroyImmediate(m_Material);
	}
}

[RequireComponent(typeof(Camera))]
[AddComponentMenu("Image Effects/Camera/Vignette and Chromatic Aberration")]
public class Vignetting : MonoBehaviour
{
	public float vignetteIntensity = 0.375f;
	public float chromaticAberration = 0.2f;
	public float blur = 0.1f;
	public float blurSpread = 1.5f;

	void OnRenderImage(RenderTexture source, RenderTexture destination)
	{
		Graphics.Blit(source, destination);
	}
}
