/*
 * A UI Text that, when clicked anywhere, sends the href of the first link tag in its text through
 * onHrefClick.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 带超链接的文本：&lt;a href=链接&gt;文字&lt;/a&gt;，点击时回调链接
/// </summary>
public class HyperlinkText : Text, IPointerClickHandler
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string> { }

    /// <summary>
    /// Group 1 is the href, which cannot contain '&gt;', spaces or newlines. Group 2 is the link
    /// text, matched lazily across lines. For example, "&lt;a href=shop&gt;Go&lt;/a&gt;" yields
    /// "shop".
    /// </summary>
    private static readonly Regex hrefRegex = new Regex(@"<a href=([^>\n\s]+)>(.*?)</a>", RegexOptions.Singleline);

    public HrefClickEvent onHrefClick = new HrefClickEvent();

    /// <summary>
    /// 没有文字排版可判断点在哪个链接上，点击取第一个链接
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        Match match = hrefRegex.Match(text);
        // Text without a link does nothing when clicked.
        if (match.Success)
        {
            onHrefClick.Invoke(match.Groups[1].Value);
        }
    }
}
