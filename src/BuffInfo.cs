/*
 * Serializable table row for one buff: its code, duration, block-break count, super-dive settings
 * and a four-sided range.
 */
using System;

[Serializable()]
public class BuffInfo
{
	public byte BuffCode;				// ResManager.BuffType of the buff
	public float DurationTime;
	public int BlockBreakCount;
	public int SuperDiveDistance;
	public float VelSuperDive;
	public short RangeL;
	public short RangeR;
	public short RangeT;
	public short RangeB;
}
