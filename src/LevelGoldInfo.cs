/*
 * Serializable table row giving the gold needed to move on from a level.
 */
using System;

[Serializable()]
public class LevelGoldInfo
{
	public byte Level;
	public int NextLevelNeedGold;
}
