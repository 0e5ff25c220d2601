/*
 * Serializable character definition with base stats, movement speeds and gravity values, a
 * purchase price, and arrays of costume records and per-level bonus records.
 */
using UnityEngine;
using System;

[Serializable()]
public class CharInfo
{
	public byte CharCode;
	public string CharName;
	public int MaxHP;
	public int ReduceHPPerSec;
	public float VelMove;
	public float VelFall;
	public float VelDash;
	public int BaseAttackPower;
	public float AccFall;
	public float VelFallTerminal;
	public int ReqGold;		//the gold that required to purchase a character
	public CostumeInfo[] CosInfo;
	public CharLevelInfo[] LevelInfo;
}
