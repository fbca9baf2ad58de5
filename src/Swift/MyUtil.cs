/*
 * Greys out or restores UI images by swapping their material. Gray picks a grey material through
 * GetGrayMaterial, or a restored one through GetUIMaterial. The grey materials are built lazily
 * from named shaders and cached in static fields, so all greyed images share one instance per
 * shader.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Swift
{
    public class MyUtil
    {

        static Material grayMaterial;
        static Material halfGrayMaterial;
        static Material halfMaterial;

        public static void Gray(UnityEngine.UI.Image go, bool isGray)
        {
            if (go == null)
            {
                return;
            }
            go.material = isGray ? GetGrayMaterial(go.material) : GetUIMaterial(go.material);
        }

        //获取灰色material
        public static Material GetGrayMaterial(Material oldMaterial)
        {
            bool isHalf = false;
            // Images already using a half shader get the half-grey variant. For example,
            // MyShader/Half maps to the shared MyShader/HalfGray material, and any other shader
            // maps to MyShader/Gray.
            if (oldMaterial.shader.name == "MyShader/HalfGray" || oldMaterial.shader.name == "MyShader/Half")
            {
                isHalf = true;
            }
            if (isHalf)
            {
                if (halfGrayMaterial == null)
                {
                    halfGrayMaterial = new Material(Shader.Find("MyShader/HalfGray"));
                }
                return halfGrayMaterial;
            }
            else
            {
                if (grayMaterial == null)
                {
                    grayMaterial = new Material(Shader.Find("MyShader/Gray"));
                }
                return grayMaterial;
            }
        }

        public static Material GetUIMaterial(Material oldMaterial)
        {
            // A Custom/UIGray material is switched back to UI/Default in place, which changes
            // every image that shares that material instance.
            if (oldMaterial.shader.name == "Custom/UIGray")
            {
                oldMaterial.shader = Shader.Find("UI/Default");
                return (oldMaterial);
            }
            else
            {
                if (oldMaterial != null)
                {
                    if (oldMaterial.shader.name == "MyShader/Gray")
                    {
                        // Returning null for the shared grey material makes Unity UI fall back to
                        // the image's default material.
                        return null;
                    }

                    if (oldMaterial.shader.name == "MyShader/HalfGray")
                    {
                        if (halfMaterial == null)
                        {
                            halfMaterial = new Material(Shader.Find("MyShader/Half"));
                        }
                        return halfMaterial;
                    }

                    return oldMaterial;
                }

                return null;
            }
        }
    }
}
