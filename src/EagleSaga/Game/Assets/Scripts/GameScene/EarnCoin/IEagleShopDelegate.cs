/// <summary>
/// Receives the choices made on the eagle shop's screens (implemented by EagleShopController).
/// </summary>
public interface IEagleShopDelegate
{
	void EagleShopCategorySelected(EagleShopCategory eagleShopCategory);

	void EagleShopItemSelected(EagleShopItemData eagleShopItemData);

	void EarnCoinsOptionSelected();

	void ProfileEagleUpdated();
}
