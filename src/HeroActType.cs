/*
 * Four hero action codes, numbered 1 to 4, one per step kind.
 */
using UnityEngine.UI;
using UnityEngine;

public class HeroActType
{
    public const int Enter = 1;//出场
    public const int Attack = 2;//攻击
    public const int Inhurt = 3;//受击
    public const int Heal = 4;//治疗
}
