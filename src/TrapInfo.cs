/*
 * Serializable record that adds an integer Damage value to ObjectInfo.
 */
using System;

[Serializable()]
public class TrapInfo : ObjectInfo {

	public int Damage;
}
