// Stand-in for the Unity build of ZXing.Net's BarcodeWriter, which writes a barcode as Unity
// Color32 pixels (rows from the bottom, as a Texture2D takes them). The served ZXing.Net package
// has only BarcodeWriter<TOutput>; this hands the encoding on to it and renders the modules black
// on white.
using UnityEngine;
using ZXing.Common;
using ZXing.Rendering;

namespace ZXing
{
    public class BarcodeWriter : BarcodeWriter<Color32[]>
    {
        public BarcodeWriter()
        {
            Renderer = new Color32Renderer();
        }
    }

    public class Color32Renderer : IBarcodeRenderer<Color32[]>
    {
        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content)
        {
            return Render(matrix, format, content, null);
        }

        public Color32[] Render(BitMatrix matrix, BarcodeFormat format, string content, EncodingOptions options)
        {
            Color32 black = new Color32(0, 0, 0, 255);
            Color32 white = new Color32(255, 255, 255, 255);
            Color32[] pixels = new Color32[matrix.Width * matrix.Height];
            for (int y = 0; y < matrix.Height; y++)
            {
                for (int x = 0; x < matrix.Width; x++)
                {
                    pixels[(matrix.Height - 1 - y) * matrix.Width + x] = matrix[x, y] ? black : white;
                }
            }
            return pixels;
        }
    }
}
