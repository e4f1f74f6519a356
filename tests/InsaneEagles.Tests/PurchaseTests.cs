// Coin packs and the coin multiplier bought with real money through InAppPurchaseHelper and the billing
// service (which answers unpaid unless the test approves), restoring purchases, and coins earned by watching an ad.
using System;
using System.Linq;
using com.zalvavo.insaneeagles;
using UnityEngine;
using Xunit;

namespace InsaneEagles.Tests
{
    /// <summary>
    /// Each test opens its own GameSession, so one test's purchases, transactions and coins never
    /// carry into the next.
    /// </summary>
    public class PurchaseTests
    {
        /// <summary>
        /// These identifiers must be the ones the shop items send to the billing service, or
        /// ApproveNextPurchase approves a product nobody buys.
        /// </summary>
        private const string kCoinPack1 = "com.zalvavo.insaneeagles.coinpacks.coinpack1";
        private const string kCoinMultiplier = "com.zalvavo.insaneeagles.coinmultiplier.coinmultiplier1";

        // Shop -> Coin Packs -> the item -> its buy button; the store's answer comes a frame later.
        private static void Buy(GameSession game, string item)
        {
            // The Coin Packs category also holds the coin multiplier, so both products are reached
            // by the same path.
            ShopTests.OpenItem(game, "CoinPacks", item);
            game.Tap("EagleShopItemDetailsController.BuyButtonClicked");
        }

        // Paid (the test approves): a coin pack adds its coins, the coin multiplier is owned; credited once and saved.
        [Theory]
        [InlineData("10000 Coins", kCoinPack1, 20000, false, "PURCHASED COINS SUCCESSFULLY.")]
        [InlineData("Coin Multiplier", kCoinMultiplier, 10000, true, "PURCHASED COIN MULTIPLIER SUCCESSFULLY.")]
        public void ApprovedPurchaseIsCreditedAndSaved(string item, string product, long coins, bool multiplier, string message)
        {
            using (GameSession game = new GameSession())
            {
                // Approval has to come before the tap. The billing service answers unpaid unless
                // this product was approved first.
                InAppBillingHelper.ApproveNextPurchase(product);
                Buy(game, item);

                Assert.Equal(message, game.Shown("MessageDialogController", "Message"));
                // The eagle starts with 10000 coins. The pack adds 10000, giving 20000; the
                // multiplier adds no coins and leaves 10000.
                Assert.Equal(coins.ToString(), game.Shown("EagleShopItemDetailsController", "EagleCoinCount"));
                InAppTransactionData[] transactions = PersistenceManager.GetAllInAppTransactions();
                // Assert.Single also fails on a second record, so a purchase credited twice shows
                // up here.
                Assert.Equal(product, Assert.Single(transactions).ProductIdentifier);

                // A fresh start reads the profile back from persistence, so this checks what was
                // saved, not what is held in memory.
                game.Start();
                EagleProfile saved = SinglePlayer.Profile;
                Assert.Equal(coins, saved.Coins);
                Assert.Equal(multiplier, saved.Inventory.CoinMultiplier);
            }
        }

        // Unpaid (no approval): the store refuses, nothing is credited or recorded, the buy button is on again.
        [Fact]
        public void RefusedPurchaseCreditsNothing()
        {
            using (GameSession game = new GameSession())
            {
                Buy(game, "10000 Coins");

                // No dialog is up, so neither the success message nor any other message was shown.
                Assert.Null(game.Shown("MessageDialogController", "Message"));
                Assert.True(game.Find<EagleShopItemDetailsController>().CoinBuyBtn.GetComponent<UIButton>().isEnabled);
                // With nothing recorded, the transaction list is null rather than empty, and the
                // test holds it to that.
                Assert.Null(PersistenceManager.GetAllInAppTransactions());
                Assert.Equal(10000, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).Coins);
            }
        }

