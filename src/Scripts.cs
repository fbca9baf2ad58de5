/*
 * Dispatches numbered C# scripts by reflection. ScriptMgr collects every public static method of
 * Scripts, reads its number from the Script_ name, and wraps it in a ScriptFormula that invokes it
 * and converts the result to the caller's type. The scripts are buff handlers that take a buff
 * node, the buff, an integer parameter and a Dbase, and scale the parameter by buff.multiple. They
 * either heal, damage or change the energy of the owning hero through its Battle, or record a
 * DeltaData in buff.attribs. ScriptMgr.Init must run before any InvokeScript call.
 */
using DraroTia.Battle;
using DraroTia.Business;
using Swift.Lib;
using System;

/// <summary>
/// Wraps one static method so it can be invoked with a loose argument list.
/// </summary>
public class ScriptFormula
{
    private System.Reflection.MethodInfo Method;
    private bool IsVarArgs;

    public ScriptFormula(System.Reflection.MethodInfo method)
    {
        this.Method = method;

        var paras = method.GetParameters();
        // A method whose only parameter is marked params is treated as variable-argument, so its
        // arguments get packed into one array.
        if (paras.Length == 1 && CheckVarArgs(paras[0]))
        {
            IsVarArgs = true;
        }
        else
        {
            IsVarArgs = false;
        }
    }

    /// <summary>
    /// 通用型调用
    /// </summary>
    public T Invoke<T>(params object[] paras)
    {
        var ret = this.Invoke(paras);
        // The raw result goes through ToRawValue and is then cast. For example, a script returning
        // a boxed true yields true through Convert.ToBoolean when T is bool.
        return (T)ToRawValue<T>(ret);
    }

    public object Invoke(params object[] paras)
    {
        object ret;
        if (this.IsVarArgs)
        {
            // The whole argument array is wrapped as the single argument, so a params method
            // receives every value passed in. Otherwise each value maps to one parameter, and the
            // counts must match.
            ret = Method.Invoke(null, new object[] { paras });
        }
        else
        {
            ret = Method.Invoke(null, paras);
        }
        return ret;
    }

    #region private methods
    /// <summary>
    /// 检测函数是否是可变参数函数
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private static bool CheckVarArgs(System.Reflection.ParameterInfo param)
    {
        return param.GetCustomAttributes(typeof(System.ParamArrayAttribute), false).Length > 0;
    }

    /// <summary>
    /// Chooses a conversion by the full name of T. Primitive types and string go through Convert, a
    /// type whose full name is Float is cast directly, and anything else, object included, returns
    /// the value unchanged, leaving the caller's cast to succeed or throw.
    /// </summary>
    public static object ToRawValue<T>(object ret)
    {
        Type targetType = typeof(T);
        switch (targetType.FullName)
        {
            case "Float":
                return (Float)ret;
            case "System.Boolean":
                return Convert.ToBoolean(ret);
            case "System.Char":
                return Convert.ToChar(ret);
            case "System.Byte":
                return Convert.ToByte(ret);
            case "System.SByte":
                return Convert.ToSByte(ret);
            case "System.Int16":
                return Convert.ToInt16(ret);
            case "System.UInt16":
                return Convert.ToUInt16(ret);
            case "System.Int32":
                return Convert.ToInt32(ret);
            case "System.UInt32":
                return Convert.ToUInt32(ret);
            case "System.Int64":
                return Convert.ToInt64(ret);
            case "System.UInt64":
                return Convert.ToUInt64(ret);
            case "System.Single":
                return Convert.ToSingle(ret);
            case "System.Double":
                return Convert.ToDouble(ret);
            case "System.Decimal":
                return Convert.ToDecimal(ret);
            case "System.String":
                return Convert.ToString(ret);
            case "System.Object":
            default:
                return ret;
        }
    }
    #endregion
}

/// <summary>
/// 脚本管理器(单例)
/// </summary>
public class ScriptMgr
{
    /// <summary>
    /// Single shared instance. Its dictionary stays null until Init runs.
    /// </summary>
    public static ScriptMgr Instance = new ScriptMgr();

