/*
 * Serializable shop entry with gold and cash prices, the gold and cash amounts bought, a bonus,
 * and an in-app product id.
 */
using System;

[Serializable()]
public class ShopInfo
{
	public byte ShopSlot;
	public float Bonus;
	public int GoldPrice;
	public float CashPrice;
	public int GoldCount;
	public int CashCount;
	public string IAB_ID;
}
