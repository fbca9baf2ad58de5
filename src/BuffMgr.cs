/*
 * Keeps buffs grouped per owner object, one BuffNode each, and creates the node on the first
 * AddBuff for that owner. RemoveBuff and Inherit drop the owner's entry. Queries, attribute
 * lookups and triggers all look up the owner's node. When there is none, they return an empty
 * list, null, DeltaData.Empty or a new Dbase. UpdataAllBuff visits every node once at the end of a
 * round and gathers the buffs each node hands back.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Config;
using Swift.Lib;
using DraroTia.Battle;

public class BuffMgr
{
	//--------------------------------------------------------
	//以下几种方法供此类外使用
	//创建BUFF	[M] AddBuff(int buffId, object caster, object owner)
	//删除BUFF  [M] RemoveBuff(object owner)
	//获取BUFF	[M] GetOwnerAllBuffs(object owner) 
	//			[M] GetBuffById(object owner, int buffId)
	//			[M] GetBuffByType(object owner, int type)
	//			[M] GetBuffAttribts(object owner, string attribKey)
	//--------------------------------------------------------

	Dictionary<object, BuffNode> buffs = new Dictionary<object, BuffNode>();

    #region 对外方法
	public BuffMgr(){}

	//添加Buff
    public Buff AddBuff(int buffId, object caster, object owner)    //BUFF释放者，BUFF作用者
    {
        // A null owner or an unknown buff id returns null before any node is created, so a node
        // exists only once a config entry is found.
        if (owner == null)
        { return null;	}

		var info = ConfigMgr.Instance.GetBuffInfo(buffId);
		if (info == null) return null;

		BuffNode node = null;
		if (!buffs.TryGetValue(owner, out node))
        {
            node = new BuffNode(owner);
			buffs[owner] = node;
		}
		return node.AddBuff(info, caster);
	}

	//删除Buff
	public void RemoveBuff(object owner)
	{
		if (owner == null) return;
		BuffNode node = null;
		if (buffs.TryGetValue (owner, out node)) {
			// Clears the node's buffs, then forgets the owner; a later AddBuff for the same owner
			// starts a fresh node.
			node.Clear ();
			buffs.Remove (owner);
		}
	}

    //获取Buff
    public List<Buff> GetOwnerAllBuffs(object owner)
    {
        List<Buff> all = new List<Buff>();
        if (owner != null)
        {
            BuffNode node = null;
            if (buffs.TryGetValue(owner, out node))
            {
                // The returned list is a new list filled from the node, so callers can add or
                // remove entries without changing the node's own collection.
                all.AddRange(node.AllBuffs);
            }
        }
        return all;
    }

	public Buff GetBuffById(object owner, int buffId)
	{//获取对象指定buffid的buff数据
		Buff buff = null;
        if (owner != null)
        {
            BuffNode node = null;
            if (buffs.TryGetValue(owner, out node))
            {
                buff = node.GetBuffById(buffId);
            }
        }
		return buff;
	}

	public List<Buff> GetBuffByType(object owner, int type)
	{//指定阵营中全部指定类型buff
		List<Buff> all = new List<Buff>();
        if (owner != null)
        {
            BuffNode node = null;
            if (buffs.TryGetValue(owner, out node))
            {
                all = node.GetBuffByType(type);
            }
        }
		return all;
	}

	public DeltaData GetBuffAttribts(object owner, string attribKey)
	{
        BuffNode node = null;
        // There is no null guard here or in TriggerBuff and Inherit; a null owner makes
        // TryGetValue throw, unlike the guarded methods above.
        if (buffs.TryGetValue(owner, out node))
        {
            DeltaData att = DeltaData.Empty;
            if (node.Attribs.TryGetValue(attribKey, out att))
            {
                return att;
            }
        }
        return DeltaData.Empty;
	}

    //Buff触发导致的特殊结果
    public Dbase TriggerBuff(object owner, int triggerType, params object[] paras)
    {
        BuffNode node = null;
        if (buffs.TryGetValue(owner, out node))
        {
            return node.Trigger(triggerType, paras);
        }
        return new Dbase();
    }

    //回合结束更新Buff
    public List<Buff> UpdataAllBuff(int round)
    {
        List<Buff> deadbuffs = new List<Buff>();

        // Takes a snapshot of the nodes first, so the dictionary itself is not enumerated while
        // each node updates.
        List<BuffNode> lst = buffs.Values.ToList();
        for (int i = 0; i < lst.Count; i++)
        { deadbuffs.AddRange(lst[i].UpdateBuff(round)); }

        return deadbuffs;
    }

    //将父体的所有Buff效果复制到子体并在父体中删除
    public void Inherit(object father, object son)
    {
        BuffNode node = null;
        if (buffs.TryGetValue(father, out node)) 
        {
            node.Inherit(son);
            // The same node object moves to the son's key after node.Inherit(son). If son already
            // had a node, that entry is overwritten and its buffs leave the map.
            buffs[son] = node;
            buffs.Remove(father);
        }   
    }

    //清除全部
    public void Clear()
    {
        // Drops every node without calling Clear on each, unlike RemoveBuff.
        buffs.Clear();
    }
    #endregion
}
