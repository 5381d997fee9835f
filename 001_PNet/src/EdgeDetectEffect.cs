using UnityEngine;

[AddComponentMenu("Image Effects/Edge Detection (Color)")]
[ExecuteInEditMode]
public class EdgeDetectEffect : ImageEffectBase
{
    public float threshold = 0.2f;

    // Called by the camera to apply the image effect
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        // The shader receives the squared threshold, so 0.2 becomes 0.04. The property name must
        // match the shader's spelling.
        material.SetFloat("_Treshold", threshold * threshold);

        Graphics.Blit(source, destination, material);
    }
}
