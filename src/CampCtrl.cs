/*
 * Groups the five display nodes of one side of the battle. InitHero turns the whole lineup into
 * per-position tables for the hero, skill and energy nodes. SetData then shows one hero, selected
 * by its lineup index, across all five nodes, and Clear empties every node.
 */
using System.Collections.Generic;

using UnityEngine;

using Swift;
using Swift.Lib;

public class CampCtrl : MonoBehaviour
{
    public CHeroNode HeroNode;
    public CSkillNode SkillNode;
    public CEnergyNode EnergyNode;
    public CBuffNode BuffNode;
    public CLifeNode LifeNode;

    /// <summary>
    /// Hero ids in lineup order; the index stored in fight data points into this list.
    /// </summary>
    public List<int> HeroLst;

    public void InitHero(List<Dbase> heroDbLst, bool isNpc)
    {
        HeroLst = new List<int>();
        Dictionary<int, List<int>> skillDic = new Dictionary<int, List<int>>();
        Dictionary<int, List<int>> comboDic = new Dictionary<int, List<int>>();
        Dictionary<int, int> s1energyDic = new Dictionary<int, int>();
        for (int i = 0; i < heroDbLst.Count; i++)
        {
            Dbase hero = heroDbLst[i];
            HeroLst.Add(hero.QueryInt("id"));
            List<int> skillLst = new List<int>();
            // Skill slots s1 to s3 with id 0 are left out, so the list can be shorter than three.
            for (int s = 1; s <= 3; s++)
            {
                int skillId = 0;
                if ((skillId = hero.QueryInt("s" + s)) != 0)
                {
                    skillLst.Add(skillId);
                }
            }
            skillDic[i] = skillLst;

            List<int> combo = new List<int>();
            // Both combo values are kept even when zero, so each combo list always has two
            // entries.
            combo.Add(hero.QueryInt("combo12"));
            combo.Add(hero.QueryInt("combo23"));
            comboDic[i] = combo;

            // First skill cost, which the energy node divides by 100 to size its row of cells.
            s1energyDic[i] = hero.QueryInt("s1_c");
        }
        HeroNode.Init(heroDbLst, isNpc);
        SkillNode.Init(skillDic, comboDic, isNpc);
        EnergyNode.Init(s1energyDic);
    }

    public void SetData(Dbase heroDb)
    {
        int index = heroDb.QueryInt("index");

        HeroNode.SetData(index);

        int curHp = heroDb.QueryInt("curhp");
        int totalHp = heroDb.QueryInt("totalhp");
        LifeNode.SetData(curHp, totalHp);

        SkillNode.SetData(index);

        int energy = heroDb.QueryInt("energy");
        EnergyNode.SetData(index, energy);

        List<Dbase> buffLst = heroDb.QueryDbaseList("buff");
        BuffNode.SetData(buffLst);
    }

    public void Clear()
    {
        HeroNode.Clear();
        SkillNode.Clear();
        EnergyNode.Clear();
        BuffNode.Clear();
        LifeNode.Clear();
    }
}