        // The store delivers a transaction again (as Google Play does after a restart): it is in the database, not credited again.
        [Fact]
        public void AnAlreadyCreditedTransactionIsNotCreditedAgain()
        {
            using (GameSession game = new GameSession())
            {
                InAppBillingHelper.ApproveNextPurchase(kCoinPack1);
                Buy(game, "10000 Coins");
                InAppTransactionData paid = PersistenceManager.GetAllInAppTransactions().Single();
                Assert.Equal(20000, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).Coins);

                // The order identifier and purchase time are copied from the recorded transaction
                // so the repeat matches the one already stored.
                string again = "{\"OrderIdentifier\":\"" + paid.OrderIdentifier + "\",\"ProductIdentifier\":\"" + kCoinPack1 +
                    "\",\"PurchaseTime\":\"" + paid.PurchaseTime + "\",\"PurchaseState\":0,\"StartId\":1,\"IsSuccess\":true}";
                // The message goes to the helper object by name, the same way the store's answer
                // arrives.
                EngineHost.UnitySendMessage("InAppPurchaseHelper", "OnInAppTransactionComplete", again);
                // The message is handled during a frame, so a second of play must pass before the
                // coins are checked.
                game.Run(1f);

                // It is still 20000, not 30000: the known transaction is recognised and the pack
                // is not added again.
                Assert.Equal(20000, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).Coins);
                Assert.Single(PersistenceManager.GetAllInAppTransactions());
            }
        }

        // The coin multiplier bought for the Bald Eagle is restored on the Harpy Eagle (kept per eagle), saved;
        // with nothing bought the restore gives nothing. Both end in the "completed" alert.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void RestorePurchasesGivesBackTheCoinMultiplier(bool bought)
        {
            using (GameSession game = new GameSession())
            {
                if (bought)
                {
                    InAppBillingHelper.ApproveNextPurchase(kCoinMultiplier);
                    Buy(game, "Coin Multiplier");
                }
                // The current eagle is switched to the Harpy Eagle after the purchase, so the
                // restore runs on an eagle that never bought anything.
                GameState state = PersistenceManager.GetGameState();
                state.CurrentEagleProfile = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle);
                PersistenceManager.SaveGameState(state);
                // Start reads the saved game state, which makes the Harpy Eagle the eagle in play.
                game.Start();

                game.Tap("MainMenuController.EagleShopButtonSelected");
                game.Tap("EagleShopCategoryListController.RestorePurchasesButtonSelected");

                Assert.Equal("RESTORE PURCHASES COMPLETED.", game.Shown("MessageDialogController", "Message"));
                // When nothing was bought, the restore must leave the multiplier off rather than
                // grant it.
                Assert.Equal(bought, PersistenceManager.GetEagleProfile(EagleType.HarpyEagle).Inventory.CoinMultiplier);
            }
        }

        // Coin Packs -> Earn Coins -> the ad plays to its end: +200 coins, saved; closing goes back to the coin packs.
        [Fact]
        public void WatchingAnAdEarns200Coins()
        {
            using (GameSession game = new GameSession())
            {
                game.Tap("MainMenuController.EagleShopButtonSelected");
                game.Tap("EagleShopCategoryListController.EagleShopCategorySelected", "CoinPacks");
                game.Tap("EagleShopItemListController.EarnCoinsButtonSelected");
                Assert.True(game.IsShowing("EarnCoinsController"));
                game.Tap("EarnCoinsController.EarnCoinsButtonSelected");

                Assert.True(game.Find<EarnCoinsController>().RewardsScreen.activeSelf);
                // 10000 starting coins plus 200 for the ad gives 10200. It is saved before the
                // rewards screen is closed.
                Assert.Equal(10200, PersistenceManager.GetEagleProfile(EagleType.BaldEagle).Coins);
                game.Tap("EarnCoinsController.RewardCloseButtonSelected");
                Assert.Equal("10200", game.Shown("EagleShopItemListController", "EagleCoinCount"));

                // After a restart the 10200 comes from the saved profile.
                game.Start();
                Assert.Equal(10200, SinglePlayer.Profile.Coins);
            }
        }
    }
}
