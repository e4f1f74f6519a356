using UnityEngine;

public class FitnessBoosterDataHelper
{
		public const float kDefaultEnergyRefillDuration = 30f;

		FitnessBoosterData Item = new FitnessBoosterData {
					Name = "Fitness Booster",
					Description = "The Insane Eagles game belongs to the infinte runner genre of games. In the game, there are 5 types of eagles, each represented by different profiles that are mutually independent of each other. There are 20 difficulty levels spanning through 4 environments, with 5 difficulty levels in each environment. The game ends after the  20th level. The player takes on the role of an eagle and is given missions to achieve in the game.",
					Price = 10000,
					EnergyRefillDuration = 10f,
					UnlockLevel = 1
				};

		public FitnessBoosterDataHelper ()
		{
		}

		static FitnessBoosterDataHelper _sharedInstance = null;

		public static FitnessBoosterData GetItemData ()
		{
				if (_sharedInstance == null) {
						_sharedInstance = new FitnessBoosterDataHelper ();
				}
				return _sharedInstance.Item;
		}
}
