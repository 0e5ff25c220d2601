/*
 * Serializable record of one booster: its code, texts, gold price and the bonuses it grants, which
 * Data.Booster.InitBoosterData copies when the matching purchase flag is set.
 */
using UnityEngine;
using System;

[Serializable()]
public class BoosterInfo
{
	public byte BoosterCode;
	public string BoosterName;
	public string BoosterDesc;
	public int ReqBoosterGold;
	public int StartDiveDistance;
	public int IncMaxHP;
	public int IncAttackPower;
	public int ShieldCount;
}
