/*
 * Defines compose slot states, numbered 0 to 5, and an entity-factory delegate.
 */
using Swift.Lib;
using UnityEngine;


public enum ComposeState
{
    noSelect = 0,
    mainSelect,
    matSelect,
    matNoSelect,
    locked,
    plus
}

public delegate Entity CreatEntityCallback(Container container, string index, Dbase entityDB, bool isDirty);
