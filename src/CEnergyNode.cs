/*
 * Draws one camp's energy as a row of cells worth 100 points each. Init receives, per lineup
 * position, the amount that sets the cell count. SetData rebuilds the cells for one hero and fills
 * them, and ChangeEnergy refills them from a new total.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class CEnergyNode : CNode
{

    private GameObject energyItemOb;
    private Transform energyContent;

    private List<EnergyCtrl> energyCtrls = new List<EnergyCtrl>();
    private Dictionary<int, int> energyDic = new Dictionary<int, int>();

    private void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        energyItemOb = ctrlPair.GetCtrl("EnergyItem");
        energyContent = ctrlPair.GetCtrlComponent<Transform>("EnergyLst");
    }

    protected override void Start()
    {
        CAct a = new CAct(0);
        actDic.Add(1, a);
    }

    public override void Init(params object[] args)
    {
        // The dictionary is kept by reference and Clear empties it, so Init must run again after
        // Clear before SetData.
        energyDic = (Dictionary<int, int>)args[0];
    }

    public override void SetData(params object[] args)
    {
        int index = (int)args[0];
        int rage = (int)args[1];

        energyCtrls.Clear();
        GameObjectUtil.ClearChildren(energyContent);
        // Integer division drops any remainder, so 250 gives 2 cells.
        int total = energyDic[index] / 100;
        for(int i = 0; i < total; i++)
        {
            GameObject ob = GameObjectUtil.CreateItem(energyItemOb, energyContent);
            ob.name = i.ToString();
            EnergyCtrl c = ob.GetComponent<EnergyCtrl>();
            c.SetData(0);
            energyCtrls.Add(c);
        }

        ChangeEnergy(rage);
    }

    public override void Clear()
    {
        base.Clear();
        energyDic.Clear();
        energyCtrls.Clear();
        GameObjectUtil.ClearChildren(energyContent);
    }

    public void ChangeEnergy(System.Action onComplete,params object[] args)
    {
        DoAct(1, onComplete);

        int val = (int)args[0];
        ChangeEnergy(val);
    }

    /// <summary>
    /// Cells below energy / 100 are full, the cell at that index is partial and the ones above are
    /// empty. With 3 cells and energy 250, cells 0 and 1 are full and cell 2 is at 0.5; energy
    /// beyond the last cell fills them all.
    /// </summary>
    void ChangeEnergy(int energy)
    {
        int col = energy / 100;
        float mod = (energy % 100 * 1.0f) / 100;
        for (int c = 0; c < energyCtrls.Count; c++)
        {
            if(c<col)
            {
                energyCtrls[c].SetData(1);
            }
            else if(c==col)
            {
                energyCtrls[c].SetData(mod);
            }
            else
            {
                energyCtrls[c].SetData(0);
            }
        }
    }
}
