/*
 * Holds one applied buff: the constructor builds a BuffEffect for each configured effect id that
 * the config manager knows, and starts the remaining rounds from the config. GetEffects filters
 * those effects by trigger, and ModifyMultiple changes the stack count within the configured cap.
 */
using System;
using System.Collections.Generic;
using Game.Config;
using DraroTia.Battle;
using Swift.Lib;

public class Buff
{
	private string token;//唯一令牌
    public BuffInfo info;
    public object owner;							//Buff目标
	public object caster;							//释放者
	public List<BuffEffect> effects;
	public int round;								//当前持续回合
    public int multiple;                            //当前叠加倍数
    public Dbase paras;								//生成的参数
	public Dictionary<string, DeltaData> attribs;	//属性修改

	public Buff(BuffInfo info, object caster, object owner)
	{
		token = System.Guid.NewGuid().ToString();
		this.info = info;
		this.owner = owner;
		this.caster = caster;
		effects = new List<BuffEffect>();
		foreach (var pair in info.Effects)
		{//配置的时候会把全部效果提出来管理
			var i = ConfigMgr.Instance.GetBuffEffectInfo(pair.Key);
			// Unknown effect ids are dropped silently, so effects can hold fewer entries than
			// info.Effects.
			if (i == null) { continue; }
			var e = new BuffEffect(i, pair.Value);
			effects.Add(e);
		}

		this.round = info.round;
        this.multiple = 1;
		paras = new Dbase ();
		attribs = new Dictionary<string, DeltaData>();
	}

	public List<BuffEffect> GetEffects(int trigger)
	{//获取指定类型的BUFF效果
		List<BuffEffect> l = new List<BuffEffect> ();
		for (int i = 0; i < effects.Count; i++) 
		{
			if (effects[i].info.trigger == trigger) {
				l.Add (effects [i]);
			}
		}

		return l;
	}

    /// <summary>
    /// Clamps to 0..info.multiple; with a cap of 3 and multiple 2, val +5 gives 3 and val -4 gives
    /// 0.
    /// </summary>
    public void ModifyMultiple(int val)
    {
        multiple += val;
        multiple = Math.Max(multiple, 0);
        multiple = Math.Min(multiple, info.multiple);
    }
}
