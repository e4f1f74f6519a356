// The eagle shop with coins (categories, items, details, buy), using an attachment or an energy juice,
// and the rules they rest on: too few coins, an item locked by level.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    public class ShopTests
    {
        // Main menu -> shop -> a category -> an item (the buttons are named after them, as the player's `tap ... on`).
        internal static void OpenItem(GameSession game, string category, string item)
        {
            // The tap names are the handler methods, and the second argument is the label of the
            // button tapped.
            game.Tap("MainMenuController.EagleShopButtonSelected");
            game.Tap("EagleShopCategoryListController.EagleShopCategorySelected", category);
            game.Tap("EagleShopItem.EagleShopItemSelected", item);
            // Every caller expects the details screen, so a wrong category or item name fails here
            // instead of later.
            Assert.True(game.IsShowing("EagleShopItemDetailsController"));
        }

        [Fact]
        public void BuyingAnItemWithCoinsTakesTheCoinsAndKeepsTheItem()
        {
            using (GameSession game = new GameSession())
            {
                OpenItem(game, "Helmets", "Leather Helmet 2");
                // With 10000 starting coins, a price of 5000 leaves 5000 after buying.
                Assert.Equal("5000", game.Shown("EagleShopItemDetailsController", "ItemPrice"));
                game.Tap("EagleShopItemDetailsController.BuyButtonClicked");

                Assert.Equal("5000", game.Shown("EagleShopItemDetailsController", "EagleCoinCount"));
                // Once the item is owned its price label is no longer shown.
                Assert.Null(game.Shown("EagleShopItemDetailsController", "ItemPrice"));
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(5000, saved.Coins);
                Assert.Contains(EagleAttachmentType.HelmetLeather2, saved.Inventory.Attachments);

                game.Start();
                OpenItem(game, "Helmets", "Leather Helmet 2");
                Assert.Equal("5000", game.Shown("EagleShopItemDetailsController", "EagleCoinCount"));
                // After a restart the saved inventory still holds the helmet, so Use is offered
                // instead of Buy.
                Assert.True(game.Find<EagleShopItemDetailsController>().UseBtn.activeSelf);
            }
        }

        // My Eagles' "purchase coins" opens the shop at the coin packs.
        [Fact]
        public void MyEaglesLeadsToTheCoinPacks()
        {
            using (GameSession game = new GameSession())
            {
                game.Tap("MainMenuController.MyEaglesButtonSelected");
                game.Tap("MyEaglesController.PurchaseCoinsButtonSelected");

                Assert.False(game.IsShowing("MyEaglesController"));
                Assert.Equal("COIN PACKS", game.Shown("EagleShopItemListController", "CategorySelected"));
            }
        }

        // Too few coins: the "buy coins?" alert, nothing bought; its Yes leads to the coin packs.
        [Fact]
        public void TooFewCoinsAsksToBuyCoinsAndYesShowsTheCoinPacks()
        {
            // The session is created without starting, so the seeded profile is what the first
            // start reads.
            using (GameSession game = new GameSession(start: false))
            {
                // 4999 coins is below the armor's price, so the buy must be refused.
                GameSession.SeedBaldEagle(e => e.Coins = 4999);
                game.Start();
                OpenItem(game, "Armors", "Leather Armor 1");
                game.Tap("EagleShopItemDetailsController.BuyButtonClicked");

                Assert.Equal("YOU DON'T HAVE ENOUGH COINS. DO YOU WANT TO PURCHASE COINS ?", game.Shown("MessageDialogController", "Message"));
                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(4999, saved.Coins);
                // A refused buy adds no attachment and takes no coins.
                Assert.Empty(saved.Inventory.Attachments);

                game.Tap("MessageDialogController.YesButtonSelected");
                Assert.False(game.IsShowing("EagleShopItemDetailsController"));
                Assert.Equal("COIN PACKS", game.Shown("EagleShopItemListController", "CategorySelected"));
            }
        }

        // An item unlocks at its level: above the eagle's difficulty level it is shown locked and its Buy button is off.
        [Theory]
        [InlineData(DifficultyLevel.Level05, true)]
        [InlineData(DifficultyLevel.Level06, false)]
        public void AnItemAboveTheEaglesLevelIsLocked(DifficultyLevel level, bool locked)
        {
            using (GameSession game = new GameSession(start: false))
            {
                // The level is seeded before Start, because the shop reads it from the profile
                // loaded at start.
                GameSession.SeedBaldEagle(e => e.DifficultyLevel = level);
                game.Start();
                game.Tap("MainMenuController.EagleShopButtonSelected");
                game.Tap("EagleShopCategoryListController.EagleShopCategorySelected", "Helmets");
                // Metal Helmet 1 carries the "Lev 6" label at Level05 and not at Level06.
                Assert.Equal(locked, game.Labels().Contains("UnLocked At Lev 6"));

                game.Tap("EagleShopItem.EagleShopItemSelected", "Metal Helmet 1");
                EagleShopItemDetailsController details = game.Find<EagleShopItemDetailsController>();
                Assert.Equal(locked, details.Locked.activeSelf);
                // Buy is enabled exactly when the item is not locked.
                Assert.Equal(!locked, details.BuyBtn.GetComponent<UIButton>().isEnabled);
            }
        }

        // Use puts the attachment on (the menu eagle wears it), Shelve takes it off; both saved.
        [Fact]
        public void UseAndShelveAnAttachment()
        {
            using (GameSession game = new GameSession(start: false))
            {
                // The helmet is seeded as owned, so Use is offered without buying it first.
                GameSession.SeedBaldEagle(e => e.Inventory.Attachments.Add(EagleAttachmentType.HelmetLeather2));
                game.Start();
                OpenItem(game, "Helmets", "Leather Helmet 2");
                game.Tap("EagleShopItemDetailsController.UseButtonClicked");

                Assert.Contains(EagleAttachmentType.HelmetLeather2, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).ActiveAttachments);
                Assert.True(MenuEagleWears(game, EagleCustomizationController.CustomizableComponentType.Helmet));
                Assert.True(game.Find<EagleShopItemDetailsController>().ShelveBtn.activeSelf);

                game.Tap("EagleShopItemDetailsController.ShelveButtonClicked");
                Assert.DoesNotContain(EagleAttachmentType.HelmetLeather2, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).ActiveAttachments);
                Assert.False(MenuEagleWears(game, EagleCustomizationController.CustomizableComponentType.Helmet));

                // The helmet is put on again before the restart, so the restart shows it worn from
                // the saved profile.
                game.Tap("EagleShopItemDetailsController.UseButtonClicked");
                game.Start();
                Assert.True(MenuEagleWears(game, EagleCustomizationController.CustomizableComponentType.Helmet));
            }
        }

        // An energy juice fills the energy to the maximum and is used up; at the maximum it is kept.
        [Theory]
        [InlineData(2, 7, 0)]
        [InlineData(7, 7, 1)]
        public void EnergyJuiceFillsTheEnergyBelowTheMaximum(int energy, int energyAfter, int juiceAfter)
        {
            using (GameSession game = new GameSession(start: false))
            {
                GameSession.SeedBaldEagle(e =>
                {
                    e.EnergyLevel = energy;
                    // Setting the timestamp to now keeps a time-based refill from changing the
                    // energy before the juice is used.
                    e.EnergyLevelLastUpdateTimestamp = DateTime.Now;
                    e.Inventory.EnergyJuice = 1;
                });
                game.Start();
                OpenItem(game, "Items", "Energy Juice");
                game.Tap("EagleShopItemDetailsController.UseButtonClicked");

                EagleProfile saved = PersistenceManager.GetEagleProfile(EagleType.BaldEagle);
                Assert.Equal(energyAfter, saved.EnergyLevel);
                Assert.Equal(juiceAfter, saved.Inventory.EnergyJuice);
            }
        }

        // The menu eagle shows a component of that kind (its model's part is switched on).
        private static bool MenuEagleWears(GameSession game, EagleCustomizationController.CustomizableComponentType type)
        {
            EagleCustomizationController eagle = game.Find<EagleCustomizationController>();
            // It counts as worn if any object of any component of that type is active.
            return eagle.CustomizableComponentList.Where(c => c.ComponentType == type)
                .SelectMany(c => c.ComponentObjects).SelectMany(o => o.ComponentGameObjects).Any(g => g.activeSelf);
        }
    }
}
