/*
 * Runs a callback after a fixed delay on a coroutine. While it waits, the callback is held in
 * acts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class CAct
{
    //动画延时
    public float time = 0;
    //回调函数表
    public List<Action> acts = null;

    public CAct(float time)
    {
        this.time = time;
        acts = new List<Action>();
    }

    public void Clear()
    {
        for (int i = acts.Count - 1; i >= 0; i--)
        {
            acts[i] = null;
        }
        acts.Clear();
    }


    public void DoAct(Action onComplete)
    {
        if(onComplete == null) return;

        acts.Add(onComplete);
        // CAct is not a MonoBehaviour, so the wait runs on StartUp.Instance. A null callback has
        // already returned above and is never queued.
        StartUp.Instance.StartCoroutine(OnComplete(onComplete));
    }

    IEnumerator OnComplete(Action onComplete)
    {
        yield return new WaitForSeconds(time);

        acts.Remove(onComplete);

        onComplete?.Invoke();
        onComplete = null;
    }
}
