/*
 * Describes one shop item: each Is flag marks a kind of item, the paired type field picks its
 * variant, and the category says where it belongs. [Serializable] lets Unity store it as a field,
 * as in EagleShopItem.ItemData.
 */
using System;

[Serializable]
public class EagleShopItemData
{
	public bool IsEagleAttachment;
	public EagleAttachmentType EagleAttachmentType;

	public bool IsCoinPack;
	public CoinPackType CoinPackType;

	public bool IsCoinMultiplier;

	public bool IsMissilePack;
	public MissilePackType MissilePackType;

	public bool IsJetFuelPack;
	public JetFuelPackType JetFuelPackType;

	public bool IsCoinMagnetBooster;
	public CoinMagnetBoosterType CoinMagnetBoosterType;

	public bool IsEnergyJuice;

	public bool IsFitnessBooster;

	public EagleShopCategory EagleShopCategory;

}