    private System.Collections.Generic.Dictionary<int, ScriptFormula> allCSharpScripts;

    public ScriptMgr()
    {

    }

    /// <summary>
    /// Rebuilds the table from scratch, so calling Init again reloads all scripts.
    /// </summary>
    public void Init()
    {
        allCSharpScripts = new System.Collections.Generic.Dictionary<int, ScriptFormula>();
        LoadAllCSharpScripts();
    }


    private void LoadAllCSharpScripts()
    {
        Type t = typeof(Scripts);
        // Every public static method of Scripts is loaded, so any such method added must be named
        // Script_ followed by an integer. Otherwise int.Parse throws and loading stops.
        System.Reflection.MethodInfo[] methods = t.GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

        foreach (var item in methods)
        {
            string name = item.Name;
            int scriptno = int.Parse(name.Replace("Script_", string.Empty));
            // Assigning by index instead of Add means a repeated number keeps the last method
            // seen.
            allCSharpScripts[scriptno] = new ScriptFormula(item);
        }
    }

    #region 通用方法

    public bool InvokeScript(int scriptNo, params object[] paras)
    {
        // The shown scripts return a boxed true, so this gives true when a script ran and false
        // when the number is not positive or has no script.
        return InvokeScript<bool>(scriptNo, paras);
    }

    public T InvokeScript<T>(int scriptNo, params object[] paras)
    {
        // Numbers of zero or below mean no script and give default(T) without a lookup. An unknown
        // number also gives default(T).
        if (scriptNo <= 0)
        {
            return default(T);
        }

        ScriptFormula sf;
        if (allCSharpScripts.TryGetValue(scriptNo, out sf))
        {
            return sf.Invoke<T>(paras);
        }
        return default(T);
    }

    #endregion
}

public class Scripts
{
    #region 处理Dot

    /// <summary>
    /// 每回合恢复HP
    /// </summary>
    public static object Script_1(BuffNode node, Buff buff, int paras, Dbase db)
    {
        // paras is a flat amount per stack: with paras 30 and multiple 2, 60 is healed. A negative
        // product is dealt as passive physical damage of its absolute value, and zero does
        // nothing.
        int val = paras * buff.multiple;
        BattleHeroData hero = (BattleHeroData)node.Owner;

        if (val < 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().Hurt(hero, (int)BATTLE_HURT_TYPE.BHT_PHY, (int)BattleHit.DAMAGE_PASSIVE, -val);
        }
        else if (val > 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().Heal(hero, val, (int)BattleHit.DAMAGE_PASSIVE);
        }
        return true;
    }

    /// <summary>
    /// 当前生命百分比的生命回复
    /// </summary>
    public static object Script_2(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        BattleHeroData hero = (BattleHeroData)node.Owner;
        // paras is in ten-thousandths of current hp: with hp 5000, paras 200 and multiple 1, val
        // is 5000 / 10000 * 200 = 100, rounded to the nearest integer.
        val = (int)Math.Round(hero.hp / 10000f * val);
        if (val < 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().Hurt(hero, (int)BATTLE_HURT_TYPE.BHT_PHY, (int)BattleHit.DAMAGE_PASSIVE, -val);
        }
        else if (val > 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().Heal(hero, val, (int)BattleHit.DAMAGE_PASSIVE);
        }
        return true;
    }

    /// <summary>
    /// 总生命百分比的生命回复
    /// </summary>
    public static object Script_3(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        BattleHeroData hero = (BattleHeroData)node.Owner;
        // Uses the same scaling as Script_2, but based on totalhp instead of current hp.
        val = (int)Math.Round(hero.totalhp / 10000f * val);
        if (val < 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().Hurt(hero, (int)BATTLE_HURT_TYPE.BHT_PHY, (int)BattleHit.DAMAGE_PASSIVE, -val);
        }
        else if (val > 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().Heal(hero, val, (int)BattleHit.DAMAGE_PASSIVE);
        }
        return true;
    }
    #endregion
    #region 处理apply

