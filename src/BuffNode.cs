/*
 * Holds the buffs attached to one owner, indexes them by trigger type, and keeps a summed
 * attribute table that is rebuilt after every add or removal. AddBuff either creates a buff or
 * refreshes a matching one, runs its type-1 scripts, and recounts. RemoveBuff runs type-3 scripts,
 * unlinks the buff from the trigger lists and the buff list, then recounts. UpdateBuff runs type-2
 * scripts for indexed buffs before ticking down rounds and removing expired ones. Trigger walks
 * the per-type lists and invokes each buff's scripts with this node, the buff and a shared result
 * table, then removes any buff whose multiple dropped to zero or below.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Swift;
using Swift.Lib;

public class BuffNode {

    private object owner = null;
    /// <summary>
    /// Buffs in insertion order; every lookup by id and every recount reads from this list.
    /// </summary>
    private List<Buff> buffs = null;
    /// <summary>
    /// Per-key sum of all buffs' attribute deltas, cleared and rebuilt by RecountAll; callers read
    /// it through Attribs.
    /// </summary>
    private Dictionary<string, DeltaData> attribs = null;
    /// <summary>
    /// Maps a trigger type to the buffs with an effect of that type; a buff is appended once per
    /// such effect, so one buff can appear several times under a key.
    /// </summary>
    private Dictionary<int, LinkedList<Buff>> triggers = null;

    public BuffNode(object owner) {
        this.owner = owner;
        buffs = new List<Buff>();
        attribs = new Dictionary<string, DeltaData>();
        triggers = new Dictionary<int, LinkedList<Buff>>();
    }

    public object Owner {
        get {
            return owner;
        }
    }

    public List<Buff> AllBuffs {
        get {
            return buffs;
        }
    }

    public Dictionary<string, DeltaData> Attribs {
        get {
            return attribs;
        }
    }

    public Buff GetBuffById(int id) {
        Buff buff = null;
        for (int i = 0; i < buffs.Count; i++) {
            // Returns the first buff with the id, or null; AddBuff relies on the null to choose
            // between creating and stacking.
            if (buffs[i].info.id == id) {
                buff = buffs[i];
                break;
            }
        }
        return buff;
    }

    // type:buff类别? 分类: 0全部
    public List<Buff> GetBuffByType(int type) {
        List<Buff> list = new List<Buff>();
        for (int i = 0; i < buffs.Count; i++) {
            var buff = buffs[i];
            // A type of 0 matches every buff, so the result is a fresh copy of the whole list.
            if (buff.info.type == type || type == 0) {
                list.Add(buff);
            }
        }
        return list;
    }

    /// <summary>
    /// 单点Buff, 仅做Buff添加处理, 然后计算属性加成
    /// </summary>
    public Buff AddBuff(BuffInfo info, object caster) {
        Buff buff = GetBuffById(info.id);

        // A missing buff always takes the create path, whatever its relation. For an existing
        // buff, relation 1 resets its rounds, 2 resets rounds and calls ModifyMultiple(1), and 3
        // resets the multiple to 1 once it equals info.multiple and otherwise calls
        // ModifyMultiple(1). Any other relation leaves the buff unchanged.
        switch (buff == null ? 0 : info.relation) {

            case 0:
                buff = new Buff(info, caster, owner);
                buffs.Add(buff);
                AddTrigger(buff);
                break;

            case 1:
                buff.round = buff.info.round;
                break;

            case 2:
                buff.round = buff.info.round;
                buff.ModifyMultiple(1);
                break;

            case 3:
                if (buff.multiple == buff.info.multiple)
                    buff.multiple = 1;
                else
                    buff.ModifyMultiple(1);
                break;
        }

        // Type-1 scripts run on every add, new or stacked; if any ran and left the multiple at
        // zero or below, the buff is dropped at once, and the returned reference then points to a
        // buff no longer in the node.
        if (TriggerBuff(1, buff) && buff.multiple <= 0) {
            RemoveBuff(buff);
        }
        RecountAll();

        return buff;
    }

    /// <summary>
    /// 移除Buff, 调用的外层函数应该指定在何时进行调用
    /// </summary>
    public void RemoveBuff(Buff buff) {
        // Unknown or already removed buffs are ignored, which makes removing the same buff twice
        // harmless.
        if (!buffs.Contains(buff)) {
            return;
        }

        // Removal scripts run while the buff is still in the list and the trigger index, so they
        // see it in place.
        TriggerBuff(3, buff);
        RemoveTrigger(buff);
        buffs.Remove(buff);
        RecountAll();
    }

    private bool TriggerBuff(int type, Buff buff) {
        // The result table is local and dropped, so scripts run here report nothing back; only
        // whether any non-zero script ran is returned.
        var changed = new Dbase();
        bool ran = false;
        var itEffect = buff.GetEffects(type);
        for (int i = 0; i < itEffect.Count; i++) {
            int script = itEffect[i].info.id;
            if (script != 0) {
                ScriptMgr.Instance.InvokeScript(script, this, buff, itEffect[i].paras, changed);
                ran = true;
            }
        }
        return ran;
    }

    public void RemoveBuff(List<Buff> buffs) {
        // Walks backwards so it still works when the given list is this node's own list, as Clear
        // passes, since each removal shrinks it.
        for (int i = buffs.Count - 1; i >= 0; i--) {
            RemoveBuff(buffs[i]);
        }
    }

    /// <summary>
    /// 当前节点属性统计
    /// </summary>
    private void RecountAll() {
        // Rebuilt from scratch each time, so the table never keeps deltas of removed buffs; each
        // key starts at DeltaData.Empty before the first value is added.
        attribs.Clear();
        for (int i = 0; i < buffs.Count; i++) {
            foreach (var a in buffs[i].attribs) {
                DeltaData value;
                if (!attribs.TryGetValue(a.Key, out value))
                    attribs[a.Key] = DeltaData.Empty;
                attribs[a.Key] += a.Value;
            }
        }
    }

    /// <summary>
    /// Buff更新: 单点Buff按回合数到期
    /// </summary>
    /// <returns>The buff.</returns>
    public List<Buff> UpdateBuff(int round) {
        // End-of-round scripts run before any round is ticked, so a buff in its last round still
        // gets its type-2 effect. Each buff then loses one round; a buff at 1 reaches 0 and is
        // removed, and the removed buffs are returned.
        Trigger(2);

        List<Buff> removed = new List<Buff>();

        for (int i = 0; i < buffs.Count; i++) {
            Buff buff = buffs[i];
            if (--buff.round <= 0) {
                removed.Add(buff);
            }
        }
        if (removed.Count > 0) {
            RemoveBuff(removed);
            RecountAll();
        }

        return removed;
    }

    /// <summary>
    /// 单点Buff继承
    /// </summary>
    /// <param name="son"> 继承目标, 需不同于原有归属 </param>
    public void Inherit(object son) {
        // The node's owner changes first; buffs with inherit 1 follow it and all others are
        // removed, walking backwards because removal shrinks the list.
        owner = son;

        for (int i = buffs.Count - 1; i >= 0; i--) {
            var buff = buffs[i];
            if (buff.info.inherit == 1) {
                buff.owner = son;
            } else {
                RemoveBuff(buff);
            }
        }

        RecountAll();
    }

    public void Clear() {
        // Every buff goes through RemoveBuff, so each one's removal scripts run before the table
        // is emptied.
        RemoveBuff(buffs);
        attribs.Clear();
    }

    /// <summary>
    /// 特定触发计算(t)
    /// tigger表示触发类别
    /// 1: buff被添加后 buffID,purge,attack,[step,res][prop,attr]
    /// 2：计算增益结束时
    /// 3：计算完成移除时
    /// 4：计算单位受击buff可能的增益 buffID,purge,attack,[step,res][prop,attr]
    /// 5：计算单位治疗buff可能的增益 buffID,purge,attack,[step,res][prop,attr]
    /// </summary>
    private void AddTrigger(Buff buff) {

        // Indexes the buff under the trigger type of each of its effects, creating the list for a
        // type on first use.
        var effects = buff.effects;
        for (int i = 0; i < effects.Count; i++) {
            LinkedList<Buff> trigger = null;
            int te = effects[i].info.trigger;
            if (!triggers.TryGetValue(te, out trigger)) {
                trigger = new LinkedList<Buff>();
                triggers.Add(te, trigger);
            }
            trigger.AddLast(buff);
        }
    }

    private void RemoveTrigger(Buff buff) {

        var effects = buff.effects;
        for (int i = 0; i < effects.Count; i++) {
            LinkedList<Buff> trigger = null;
            int te = effects[i].info.trigger;
            // A type that was never indexed has no list, so there is nothing to unlink.
            if (!triggers.TryGetValue(te, out trigger)) {
                continue;
            }
            trigger.Remove(buff);
        }
    }

    /// <summary>
    /// 引起目标Buff节点下所有Buff的触发器执行
    /// 在目标Buff节点的增益计算再次获得设定的增益数值后触发多个Buff的增益
    /// </summary>
    /// <returns>The trigger.</returns>
    /// <param name="type">Type.</param>
    /// <param name="paras">Paras.</param>
    public Dbase Trigger(int type, params object[] paras) {
        // For each buff indexed under the type, runs every effect of that type whose script id is
        // non-zero, all sharing one result table that is returned. Buffs whose multiple ends at
        // zero or below are only removed after the walk, so the list is not changed by this method
        // while iterating.
        var changed = new Dbase();
        List<Buff> removes = new List<Buff>();

        LinkedList<Buff> trigger = null;
        if (!triggers.TryGetValue(type, out trigger)) {
            return changed;
        }
        if (trigger.Count == 0) {
            return changed;
        }

        var cur = trigger.First;

        while (cur != null) {
            // The next node is taken before scripts run, so the walk can go on if the current node
            // is unlinked during a call.
            var fc = cur.Next;
            var buff = cur.Value;
            var itEffect = buff.GetEffects(type);

            for (int i = 0; i < itEffect.Count; i++) {
                var effect = itEffect[i];
                int script = effect.info.id;

                if (script == 0) {
                    continue;
                }

                switch (type) {

                    case 1: //(1)被添加时执行的判定
                        ScriptMgr.Instance.InvokeScript(script, this, buff, effect.paras, changed);
                        break;

                    case 2: //(2)计算节点结束回合时
                        ScriptMgr.Instance.InvokeScript(script, this, buff, effect.paras, changed);
                        break;

                    case 3: //(3)移除时
                        ScriptMgr.Instance.InvokeScript(script, this, buff, effect.paras, changed);
                        break;

                    case 4: //(4)HitPreCalc参与属性计算时
                        ScriptMgr.Instance.InvokeScript(script, this, buff, effect.paras, changed);
                        break;

                    case 5: //(5)HealPreCalc参与属性计算时
                        ScriptMgr.Instance.InvokeScript(script, this, buff, effect.paras, changed);
                        break;
                }

                // Checked after each effect, so a buff may be collected more than once; RemoveBuff
                // skips the repeats.
                if (buff.multiple <= 0) {
                    removes.Add(buff);
                }
            }

            cur = fc;
        }

        RemoveBuff(removes);
        return changed;
    }
}
