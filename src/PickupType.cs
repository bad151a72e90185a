public enum PickupType
{
	Coin,
	Landmine
}
