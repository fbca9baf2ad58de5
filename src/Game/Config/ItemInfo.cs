/// <summary>
/// ** 创建时间：10/17/2019 11:14:38 
/// ** 描述信息： 道具配置表信息 
/// ** 此文件通过excel-class工具自动生成, 修改不会同步. 
/// **/


namespace Game.Config
{
    public class ItemInfo
    {
        public ItemInfo()
        {
        }

        /// <summary>
        /// 道具ID
        /// </summary>
        public int id
        {
            get;
            set;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public string name
        {
            get;
            set;
        }

        /// <summary>
        /// 道具种类
        /// </summary>
        public int type
        {
            get;
            set;
        }

        /// <summary>
        /// 道具子种类
        /// </summary>
        public int sub_type
        {
            get;
            set;
        }

        /// <summary>
        /// 道具品阶
        /// </summary>
        public int rank
        {
            get;
            set;
        }

        /// <summary>
        /// 上限
        /// </summary>
        public int limit
        {
            get;
            set;
        }

        /// <summary>
        /// 是否堆叠
        /// </summary>
        public int stacked
        {
            get;
            set;
        }

        /// <summary>
        /// 能否使用
        /// </summary>
        public int usable
        {
            get;
            set;
        }

        /// <summary>
        /// 能否立即使用
        /// </summary>
        public int once
        {
            get;
            set;
        }

        /// <summary>
        /// 是否被依赖
        /// </summary>
        public int relation
        {
            get;
            set;
        }

        /// <summary>
        /// 介绍
        /// </summary>
        public string desc
        {
            get;
            set;
        }

        /// <summary>
        /// 图标资源
        /// </summary>
        public int icon
        {
            get;
            set;
        }

        /// <summary>
        /// 装备升级组
        /// </summary>
        public int level_id
        {
            get;
            set;
        }

        /// <summary>
        /// 合成索引
        /// </summary>
        public int route_group
        {
            get;
            set;
        }

        /// <summary>
        /// 装备评分
        /// </summary>
        public int sort
        {
            get;
            set;
        }

        /// <summary>
        /// 道具合成组
        /// </summary>
        public int compose
        {
            get;
            set;
        }

        /// <summary>
        /// 解锁条件
        /// </summary>
        public int condition
        {
            get;
            set;
        }


    }

    /// <summary>
    /// 道具类型定义
    /// </summary>
    public static class ItemTypeDefine
    {
        /// <summary> 经验 </summary>
        public const int EXP = 1;
        /// <summary> 消耗品 </summary>
        public const int Consume = 2;
        /// <summary> 残片 </summary>
        public const int Spirit = 3;
        /// <summary> 英雄随机卡 </summary>
        public const int RandomHero = 4;
        /// <summary> 时间道具 </summary>
        public const int TimeItem = 5;
        /// <summary> 内力丹药 </summary>
        public const int Drug = 6;
        /// <summary> 魔盒 </summary>
        public const int NeiLi = 7;
        /// <summary> 装备 </summary>
        public const int Equip = 100;
        /// <summary> 外部道具 </summary>
        public const int RTool = 101;


        /// <summary>
        /// 获取显示名称
        /// </summary>
        /// <param name="val">val</param>
        /// <returns>名称</returns>
        public static string GetName(int val)
        {
            switch (val)
            {
                case EXP: return LanguageMgr.Instance.GetText("ITEMINFO_66", "经验");
                case Consume: return LanguageMgr.Instance.GetText("ITEMINFO_67", "消耗品");
                case Spirit: return LanguageMgr.Instance.GetText("ITEMINFO_68", "残片");
                case RandomHero: return LanguageMgr.Instance.GetText("ITEMINFO_69", "英雄随机卡");
                case TimeItem: return LanguageMgr.Instance.GetText("ITEMINFO_70", "时间道具");
                case Drug: return LanguageMgr.Instance.GetText("ITEMINFO_71", "内力丹药");
                case NeiLi: return LanguageMgr.Instance.GetText("todo", "魔盒");
                case Equip: return LanguageMgr.Instance.GetText("ITEMINFO_72", "装备");
                case RTool: return LanguageMgr.Instance.GetText("ITEMINFO_73", "未知道具");
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// 装备道具子类型
    /// </summary>
    public static class EquipSubtypeDefine
    {
        /// <summary> 武器 </summary>
        public const int Weapon = 1;
        /// <summary> 防具 </summary>
        public const int Armor = 2;
        /// <summary> 护腕 </summary>
        public const int Treasure = 3;
        /// <summary> 鞋子 </summary>
        public const int Decoration = 4;
        /// <summary> 首饰 </summary>
        public const int Jewelry = 5;

        /// <summary> 裤子 </summary>
        public const int Trousers = 6;
        /// <summary> 手套 </summary>
        public const int Glove = 7;
        /// <summary> 腰带 </summary>
        public const int Belt = 8;


        /// <summary>
        /// 获取所有类型
        /// </summary>
        /// <returns>所有类型</returns>
        public static System.Collections.Generic.List<int> GetAllTypes()
        {
            System.Collections.Generic.List<int> lst = new System.Collections.Generic.List<int>();
            for (int i = 1; i <= 8; i++)
            {
                lst.Add(i);
            }
            return lst;
        }

        /// <summary>
        /// 显示名字
        /// </summary>
        /// <param name="val">值</param>
        /// <returns>名字</returns>
        public static string GetName(int val)
        {
            switch (val)
            {
                case 1: return LanguageMgr.Instance.GetText("ITEMINFO_108", "武器");
                case 2: return LanguageMgr.Instance.GetText("ITEMINFO_109", "防具");
                case 3: return LanguageMgr.Instance.GetText("ITEMINFO_110", "护腕");
                case 4: return LanguageMgr.Instance.GetText("ITEMINFO_111", "鞋子");
                case 5: return LanguageMgr.Instance.GetText("ITEMINFO_114", "首饰");
                case 6: return LanguageMgr.Instance.GetText("ITEMINFO_115", "裤子");
                case 7: return LanguageMgr.Instance.GetText("ITEMINFO_116", "手套");
                case 8: return LanguageMgr.Instance.GetText("ITEMINFO_117", "腰带");
            }
            return string.Empty;
        }
    }

}
