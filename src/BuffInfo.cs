/*
 * Config records for buffs and their effects. Effects stays null until Init runs, and Init fills
 * it by splitting effect_id and effect_val on '#' and pairing the pieces by position.
 */
using System;
using System.Collections.Generic;

using DraroTia.Battle;
using Swift.Lib;

public class BuffEffectInfo
{
	public int id { get; set; }
	public int trigger { get; set; }
	public string desc { get; set; }
}

public class BuffInfo
{
	public int id { get; set; }
	public int type { get; set; }
    public int nature { get; set; } //性质
	public string effect_id { get; set; }							//BUFF效果集1
	public string effect_val { get; set; }							//BUFF效果数值集1
	public int relation { get; set; }								//BUFF效果集共存方式
    public Dictionary<int, int> Effects;						//效果集
    public int multiple { get; set; }                               //可叠加几倍
	public int round { get; set; }									//影响轮次
	public int grade { get; set; }									//品级
	public string name { get; set; }								//名称
	public string desc { get; set; }								//详细描述
	public string icon { get; set; }								//BUFF图标
    public int inherit { get; set; }                                //是否会被继承

    public bool Init()
    {
        Effects = new Dictionary<int, int>();

        // Example: effect_id "3#7" with effect_val "10#20" gives {3:10, 7:20}. If either string is
        // empty or the piece counts differ, Effects stays empty and Init still returns true.
        string[] id = string.IsNullOrEmpty(effect_id) ? null : effect_id.Split('#');
        string[] val = string.IsNullOrEmpty(effect_val) ? null : effect_val.Split('#');

        if (id != null && val != null && id.Length == val.Length)
        {
            for (int i = 0; i < id.Length; i++)
            {
                // Dictionary.Add throws on a repeated id, and int.Parse throws on a non-numeric
                // piece, so bad config fails here instead of being skipped.
                Effects.Add(int.Parse(id[i]), int.Parse(val[i]));
            }
        }

        return true;
    }
}
