/*
 * Sets per-object input switches on a StandaloneInputModuleEx that is supplied once through Init.
 * AddListener and RemoveListener keep the module's SpecialSwitchLst and SpecialSwitchDic in step,
 * with one entry per registered object. The Enable and Disable methods set CommonSwitch and then
 * rewrite the dictionary flag of every registered object. Init must run before any other call that
 * reaches the module, because each of those calls reads the stored module.
 */
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine;




    public class StandaloneInputManager
    {

        public static StandaloneInputManager Instance = new StandaloneInputManager();
        public StandaloneInputManager()
        {

        }

        /// <summary>
        /// Stays null until Init is called, and every method that reaches the module dereferences
        /// it.
        /// </summary>
        private StandaloneInputModuleEx inputModule;

        public void Init(StandaloneInputModuleEx inputModule)
        {
            this.inputModule = inputModule;
        }
        
        public void AddListener(GameObject go)
        {
            if (null == go)
            {
                return;
            }
            // The list check stops an object being registered twice. A new entry always starts
            // enabled, whatever mode was last applied.
            if (!inputModule.SpecialSwitchLst.Contains(go))
            {
                inputModule.SpecialSwitchLst.Add(go);
                inputModule.SpecialSwitchDic[go] = true;
            }
        }

        public void RemoveListener(GameObject go)
        {
            if (null == go)
            {
                return;
            }
            if(inputModule.SpecialSwitchLst.Contains(go))
            {
                inputModule.SpecialSwitchLst.Remove(go);
                inputModule.SpecialSwitchDic.Remove(go);
            }
        }

       

        public void Enable_All()
        {
            // Only registered objects are touched, and all of them become true.
            UnityEngine.EventSystems.StandaloneInputModuleEx inputModule = this.inputModule;
            GameObject go;

            inputModule.CommonSwitch = true;
            for (int i = 0; i < inputModule.SpecialSwitchLst.Count; i ++)
            {
                go = inputModule.SpecialSwitchLst[i];
                inputModule.SpecialSwitchDic[go] = true;
            }
        }

        public void Disable_All()
        {
            UnityEngine.EventSystems.StandaloneInputModuleEx inputModule = this.inputModule;
            GameObject go;

            inputModule.CommonSwitch = false;
            for (int i = 0; i < inputModule.SpecialSwitchLst.Count; i++)
            {
                go = inputModule.SpecialSwitchLst[i];
                inputModule.SpecialSwitchDic[go] = false;
            }
        }

        /// <summary>
        /// A registered object ends up true exactly when it is in lst. For example, registered A,
        /// B, C with lst [B] gives A false, B true, C false. Objects in lst that were never
        /// registered are ignored.
        /// </summary>
        public void Enable_Group(List<GameObject> lst)
        {
            // A null or empty group returns early and leaves every switch as it was, so it does
            // not disable everything.
            if (null == lst || 0 == lst.Count)
            {
                return;
            }

            UnityEngine.EventSystems.StandaloneInputModuleEx inputModule = this.inputModule;
            GameObject go;
            bool find;

            inputModule.CommonSwitch = false;
            for (int i = 0; i < inputModule.SpecialSwitchLst.Count; i++)
            {
                go = inputModule.SpecialSwitchLst[i];
                find = lst.Contains(go);
                inputModule.SpecialSwitchDic[go] = find;
            }
        }

        /// <summary>
        /// Objects in lst become false and every other registered object becomes true. CommonSwitch
        /// is still cleared, as in Enable_Group.
        /// </summary>
        public void Disable_Group(List<GameObject> lst)
        {
            if (null == lst || 0 == lst.Count)
            {
                return;
            }

            UnityEngine.EventSystems.StandaloneInputModuleEx inputModule = this.inputModule;
            GameObject go;
            bool find;

            inputModule.CommonSwitch = false;
            for (int i = 0; i < inputModule.SpecialSwitchLst.Count; i++)
            {
                go = inputModule.SpecialSwitchLst[i];
                find = !lst.Contains(go);
                inputModule.SpecialSwitchDic[go] = find;
            }
        }

        public void Enable_OnlyOne(GameObject go)
        {
            if (null == go)
            {
                return;
            }
            
            UnityEngine.EventSystems.StandaloneInputModuleEx inputModule = this.inputModule;
            bool find;

            inputModule.CommonSwitch = false;
            for (int i = 0; i < inputModule.SpecialSwitchLst.Count; i++)
            {
                // Compares by reference against the single object, so an unregistered go leaves
                // every entry false.
                find = go == inputModule.SpecialSwitchLst[i];
                inputModule.SpecialSwitchDic[inputModule.SpecialSwitchLst[i]] = find;
            }
        }

        public void Disable_OnlyOne(GameObject go)
        {
            if (null == go)
            {
                return;
            }

            UnityEngine.EventSystems.StandaloneInputModuleEx inputModule = this.inputModule;
            bool find;

            // Unlike Enable_OnlyOne, this sets CommonSwitch to true. Only the registered entry
            // equal to go is switched off, and if go is not registered, every entry becomes true.
            inputModule.CommonSwitch = true;
            for (int i = 0; i < inputModule.SpecialSwitchLst.Count; i++)
            {
                find = go != inputModule.SpecialSwitchLst[i];
                inputModule.SpecialSwitchDic[inputModule.SpecialSwitchLst[i]] = find;
            }
        }
    }
