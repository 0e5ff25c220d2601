/*
 * Serializable per-level bonus record that a character holds in its CharInfo.LevelInfo array.
 */
using System;

[Serializable()]
public class CharLevelInfo
{
		public byte Level;
		public int IncMaxHP;
		public float IncHPByPotion;
		public float IncVelMove;
		public float IncVelDash;
		public float IncVelFall;
		public int IncPower;
		public float IncBuffTime;
		public int IncSuperDiveDistance;
}