    public static object Script_11(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        // Each apply script stores its scaled value under one attribute key. Script_11 fills the
        // first DeltaData slot and Script_12 the second, and the other pairs follow the same
        // pattern. Assigning by key replaces any earlier value under that key on this buff.
        buff.attribs["str"] = new DeltaData(val, 0);
        return true;
    }
    public static object Script_12(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["str"] = new DeltaData(0, val);
        return true;
    }
    public static object Script_13(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["agi"] = new DeltaData(val, 0);
        return true;
    }
    public static object Script_14(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["agi"] = new DeltaData(0, val);
        return true;
    }

    public static object Script_15(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["mag"] = new DeltaData(val, 0);
        return true;
    }

    public static object Script_16(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["mag"] = new DeltaData(0, val);
        return true;
    }

    public static object Script_21(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["attack"] = new DeltaData(val, 0);
        return true;
    }

    public static object Script_22(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["attack"] = new DeltaData(0, val);
        return true;
    }

    public static object Script_23(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["defence"] = new DeltaData(val, 0);
        return true;
    }

    public static object Script_24(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["defence"] = new DeltaData(0, val);
        return true;
    }

    public static object Script_32(BuffNode node, Buff buff, int paras, Dbase db)
    {
        // Only the second slot is used for parry and dodge.
        int val = paras * buff.multiple;
        buff.attribs["parry"] = new DeltaData(0, val);
        return true;
    }

    public static object Script_34(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["dodge"] = new DeltaData(0, val);
        return true;
    }
    /// <summary>
    /// 增加或减少能量
    /// </summary>
    public static object Script_101(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        BattleHeroData hero = (BattleHeroData)node.Owner;

        if (val < 0)
        {
            // Positive values grant energy, and negative ones take away the absolute amount.
            hero.GetOwner<DraroTia.Battle.Battle>().LoseEnergy(hero, -val, (int)BattleEnergy.BEM_PASSIVE);
        }
        else if (val > 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().EarnEnergy(hero, val, (int)BattleEnergy.BEM_PASSIVE);
        }
        return true;
    }
    /// <summary>
    /// 增加减少自身能量百分比
    /// </summary>
    public static object Script_102(BuffNode node, Buff buff, int paras, Dbase db)
    {
        BattleHeroData hero = (BattleHeroData)node.Owner;
        // paras is in ten-thousandths of the hero's current energy, and the result is truncated
        // toward zero: with energy 80, paras 2500 and multiple 1, val is 20.
        float finalRate = paras * 1f / 10000f;
        int val = (int)(finalRate * buff.multiple * hero.energy);

        if (val < 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().LoseEnergy(hero, -val, (int)BattleEnergy.BEM_PASSIVE);
        }
        else if (val > 0)
        {
            hero.GetOwner<DraroTia.Battle.Battle>().EarnEnergy(hero, val, (int)BattleEnergy.BEM_PASSIVE);
        }
        return true;
    }
    #endregion

    /// <summary>
    /// 根据体力伤害，用于行程消极 伤害体力
    /// </summary>
    public static object Script_48(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        BattleHeroData hero = (BattleHeroData)node.Owner;
        // Always calls Hurt, whatever the sign, passing the negated scaled value.
        hero.GetOwner<DraroTia.Battle.Battle>().Hurt(hero, (int)BATTLE_HURT_TYPE.BHT_PHY, (int)BattleHit.DAMAGE_PASSIVE, -val);
        return true;
    }


    /// <summary>
    /// 技能伤害参数提升
    /// </summary>
    public static object Script_71(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        // Uses the same two-slot pattern as the attribute scripts, under the skilladd key.
        buff.attribs["skilladd"] = new DeltaData(val, 0);
        return true;
    }
    public static object Script_72(BuffNode node, Buff buff, int paras, Dbase db)
    {
        int val = paras * buff.multiple;
        buff.attribs["skilladd"] = new DeltaData(0, val);
        return true;
    }
}
