/*
 * Serializable costume record held in CharInfo.CosInfo, giving its cash price, stat bonuses, and
 * the description and sound strings for the character wearing it.
 */
using System;

[Serializable()]
public class CostumeInfo
{
	public byte CostumeCode;
	public int ReqCash;
	public int IncMaxHP;
	public float IncHPByPotion;
	public float IncVelMove;
	public float IncVelDash;
	public float IncVelFall;
	public int IncPower;
	public float IncBuffTime;
	public int IncSuperDiveDistance;
	public string CharDesc;
	public string CharAttackSound;
	public string CharSoundType;

}
