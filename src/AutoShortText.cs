/*
 * A uGUI Text whose text setter shortens any value wider than the RectTransform and ends it with
 * "...". The width is measured with the cached text generator. The cut is based on the average
 * width per character, so it is approximate.
 */
using System;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 自动根据文字框大小修正显示字数
/// 超出显示部分会被遮掩，内容完整性并未做改变
/// </summary>
public class AutoShortText : Text
{
	private string originTxt = string.Empty;
	public override string text {
		set
		{
			ChangeText(value);
		}
		
		get{return base.text;}
	}
	
	private void ChangeText(string txt)
	{
		originTxt = txt;
		string result =txt;
		float length = CalcTextWidth(originTxt);
		RectTransform rectTf = GetComponent<RectTransform>();
		if (length > rectTf.sizeDelta.x)
		{
			int txtLen = originTxt.Length;
			float charLen = length / txtLen;
			int width = (int)Math.Floor((double)(rectTf.sizeDelta.x / charLen));
			// The cut point comes from the average glyph width. For example, 20 chars measuring
			// 200 give 10 per char. A rect 120 wide fits 12, and dropping 3 for the dots keeps 9
			// chars plus "...".
			if (width>3) { width -= 3; }
			result = txt.Substring(0, width);
			result += "...";
		}
		base.text =result;
	}
	/// <summary>
/// 计算文字宽度(非完整是进行宽度判断)
/// </summary>
	private float CalcTextWidth(string txt)
	{
		TextGenerator generator= cachedTextGenerator;
		TextGenerationSettings settings	= GetGenerationSettings(Vector2.zero);
		return generator.GetPreferredWidth(txt, settings)/pixelsPerUnit;
	}
}
