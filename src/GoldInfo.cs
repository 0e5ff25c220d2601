/*
 * Table row for a gold object: ObjectInfo's fields plus the gold it adds.
 */
using System;

[Serializable()]
public class GoldInfo : ObjectInfo {

	public int IncGoldCount;
}
