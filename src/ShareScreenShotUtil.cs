/*
 * Captures the current screen at the end of a frame and shrinks a generated QR image to 128x128.
 * It pastes that image into the bottom-right corner of the capture and writes the result as a PNG
 * under the persistent data path. It then opens an Android chooser for an ACTION_SEND intent that
 * points at the file. The coroutine handle `co` stops a second share from starting until the app
 * regains focus after the chooser.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZXing;
using ZXing.QrCode;

public class ShareScreenShotUtil : MonoBehaviour
{
    /// <summary>
    /// Awake sets this to whichever instance woke most recently; other scripts call ShareScreenshot
    /// through it.
    /// </summary>
    public static ShareScreenShotUtil Instance;

    /// <summary>
    /// Stays non-null for the whole share, so repeated ShareScreenshot calls are ignored until the
    /// coroutine clears it on its last step, or when the chooser fails to start.
    /// </summary>
    Coroutine co;

    string contents = "https://www.taptap.com/app/APP_ID";

    void Awake()
    {
        Instance = this;
    }

    public void ShareScreenshot()
    {
        if (co == null)
        {
            co = StartCoroutine(_ShareScreenshot());
        }
    }

    private IEnumerator _ShareScreenshot()
    {
        // The capture must run after rendering finishes, otherwise the frame read back may be
        // incomplete.
        yield return new WaitForEndOfFrame();

        string screenshotPath = Path.Combine(Application.persistentDataPath, "ScreenShot.png"); // 至少不需要读写sdcard权限否则没法保存图片文件
        var shotTex = GenShotTexture();
        // The 256x256 QR image is halved to 128x128 before it is pasted.
        var qrTex = GeneQRCode();
        var codeTex = SetTextureSize(qrTex, 128, 128);
        var mixTex = MixTexture(shotTex, codeTex);
        bool saved = SaveTextureToPng(screenshotPath, mixTex);
        Destroy(shotTex); Destroy(qrTex); Destroy(codeTex); Destroy(mixTex);
        if (!saved)
        {
            co = null;
            yield break;
        }

        // 等待文件写入完成，否则可能会造成黑图或者截图不是刚截的。
        yield return new WaitForSeconds(0.3f);
        try
        {
            AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
            AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
            intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

            AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
            AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + screenshotPath);
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);

            // 当文件内容较多时，可以带一段文字，提示分享额外的信息
            intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), string.Empty);
            intentObject.Call<AndroidJavaObject>("setType", "image/png");
            AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject jChooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, LanguageMgr.Instance.GetText("SHARESCREENSHOTUTIL_49", "分享到"));

            currentActivity.Call("startActivity", jChooser);
        }
        catch
        {
            // A chooser that fails to start ends the share, so a later ShareScreenshot can start again.
            co = null;
            throw;
        }

        // 分享界面几乎无GC，因此其返回不会OnApplicationPause()回调，不会像IOS那样，原因不悉，只能如下折中兼容处理
        // UnityEngine.Application.isFocused 最终会回调Application.focusChanged事件，但是 Application.isFocused 并不会立即更改状态值
        yield return new WaitForSeconds(1); // 等待 分享界面弹出，不然下面这句会马上变false
        // Once the chooser is up, `co` is cleared only here, so while focus has not returned,
        // further ShareScreenshot calls do nothing.
        yield return new WaitUntil(() => { return Application.isFocused; }); // 肯定无法保证Android每种设备都百分百正确回调，只是一种兼容方式。
        co = null;
    }
    private Texture2D GenShotTexture()
    {
        return ScreenCapture.CaptureScreenshotAsTexture();
    }

    private Texture2D GeneQRCode() //二维码方法1
    {
        QrCodeEncodingOptions options = new QrCodeEncodingOptions();
        options.CharacterSet = "UTF-8";
        options.Width = options.Height = 256;
        options.Margin = 1;
        Texture2D texture = new Texture2D(256, 256);
        var bw = new BarcodeWriter
        {
            //使用的条码为：QRCODE
            Format = BarcodeFormat.QR_CODE,
            Options = options,
        };
        // The writer returns a Color32 array sized by options.Width and options.Height, which
        // matches the 256x256 texture that SetPixels32 fills.
        texture.SetPixels32(bw.Write(contents));
        texture.Apply();
        return texture;
    }
    Texture2D GenCodeTexture()//二维码方法2 
    {
        var www = new WWW("https://cli.im/api/qrcode/code?text=" + contents + "&1"); ;
        while (!www.isDone) { }
        var imgStr = www.text;
        imgStr = imgStr.Substring(imgStr.IndexOf("<img src=") + 12, imgStr.Length - (imgStr.IndexOf("<img src=") + 12)); ;
        imgStr = imgStr.Substring(0, imgStr.IndexOf("\""));
        var www1 = new WWW(imgStr);
        while (!www1.isDone)
        {
        }
        return SetTextureSize(www1.texture, 128, 128);
    }
    /// <summary>
    /// Nearest-neighbour resize: each target pixel (i,j) copies source pixel (i*rateW, j*rateH),
    /// truncated to integers. For example, 256 to 128 gives a rate of 2, so target (5,3) reads
    /// source (10,6).
    /// </summary>
    Texture2D SetTextureSize(Texture2D tex, int w, int h)
    {
        var newTex = new Texture2D(w, h);

        float rateW = tex.width * 1f / w;
        float rateH = tex.height * 1f / h;

        for (int i = 0; i < w; i++)
        {
            for (int j = 0; j < h; j++)
            {
                Color color = tex.GetPixel((int)(i * rateW), (int)(j * rateH));
                newTex.SetPixel(i, j, color);
            }
        }
        newTex.Apply();
        return newTex;
    }

    /// <summary>
    /// Works on a copy so the capture itself is untouched. Texture row 0 is the bottom, so the code
    /// lands in the bottom-right corner. For example, a 1080x1920 shot with a 128 code has offX
    /// 952, and columns 952..1079 of rows 0..127 are overwritten.
    /// </summary>
    Texture2D MixTexture(Texture2D shotTex, Texture2D codeTex)
    {
        var newTex = Instantiate(shotTex);

        int offX = shotTex.width - codeTex.width; int offY = shotTex.height - codeTex.height;
        for (int i = offX; i < shotTex.width; i++)
        {
            for (int j = 0; j < codeTex.height; j++)
            {
                newTex.SetPixel(i, j, codeTex.GetPixel(i - offX, j));
            }
        }
        newTex.Apply();
        return newTex;
    }


    private bool SaveTextureToPng(string filePath, Texture2D tex)
    {
        try
        {
            // The pixels are first copied into an ARGB32 texture without mipmaps before PNG
            // encoding. Only an IOException returns false; an empty encode writes nothing but
            // still returns true.
            Texture2D t = new Texture2D(tex.width, tex.height, TextureFormat.ARGB32, false);
            t.SetPixels(0, 0, tex.width, tex.height, tex.GetPixels());
            t.Apply();
            byte[] bytes = t.EncodeToPNG();
            Destroy(t);
            if (bytes != null && bytes.Length > 0)
            {
                if (File.Exists(filePath))
                {
                    File.Delete(filePath);
                }
                File.WriteAllBytes(filePath, bytes);
            }
        }
        catch (IOException)
        {
            return false;
        }
        return true;
    }
}
