/*
 * Serializable icicle setup holding a Y range and an array of pattern records.
 */
using System;

[Serializable()]
public class IcicleInfo
{
	public int MinY;
	public int MaxY;
	public IciclePatternInfoClass[] PatternInfo;

}
