/*
 * Serializable block record that adds a maximum hit-point value to the shared object fields.
 */
using UnityEngine;
using System;

[Serializable()]
public class BlockInfo : ObjectInfo {

	public int MaxHP;
}
