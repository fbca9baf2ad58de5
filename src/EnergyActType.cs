/*
 * Only one energy action code exists, valued 1, for energy changes.
 */
using UnityEngine;

public class EnergyActType
{
    public const int ChangeEnergy = 1;
}
