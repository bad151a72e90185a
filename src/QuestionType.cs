public enum QuestionType
{
	UpgradeSpeed,
	UpgradeBraking,
	UpgradeHandling,
	BuyVehicle
}
