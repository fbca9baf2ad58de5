/*
 * Dialog groups carry explicit integers, rising from Bottom (0) to Top (4).
 */
using UnityEngine;
using UnityEngine.UI;

public enum DlgGroup
{
    Bottom = 0,
    CurBottom = 1,
    Normal = 2,
    Middle = 3,
    Top = 4,
}
