using System;

[Serializable()]
public class IciclePatternInfoClass
{
	public float Interval;		// seconds after the last icicle
	public int PosType;			// 0, 1: relative to the character, 2: fixed column PosX-1 or random when 0
	public int PosX;
}
