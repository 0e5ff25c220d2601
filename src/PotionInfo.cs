/*
 * Serializable potion record that adds HP gained and a poisoned time to the object fields.
 */
using System;

[Serializable()]
public class PotionInfo : ObjectInfo {

	public int IncHP;
	public float PoisonedTime;
}
