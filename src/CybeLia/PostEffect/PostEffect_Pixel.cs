/*
 * Pixelates the camera image by rendering it through a material built once in Awake from the Pixel
 * shader, passing Factor as _Factor every frame. Without a material, the image is copied through
 * unchanged.
 */
using UnityEngine;

namespace CybeLia.PostEffect
{
    [ExecuteInEditMode]
    public class PostEffect_Pixel : MonoBehaviour
    {
        public Shader Pixel;
        private Material mat;

        [Range(0, 1)]
        public float Factor = 0.8f;

        private void Awake()
        {
            mat = new Material(Pixel);
        }
        private void OnRenderImage(RenderTexture source, RenderTexture destination)
        {
            if (mat != null)
            {
                mat.SetFloat("_Factor", Factor);
                Graphics.Blit(source, destination, mat);
            }
            else
            {
                Graphics.Blit(source, destination);
            }
        }
    }
}
