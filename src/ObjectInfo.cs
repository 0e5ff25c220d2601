/*
 * Serializable base record with an object code and name, extended by the block and potion records.
 */
using System;

[Serializable()]
public class ObjectInfo{

	public byte ObjectCode;
	public string ObjectName;

}
