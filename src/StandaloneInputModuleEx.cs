/*
 * The scene's input module, extended with the input switches that StandaloneInputManager sets:
 * CommonSwitch for every object, SpecialSwitchDic for each object registered in SpecialSwitchLst.
 */
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class StandaloneInputModuleEx : StandaloneInputModule
    {
        public bool CommonSwitch = true;

        public List<GameObject> SpecialSwitchLst = new List<GameObject>();

        public Dictionary<GameObject, bool> SpecialSwitchDic = new Dictionary<GameObject, bool>();
    }
}
