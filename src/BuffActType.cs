/*
 * Constant integer codes selecting which buff action a step plays.
 */
using UnityEngine.UI;
using UnityEngine;

public class BuffActType
{
    public const int AddBuff = 1;
    public const int RemoveBuff = 2;
    public const int ClearBuff = 3;
}
