using System;

[Serializable()]
public class BuffBoxInfo : ObjectInfo {

	public BuffTableInfo[] BuffTable;	// buffs that the box can give, picked by Prop weight
}

[Serializable()]
public class BuffTableInfo
{
	public byte BuffCode;
	public int Prop;
}
