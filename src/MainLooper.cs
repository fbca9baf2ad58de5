/*
 * Queues actions under a lock and runs them in order, skipping nulls, on whichever thread calls
 * Scan.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class MainLooper {
    public static MainLooper Instance = new MainLooper();
    protected Queue<Action> actionList;

    private MainLooper() {
        actionList = new Queue<Action>();
    }

    public void Scan() {
        if (actionList.Count != 0) {
            // Actions run while the lock is held, so other threads' Execute calls wait, an action
            // queued by a running one runs in this pass, and a throwing action leaves the rest
            // queued.
            lock (actionList) {
                while (actionList.Count > 0) {
                    Action action = actionList.Dequeue();
                    if(action!=null)
                        action();
                }
                actionList.Clear();
            }
        }
    }

    public void Execute(Action action) {
        lock (actionList) {
            actionList.Enqueue(action);
        }
    }

}
