/*
 * Plays a guide group as a sequence of typed-out lines. SetData loads the group's entries, sorts
 * them by id and starts at the first. Update reveals the current line one character per step,
 * showing a whole tagged span at once, and EndTyping then shows the next-step hint. A screen click
 * either finishes the line being typed or moves to the next one, and going past the last entry
 * hides the dialog.
 */
using Game.Config;
using ProjectS.Game;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GuideDlg : MonoBehaviour
{
    /// <summary>
    /// 每个字需要多久时间(秒)
    /// </summary>
    private float secondPerChar = 0.1f;

    private Button btnbg;
    private Text txtDesc;
    private Text txtHint;
    private GameObject goNext;

    private List<GuideInfo> lstInfos;
    /// <summary>
    /// Index into lstInfos of the line being shown.
    /// </summary>
    private int curIndex;

    /// <summary>
    /// typing, timer, curpos and curWords are reset together by BeginTyping, and Update reads them
    /// only while typing is true.
    /// </summary>
    private bool typing;
    private float timer;
    private int curpos;
    private string curWords;

    void Awake()
    {
        var ucp = GetComponent<UICtrlPair>();
        txtDesc = ucp.GetCtrlComponent<Text>("desc");
        txtHint = ucp.GetCtrlComponent<Text>("next");
        goNext = ucp.GetCtrl("nexthint");

        btnbg = ucp.GetCtrlComponent<Button>("bg");
        btnbg.onClick.AddListener(OnScreenClick);
    }

    void Start()
    {

    }

    void Update()
    {
        if (typing)
        {
            timer += Time.deltaTime;
            // The timer is reset to 0 rather than reduced, so leftover time is dropped and at most
            // one step happens per frame, even after a long frame.
            if (timer >= secondPerChar)
            {
                timer = 0;
                curpos++;
                // When the newly revealed character is '<', curpos runs on to the second '>', so
                // an opening tag, its text and its closing tag appear in one step. For example
                // "<b>hi</b>" shows whole at once instead of as half-written markup.
                var hasTag = curWords.Substring(curpos - 1, 1).Equals("<");
                if (hasTag)
                {
                    // 处理带标签的文字
                    var hasEnterTagEnd = false;
                    while (curpos < curWords.Length)
                    {
                        curpos++;
                        var ss = curWords.Substring(curpos - 1, 1);
                        if(ss.Equals(">"))
                        {
                            if(!hasEnterTagEnd)
                            {
                                // 第一个标签结束符
                                hasEnterTagEnd = true;
                            }
                            else
                            {
                                // 第二个标签结束符
                                break;
                            }
                        }
                    }
                }
                // Each step rewrites the text with the first curpos characters.
                txtDesc.text = curWords.Substring(0, curpos);
                if (curpos >= curWords.Length)
                {
                    EndTyping();
                }
            }
        }
    }

    public void SetData(int group)
    {
        txtDesc.text = string.Empty;
        lstInfos = ConfigHelper.GetGuideGroup(group);
        // Sorts the list returned by the config helper in place, by ascending id.
        lstInfos.Sort((GuideInfo a, GuideInfo b) =>
        {
            return a.id.CompareTo(b.id);
        });
        curIndex = 0;
        Perform();
    }

    private void Perform()
    {
        if (curIndex >= lstInfos.Count)
        {
            End();
            return;
        }

        var curinfo = lstInfos[curIndex];
        var desc = curinfo.desc;
        // replace 1 marks a line whose {0} is filled with the player's nickname.
        if (curinfo.replace == 1)
        {
            desc = string.Format(desc, ProjectS.Game.Player.Instance.NickName);
        }
        BeginTyping(desc);
    }

    private void OnNext()
    {
        curIndex++;
        Perform();
    }

    private void End()
    {
        gameObject.SetActive(false);
    }

    private void BeginTyping(string text)
    {
        curWords = text;
        curpos = 0;
        timer = 0;
        goNext.gameObject.SetActive(false);
        typing = true;
    }
    
    private void EndTyping()
    {
        typing = false;
        goNext.gameObject.SetActive(true);
        // On the last entry the hint says the next click closes the guide; on the others it says
        // the next click continues.
        if(curIndex == lstInfos.Count - 1)
        {
            txtHint.text = LanguageMgr.Instance.GetText("GUIDEDLG_123", "点击屏幕关闭");
        }
        else
        {
            txtHint.text = LanguageMgr.Instance.GetText("GUIDEDLG_125", "点击屏幕继续");
        }
    }

    private void OnScreenClick()
    {
        // A click during typing completes the line instead of advancing, so two clicks are needed
        // to move past an unfinished line.
        if(typing)
        {
            txtDesc.text = curWords;
            EndTyping();
        }
        else
        {
            OnNext();
        }
    }

    private bool IsChinese(string text)
    {
        bool result = false;
        foreach (char cc in text)
            if (cc >= 0x4e00 && cc <= 0x9fbb)
            {
                result = true; break;
            }
        return result;
    }
}
