using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class ItemComposeInfo
{
    public ItemComposeInfo() {}

    /// <summary>
    /// ID
    /// </summary>
    public int id { get; set; }

    /// <summary>
    /// 组ID
    /// </summary>
    public int group { get; set; }

    /// <summary>
    /// 药材数量
    /// </summary>
    public int cost_num { get; set; }

    /// <summary>
    /// 装备ID
    /// </summary>
    public int reward_item { get; set; }
}
