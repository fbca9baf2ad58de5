/*
 * Drives a skip button that calls a caller-supplied callback when pressed, and can also press
 * itself after a countdown. SetData_AutoSkip starts a coroutine that reports the seconds left once
 * per second and then calls the same handler as a manual click. HideArrow hides the button and
 * stops that coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SkipCtrl : MonoBehaviour
{
    #region ctrls
    Button btnArrow;
    #endregion

    Action OnClickEvent = null;
    Action<int> CountDownEvent = null;
    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        btnArrow = pair.GetCtrlComponent<Button>("btnSkip");
        btnArrow.onClick.AddListener(OnBtnSkipClick);
    }
    #region unity
    void OnBtnSkipClick()
    {
        if (OnClickEvent == null)
        {
            return;
        }
        OnClickEvent();
    }
    #endregion
    public void SetData(Action clickevent)
    {
        gameObject.SetActive(true);
        btnArrow.gameObject.SetActive(true);
        OnClickEvent = clickevent;
    }

    public void SetData_AutoSkip(Action clickevent, Action<int> countdown = null, int time = 5)
    {
        gameObject.SetActive(true);
        btnArrow.gameObject.SetActive(true);
        OnClickEvent = clickevent;
        CountDownEvent = countdown;
        // Earlier countdowns keep running until HideArrow is called or the object is deactivated.
        StartCoroutine(AutoSkip(time));
    }

    public void HideArrow()
    {
        btnArrow.gameObject.SetActive(false);
        StopAllCoroutines();
    }

    /// <summary>
    /// With time 5 the countdown callback sees 5, 4, 3, 2, 1 one second apart before the skip
    /// fires. With 0 or less the skip fires at once, inside StartCoroutine.
    /// </summary>
    IEnumerator AutoSkip(int time)
    {
        while (time > 0)
        {
            if (CountDownEvent != null)
            {
                CountDownEvent(time);
            }

            yield return new WaitForSeconds(1f);
            --time;
        }

        OnBtnSkipClick();
    }
}
