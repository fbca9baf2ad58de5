/*
 * Abstract contract that subclasses implement to validate and deduct a player's numeric cost.
 */
using DraroTia;
using UnityEngine;

public abstract class CostFunc
{
	public abstract int FuncType { get; }

	public abstract string Check(PlayerData player, int num);

	public abstract void Cost(PlayerData player, int num);
}
