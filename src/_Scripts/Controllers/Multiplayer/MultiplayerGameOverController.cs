/*
 * Runs the screen shown after a two-player online match. An optional waiting screen with a
 * draining bar runs while the opponent finishes. The result screen then decides the winner, adds
 * rewards, animates the totals, and saves stats and the leaderboard score. Start caches singletons
 * and tween components and hides the panel. ShowWaitingScreen and ShowResultScreen run _Show only
 * when _isAssetsLoaded is false, which loads assets and fonts and fades the panel in. Update
 * drives the waiting timeout and three count-up label animations that the result coroutine
 * switches on one after another. _isActive gates both buttons: only the end of the result
 * coroutine sets it true, and a button press or _hide clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MultiplayerGameOverController : MonoBehaviour
{
	#region Private Constant Variables

	/// <summary>
	/// Seconds each coin, XP and score label takes to count up in Update; halves of it also set the
	/// gap between their start times.
	/// </summary>
	private const float kAnimationDuration 								= 0.8f;
	/// <summary>
	/// Seconds the waiting screen runs before Update shows a result without the opponent's data:
	/// 240 s, four minutes.
	/// </summary>
	private const float kMaximumWaitingTimeForOpponentToFinishGame		= 240.0f;
	
	#endregion
	#region Private Variables
	
	private GameState 											_gameState;
	private ScreenAssetManager							_assetManager;
	private OnlineGameManager								_onlineGameManager;	
	private bool														_isActive;
	/// <summary>
	/// Set at the start of _Show, before any loading yields, so a second Show call during loading
	/// starts no second load. Cleared by _hide.
	/// </summary>
	private bool														_isAssetsLoaded;
	private bool														_isWaitingScreenOn;	
	private float 													_waitingScreenTimeElapsed;
	
	// Panel Animations
	private TweenAlpha 											_tweenAlpha;
	
	// Animation
	private	bool													_isCoinAnimationRunning;
	private float 												_coinAnimationTimeElapsed;
	private	bool													_isXpAnimationRunning;
	private float 												_xpAnimationTimeElapsed;
	private	bool													_isScoreAnimationRunning;
	private float 												_scoreAnimationTimeElapsed;
	
	// Scale Animations
	private TweenScale 										_playerOneTweenScale;
	private TweenScale 										_playerTwoTweenScale;
	private TweenScale 										_beatTweenScale;
	
	// Animator In-Game VFX	
	private Animator											_coinAnimator;	
	private Animator											_xpAnimator;
	private Animator											_scoreAnimator;
	
	#endregion
	
	#region Public Properties
	
	// Panels
	
	public UIPanel												MultiplayerGameOverPanel;
	
	// Screens
	
	public GameObject											ResultScreen;
	public GameObject											WaitingScreen;
	public UIProgressBar										WaitingScreenProgressBar;
	
	// Sprites
	
	public UISprite												TimeTrialTitle;
	public UISprite												HighScoreTitle;
	
	// Labels
	
	public UILabel												Player1NameLabel;
	public UILabel												Player1ScoreLabelTimeTrail;
	public UILabel												Player1ScoreLabelHighScore;
	public UILabel												Player1DifficultyLevelLabel;
	public UISprite												Player1EagleIcon;
	public UISprite												Player1ScoreIconForTimeTrial;
	public UISprite												Player1ScoreIconForHighScore;

	public UILabel												Player2NameLabel;
	public UILabel												Player2ScoreLabelTimeTrail;
	public UILabel												Player2ScoreLabelHighScore;
	public UILabel												Player2DifficultyLevelLabel;
	public UISprite												Player2EagleIcon;
	public UISprite												Player2ScoreIconForTimeTrial;
	public UISprite												Player2ScoreIconForHighScore;
	
	public UILabel												GameCoinLabel;
	public UILabel												GameXPLabel;
	public UILabel												GameScoreLabel;
	
	// Game Objects
	
	public GameObject											PlayerOneGroup;
	public GameObject											PlayerTwoGroup;
	public GameObject											BeatGameObject;
	
	public GameObject											TimeTrialElementsPlayerOne;
	public GameObject											TimeTrialElementsPlayerTwo;
	
	public GameObject											HighScoreElementsPlayerOne;
	public GameObject											HighScoreElementsPlayerTwo;
	
	public GameObject											TimeTrialDistanceIconPlayerOne;
	public GameObject											TimeTrialTimeIconPlayerOne;	
	public GameObject											TimeTrialDistanceIconPlayerTwo;
	public GameObject											TimeTrialTimeIconPlayerTwo;

	// Particle Effects
	
	public GameObject											CoinParticleAnimator;			
	public GameObject											XpParticleAnimator;
	public GameObject											ScoreParticleAnimator;		
		
	// Buttons
	
	public UIButton												MainMenuButton;
	public UIButton												NewGameButton;
	
	// SFX
	
	public AudioClip											SoundForRewards;
	
			
	#endregion
	
	#region Public Events
	
	public event EventHandler<EventArgs> MainMenuSelected;	
	public event EventHandler<EventArgs> PlayAgainSelected;	
			
	#endregion
		
	#region Unity Methods
	
	private void Start() 
	{			
		_gameState 			= AppController.GetSharedInstance().GameState;
		_assetManager		= ScreenAssetManager.GetSharedInstance();
		_onlineGameManager  = OnlineGameManager.GetSharedInstance();

		_tweenAlpha   				= MultiplayerGameOverPanel.gameObject.GetComponent<TweenAlpha>();
		
		_playerOneTweenScale 		= (TweenScale) PlayerOneGroup.gameObject.GetComponent("TweenScale");
		_playerTwoTweenScale 		= (TweenScale) PlayerTwoGroup.gameObject.GetComponent("TweenScale");
		_beatTweenScale 			= (TweenScale) BeatGameObject.gameObject.GetComponent("TweenScale");
				
		// Disable the panel before starting anything else
		MultiplayerGameOverPanel.alpha 				= 0;
		MultiplayerGameOverPanel.gameObject.SetActive(false);	
	}
	
	private void OnDestroy()
	{		
		_assetManager.UnLoadAssetsForScreen(UIScreen.MultiplayerGameOver, false);	
		
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);							
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow16);

		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);							
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);							
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);							
					
	}

	// Update is called once per frame
	void Update () 
	{			
		
		// WaitingScreen processing
		if (_isWaitingScreenOn == true)
		{			
			// Elapsed time only grows while the waiting screen is on, and ShowWaitingScreen resets
			// it to 0.
			_waitingScreenTimeElapsed += Time.deltaTime;
			
			// The bar drains from 1 to 0. For example, after 60 s the value is 1 - 60/240 = 0.75.
			WaitingScreenProgressBar.value = 1 - (_waitingScreenTimeElapsed / kMaximumWaitingTimeForOpponentToFinishGame);
			
			// ShowResultScreen clears _isWaitingScreenOn, so this timeout branch runs once.
			if (_waitingScreenTimeElapsed >= kMaximumWaitingTimeForOpponentToFinishGame)
			{					
				// Show the result even though the opponent hasn't finished the game - better to let the player finish
				// the game even though it was not it's fault that the opponent didn't finish the round
				
				var player2GameResult = new PlayerScoreMessage();

				// We don't set the playerid, that's how we know this is not a valid game
				player2GameResult.PlayerId 							= string.Empty;
				// In high-score mode this parses to a remote score of 0. In time trial it parses
				// to a time of 0 with a distance of 0, so the local player wins unless they also
				// covered no distance.
				player2GameResult.PlayerScore 						= "0";

				// No distance covered
				player2GameResult.DistanceCovered 					= "0";

				ShowResultScreen(player2GameResult);			
			}
		}
								
		// Animation processing
		
		if (_isCoinAnimationRunning == true)
		{						
			_coinAnimationTimeElapsed += Time.deltaTime;
			
			// The last frame writes the exact total, turns on the particles and plays the reward
			// sound once. It then clears the flag so this branch does not repeat.
			if (_coinAnimationTimeElapsed >= kAnimationDuration)
			{
				_isCoinAnimationRunning = false;
								
				GameCoinLabel.text = _gameState.CurrentGameData.Coins.ToString();
												
				// Turn on the particle animator for coin
				CoinParticleAnimator.SetActive(true);

				AudioController.GetSharedInstance().PlayEagleCollectSFX(SoundForRewards, false, true);
			}
			else
			{
				// The label shows a truncated share of the total. For example, 250 coins at 0.4 s
				// gives 0.4 / 0.8 = 0.5, shown as "125". The total already includes the rewards
				// added in the result coroutine.
				var percentage 	= _coinAnimationTimeElapsed / kAnimationDuration;

				GameCoinLabel.text 	= ((int)(_gameState.CurrentGameData.Coins * percentage)).ToString();			
			}			
		}
		
		if (_isXpAnimationRunning == true)
		{						
			_xpAnimationTimeElapsed += Time.deltaTime;
			
			if (_xpAnimationTimeElapsed >= kAnimationDuration)
			{
				_isXpAnimationRunning = false;
								
				GameXPLabel.text = _gameState.CurrentGameData.XP.ToString();
				
				
				// Turn on the particle animator for XP
				XpParticleAnimator.SetActive(true);

				AudioController.GetSharedInstance().PlayEagleCollectSFX(SoundForRewards, false, true);
			}
			else
			{
				var percentage 	= _xpAnimationTimeElapsed / kAnimationDuration;

				GameXPLabel.text 	= ((int)(_gameState.CurrentGameData.XP * percentage)).ToString();			
			}			
		}

		if (_isScoreAnimationRunning == true)
		{						
			_scoreAnimationTimeElapsed += Time.deltaTime;
			
			if (_scoreAnimationTimeElapsed >= kAnimationDuration)
			{
				_isScoreAnimationRunning = false;
								
				GameScoreLabel.text 	= _gameState.CurrentGameData.Score.ToString();
				
				// Turn on the particle animator for score
				ScoreParticleAnimator.SetActive(true);

				AudioController.GetSharedInstance().PlayEagleCollectSFX(SoundForRewards, false, true);
			}
			else
			{
				var percentage 	= _scoreAnimationTimeElapsed / kAnimationDuration;

				GameScoreLabel.text	 	= ((int)(_gameState.CurrentGameData.Score * percentage)).ToString() ;			
			}			
		}		
		
	}

	#endregion
	
	#region Public Methods

	/// <summary>
	/// Hides the result screen, loads assets only if no earlier show did, and restarts the timeout
	/// from 0.
	/// </summary>
	public void ShowWaitingScreen()
	{										
		// Setup the waiting screen
		WaitingScreen.SetActive(true);	
		ResultScreen.SetActive(false);	

		if (_isAssetsLoaded == false)
		{
			StartCoroutine(_Show());
		}

		_waitingScreenTimeElapsed = 0;
					
		// Show the waiting screen
		_isWaitingScreenOn = true;					
	}
	
	/// <summary>
	/// Callable from outside, or from Update on timeout. It stops the waiting countdown before the
	/// result coroutine runs.
	/// </summary>
	public void ShowResultScreen(PlayerScoreMessage player2GameResult)
	{			
		// Turn off the waiting screen
		_isWaitingScreenOn = false;
					
		// Hide both screens until the result is set up
		ResultScreen.SetActive(false);	
		WaitingScreen.SetActive(false);	
		
		// Setup the result screen		
		StartCoroutine(ShowGameResultScreenWithAnimation(player2GameResult));
	}	
	
	public void Hide()
	{	
		// Clearing the flag first stops Update from firing the timeout while the panel fades out.
		_isWaitingScreenOn = false;
		StartCoroutine(_hide());			
	}	
	
	public void MainMenuButtonSelected()
	{	
		// _isActive is cleared after raising the event, so each result screen raises
		// MainMenuSelected at most once.
		if (_isActive)
		{			
			OnMainMenuSelected();
			_isActive = false;			
		}
	}
	
	public void PlayButtonSelected()
	{	
		if (_isActive)
		{						
			// The entry fee comes from the current eagle level's data. It is only compared here;
			// nothing in this method deducts it.
			var entryFee = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel).MultiplayerEntryFee;
			
			// The energy check comes before the coin check. On either failure _isActive stays
			// true, so the player can press again.
			if (_gameState.CurrentEagleProfile.EnergyLevel <= 0)
			{				
				MessageDialogController.GetSharedInstance().ShowAlertMessage(
					"Do not have energy to play game, Please wait to refill Energy Bar.",
					MessageDialogType.Ok, 
					MessageDialogContext.Info);
							
			}
			else if (_gameState.CurrentEagleProfile.Coins < entryFee)
			{				
				MessageDialogController.GetSharedInstance().ShowAlertMessage(
					"YOU DON'T HAVE ENOUGH COINS TO PLAY MULTIPLAYER GAME.",
					MessageDialogType.Ok, 
					MessageDialogContext.Info);							
			}
			else
			{
				OnPlaySelected();
				_isActive = false;		
			}						
		}
	}
		
	#endregion
	
	#region Private Methods

	private IEnumerator _Show()
	{							
		// Set before the first yield so that ShowGameResultScreenWithAnimation, started during
		// loading, sees it and does not start a second _Show.
		_isAssetsLoaded = true;
	
		yield return StartCoroutine(_assetManager.LoadAssetsForScreen(UIScreen.MultiplayerGameOver, 1, false));

		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow20);							
		_assetManager.LoadFont(ScreenFont.HelveticaLightYellow16);

		_assetManager.LoadFont(ScreenFont.HelveticaRedFont24);							
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont20);							
		_assetManager.LoadFont(ScreenFont.HelveticaRedFont16);							


		// Switch the panels over
		MultiplayerGameOverPanel.gameObject.SetActive(true);

		// Play the animation forward
		_tweenAlpha.PlayForward();
		
		// Callers that yield on _Show start setting up the result only after the fade-in time has
		// passed.
		yield return new WaitForSeconds(_tweenAlpha.duration);
		
	}	

	private IEnumerator _hide()
	{
		// Resetting the flag makes the next show reload the assets and fonts that this coroutine
		// unloads below.
		_isAssetsLoaded = false;
		
		_isActive 				= false;
		
		_tweenAlpha.PlayReverse();		
										
		yield return new WaitForSeconds(_tweenAlpha.duration);
				
		MultiplayerGameOverPanel.gameObject.SetActive(false);	
		
		// Unloads the same screen and five fonts that _Show loaded. OnDestroy repeats this list.
		_assetManager.UnLoadAssetsForScreen(UIScreen.MultiplayerGameOver, false);

		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow20);							
		_assetManager.UnLoadFont(ScreenFont.HelveticaLightYellow16);

		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont24);							
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont20);							
		_assetManager.UnLoadFont(ScreenFont.HelveticaRedFont16);
	}		

	/// <summary>
	/// The order matters: assets load, the winner is decided, rewards are added to CurrentGameData,
	/// labels are filled, staggered animations run, then profile, score and leaderboard are saved
	/// and the buttons unlock.
	/// </summary>
	private IEnumerator ShowGameResultScreenWithAnimation(PlayerScoreMessage remotePlayerGameResult)
	{				
		if (_isAssetsLoaded == false)
		{
			yield return StartCoroutine(_Show());
		}
		
		// A negative score is clamped to 0 before the comparison and the score-based rewards use
		// it.
		if (_gameState.CurrentGameData.Score < 0)
		{
			_gameState.CurrentGameData.Score = 0;
		}

		bool localPlayerIsWinner 			= true;

		string winnerGameResult				= string.Empty;
		string loserGameResult				= string.Empty;

		// Winner loser processing		

		if (_gameState.MultiplayerMode == MultiplayerMode.HighScoreChallenge)
		{			
			long localPlayerScore = _gameState.CurrentGameData.Score;
			
			long remotePlayerScore = 0;
		
			// If the message string does not parse, TryParse sets the value to 0. The local player
			// loses only when the remote score is strictly higher, so a tie counts as a local win.
			long.TryParse(remotePlayerGameResult.PlayerScore, out remotePlayerScore);
		
			if (remotePlayerScore > localPlayerScore)
			{
				localPlayerIsWinner = false;			
				
				// The winner's text is the raw string from the message, not the parsed number.
				winnerGameResult 	= remotePlayerGameResult.PlayerScore;
				loserGameResult 	= localPlayerScore.ToString();			
			}
			else
			{
				winnerGameResult 	= localPlayerScore.ToString();
				loserGameResult 	= remotePlayerGameResult.PlayerScore;
			}		
		}
		else // MultiplayerMode.TimeTrialChallenge:
		{
			// Setup the outcome for the time trial game
			float localPlayerDistance = _gameState.CurrentGameData.Distance;
			
			float localPlayerTimeDuration = _gameState.CurrentGameData.TimeElapsed;

			// We have to extract the data from the message
			float remotePlayerDistance = 0;
		
			float.TryParse(remotePlayerGameResult.DistanceCovered, out remotePlayerDistance);

			// We have to extract the data from the message
			float remotePlayerTimeDuration = 0;
		
			// In time trial, the message's PlayerScore field holds the remote player's elapsed
			// time in seconds.
			float.TryParse(remotePlayerGameResult.PlayerScore, out remotePlayerTimeDuration);
			
			// The first one to reach the maximum distance is the winner, if both reach it, the shorter time wins, otherwise the player further ahead wins

			bool localPlayerCompleted = false;
			
			// A player has completed the trial when their distance reaches
			// MaximumDistanceForTimeTrialChallenge.
			if (localPlayerDistance >= _gameState.CurrentGameData.MaximumDistanceForTimeTrialChallenge)
			{
				localPlayerCompleted = true;
			}
			
			bool remotePlayerCompleted = false;
			
			if (remotePlayerDistance >= _gameState.CurrentGameData.MaximumDistanceForTimeTrialChallenge)
			{
				remotePlayerCompleted = true;
			}
	
			// If both completed, the shorter time wins and equal times go to the local player. For
			// example, local 95 s against remote 90 s means the local player loses. If only the
			// remote completed, the local player loses. Otherwise the greater distance wins, and
			// an equal distance goes to the local player.
			if (localPlayerCompleted && remotePlayerCompleted)
			{						
				// Which ever time is shorter, wins
				if (localPlayerTimeDuration > remotePlayerTimeDuration)
				{
					localPlayerIsWinner = false;
				}							
			}
			else if (remotePlayerCompleted)
			{
				localPlayerIsWinner = false;				
			}
			else if (localPlayerDistance < remotePlayerDistance)
			{
				localPlayerIsWinner = false;
			}		

			// TimeSpan splits the seconds into Minutes, Seconds and Milliseconds for the
			// formatting below.
			var localPlayerTimeSpan = TimeSpan.FromSeconds(localPlayerTimeDuration);

			var remotePlayerTimeSpan = TimeSpan.FromSeconds(remotePlayerTimeDuration);
				
			// Only if we've both have earned a TIME SCORE do we display that, otherwise display distance

			if (localPlayerCompleted && remotePlayerCompleted)
			{
				if (localPlayerIsWinner)
				{
					// Formatted as mm:ss:fff. For example, 95.25 s gives "01:35:250".
					winnerGameResult 	= localPlayerTimeSpan.Minutes.ToString("00") + ":" + localPlayerTimeSpan.Seconds.ToString("00") + ":" + localPlayerTimeSpan.Milliseconds.ToString("000");
												
					loserGameResult 	= remotePlayerTimeSpan.Minutes.ToString("00") + ":" + remotePlayerTimeSpan.Seconds.ToString("00") + ":" + remotePlayerTimeSpan.Milliseconds.ToString("000");
				}
				else 
				{
					winnerGameResult 	= remotePlayerTimeSpan.Minutes.ToString("00") + ":" + remotePlayerTimeSpan.Seconds.ToString("00") + ":" + remotePlayerTimeSpan.Milliseconds.ToString("000");
											
					loserGameResult 	= localPlayerTimeSpan.Minutes.ToString("00") + ":" + localPlayerTimeSpan.Seconds.ToString("00") + ":" + localPlayerTimeSpan.Milliseconds.ToString("000");
				}

				// Show the time score
				TimeTrialTimeIconPlayerOne.SetActive(true);
				TimeTrialTimeIconPlayerTwo.SetActive(true);
				
				// Hide distance
				TimeTrialDistanceIconPlayerOne.SetActive(false);
				TimeTrialDistanceIconPlayerTwo.SetActive(false);
			}
			else
			{							
				if (localPlayerIsWinner)
				{						
					// Distance is shown with two decimals and a "mi" suffix, so 1.5 becomes
					// "1.50mi".
					winnerGameResult	= localPlayerDistance.ToString("0.00") + "mi";

					loserGameResult		= remotePlayerDistance.ToString("0.00") + "mi";											
				}
				else 
				{						
					winnerGameResult	= remotePlayerDistance.ToString("0.00") + "mi";

					loserGameResult		= localPlayerDistance.ToString("0.00") + "mi";
				}

				// Hide the time score
				TimeTrialTimeIconPlayerOne.SetActive(false);
				TimeTrialTimeIconPlayerTwo.SetActive(false);
				
				// Show the distance score
				TimeTrialDistanceIconPlayerOne.SetActive(true);
				TimeTrialDistanceIconPlayerTwo.SetActive(true);								
			}			
		}		

		// Give the coin reward		
		var eagleLevelData = EagleLevelDataHelper.GetItemData(_gameState.CurrentEagleProfile.EagleLevel);
		
		// 1% of your score is added to your total coins earned
		_gameState.CurrentGameData.Coins +=  (int)(_gameState.CurrentGameData.Score * 0.01f);	
		
		// 10% of your score is added to your total xp earned
		_gameState.CurrentGameData.XP +=  (int)(_gameState.CurrentGameData.Score * 0.1f);	
				
		if (localPlayerIsWinner)
		{
			// The winner bonus comes on top of the score-based reward, from the same level data as
			// the entry fee.
			_gameState.CurrentGameData.Coins 	+= eagleLevelData.MultiplayerWinnerCoinBonus;
			_gameState.CurrentGameData.XP 		+= eagleLevelData.MultiplayerWinnerXPBonus;					
		}
								
		// Set the player data				
		OnlinePlayerData winnerPlayerData 	= null;
		OnlinePlayerData loserPlayerData 	= null;
								
		if (localPlayerIsWinner)
		{
			// OnlinePlayers must contain the local player's id and at least one other entry. The
			// opponent is the first entry with a different id.
			winnerPlayerData 				= _onlineGameManager.OnlinePlayers[_onlineGameManager.LocalPlayer.PlayerId];			
			
			// The other one is the other player
			foreach (OnlinePlayerData onlinePlayerData in _onlineGameManager.OnlinePlayers.Values)
			{
				if (onlinePlayerData.PlayerId != _onlineGameManager.LocalPlayer.PlayerId)
				{
					loserPlayerData							= onlinePlayerData;		
					break;
				}
			}												
		}
		else
		{
			loserPlayerData									= _onlineGameManager.OnlinePlayers[_onlineGameManager.LocalPlayer.PlayerId];									

			// The other one is the other player
			foreach (OnlinePlayerData onlinePlayerData in _onlineGameManager.OnlinePlayers.Values)
			{
				if (onlinePlayerData.PlayerId != _onlineGameManager.LocalPlayer.PlayerId)
				{
					winnerPlayerData						= onlinePlayerData;		
					break;
				}
			}		
		}		
		
		// Display the game data
		
		Player1NameLabel.text 								= winnerPlayerData.PlayerName;
		// The EagleType number is cast to the enum, and its name is used as the sprite name.
		Player1EagleIcon.spriteName							= ((EagleType) winnerPlayerData.EagleType).ToString();
		Player1DifficultyLevelLabel.text					= winnerPlayerData.DifficultyLevel.ToString();					

		Player2NameLabel.text 								= loserPlayerData.PlayerName;
		Player2EagleIcon.spriteName							= ((EagleType) loserPlayerData.EagleType).ToString();
		Player2DifficultyLevelLabel.text					= loserPlayerData.DifficultyLevel.ToString();		
		
		if (_gameState.MultiplayerMode == MultiplayerMode.HighScoreChallenge)
		{
			Player1ScoreLabelHighScore.text						= winnerGameResult;		
			Player2ScoreLabelHighScore.text						= loserGameResult;		
		}
		else
		{
			Player1ScoreLabelTimeTrail.text						= winnerGameResult;		
			Player2ScoreLabelTimeTrail.text						= loserGameResult;			
		}
		
		// Groups, particles and labels are reset to hidden or empty so that each reveal starts
		// from scratch.
		PlayerOneGroup.SetActive(false);
		PlayerTwoGroup.SetActive(false);
		BeatGameObject.SetActive(false);
		
		CoinParticleAnimator.SetActive(false);
		XpParticleAnimator.SetActive(false);		
		ScoreParticleAnimator.SetActive(false);

		GameCoinLabel.text 									= string.Empty;
		GameXPLabel.text 									= string.Empty;
		GameScoreLabel.text 								= string.Empty;	
		
		if (_gameState.MultiplayerMode == MultiplayerMode.HighScoreChallenge)
		{
			HighScoreElementsPlayerOne.SetActive(true);			
			HighScoreElementsPlayerTwo.SetActive(true);
			
			HighScoreTitle.gameObject.SetActive(true);
			
			TimeTrialElementsPlayerOne.SetActive(false);			
			TimeTrialElementsPlayerTwo.SetActive(false);		

			TimeTrialTitle.gameObject.SetActive(false);	
		}
		else
		{
			HighScoreElementsPlayerOne.SetActive(false);			
			HighScoreElementsPlayerTwo.SetActive(false);	
			
			HighScoreTitle.gameObject.SetActive(false);	
			
			TimeTrialElementsPlayerOne.SetActive(true);			
			TimeTrialElementsPlayerTwo.SetActive(true);			

			TimeTrialTitle.gameObject.SetActive(true);	
		}
		
		// Both buttons stay disabled until saving is done at the end of this coroutine.
		MainMenuButton.isEnabled							= false;
		NewGameButton.isEnabled								= false;
						
		ResultScreen.SetActive(true);
						
		// Each group starts its scale tween, and the next one starts halfway through it, giving a
		// staggered reveal.
		PlayerOneGroup.SetActive(true);
		_playerOneTweenScale.ResetToBeginning();			
		_playerOneTweenScale.PlayForward();						
		yield return new WaitForSeconds(_playerOneTweenScale.duration / 2);
		
		BeatGameObject.SetActive(true);
			
		_beatTweenScale.ResetToBeginning();
		_beatTweenScale.PlayForward();				
		yield return new WaitForSeconds(_beatTweenScale.duration / 2);
				
		PlayerTwoGroup.SetActive(true);	
		_playerTwoTweenScale.ResetToBeginning();		
		_playerTwoTweenScale.PlayForward();																	
		yield return new WaitForSeconds(_playerTwoTweenScale.duration / 2);
		
		// The three counters start 0.4 s apart. The final full 0.8 s wait lets the score counter,
		// started last, reach its total before the saves below.
		_coinAnimationTimeElapsed 	= 0.0f;
		_isCoinAnimationRunning 	= true;
		yield return new WaitForSeconds(kAnimationDuration / 2);
		
		_xpAnimationTimeElapsed 	= 0.0f;
		_isXpAnimationRunning 	= true;
		yield return new WaitForSeconds(kAnimationDuration / 2);

		_scoreAnimationTimeElapsed 	= 0.0f;
		_isScoreAnimationRunning 	= true;
		yield return new WaitForSeconds(kAnimationDuration);

		// Setup the player's accumulated game stats
		_gameState.CurrentEagleProfile.Coins 				+= _gameState.CurrentGameData.Coins;			
		_gameState.CurrentEagleProfile.XP 					+= _gameState.CurrentGameData.XP;
		
		// Add the multiplayer score
		_gameState.MultiplayerScore += _gameState.CurrentGameData.Score;
		
		// Save Eagle Profile again
		PersistenceManager.SaveEagleProfile(_gameState.CurrentEagleProfile);	
		
		// We need to build the leaderboard score
		long[] singlePlayerScoreList = new long[5];
		// The best TotalSinglePlayerScore across the five eagle profiles. The maximum starts at 0,
		// so negative totals never count.
		singlePlayerScoreList[0] = PersistenceManager.GetEagleProfile(EagleType.AsianStellersEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[1] = PersistenceManager.GetEagleProfile(EagleType.BaldEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[2] = PersistenceManager.GetEagleProfile(EagleType.CrownedEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[3] = PersistenceManager.GetEagleProfile(EagleType.EuropeWhiteTailedEagle).TotalSinglePlayerScore;
		singlePlayerScoreList[4] = PersistenceManager.GetEagleProfile(EagleType.HarpyEagle).TotalSinglePlayerScore;
		
		long topSinglePlayerScore = 0;
		
		foreach (var singlePlayerScore in singlePlayerScoreList)
		{
			if (singlePlayerScore > topSinglePlayerScore)
			{
				topSinglePlayerScore = singlePlayerScore;			
			}
		}

		// Score for leaderboard is the average of the multiplayer score and the top single player score
		_gameState.LeaderBoardScore	= (long)((_gameState.MultiplayerScore + topSinglePlayerScore) / 2.0f);
			
		// The leaderboard is only sent a score above LastSyncedScore. This method does not change
		// LastSyncedScore itself.
		if (_gameState.LeaderBoardScore > _gameState.LastSyncedScore)
		{
			var leaderboardData 	= new LeaderboardData();
			
			leaderboardData.Score 	= _gameState.LeaderBoardScore;
			
			OnlineGameManager.GetSharedInstance().UpdateLeaderBoard(leaderboardData);
		}
		
		// Save game state and persist
		PersistenceManager.SaveGameState(_gameState);	
		
		// Save a summary of the game result in case we need it when the user goes back to the game
		PersistenceManager.SaveMultiPlayerGameResult(new MultiPlayerGameResult()
		{
			ChallengeType 			= _gameState.MultiplayerMode,
			CoinRewards				= eagleLevelData.MultiplayerWinnerCoinBonus,
			Environment 			= _gameState.Environment,
			MatchDate 				= DateTime.Now,
			Player1DifficultyLevel 	= (DifficultyLevel) winnerPlayerData.DifficultyLevel,
			Player1EagleType 		= (EagleType) winnerPlayerData.EagleType,
			Player1Name 			= winnerPlayerData.PlayerName,
			Player2DifficultyLevel 	= (DifficultyLevel) loserPlayerData.DifficultyLevel,
			Player2EagleType 		= (EagleType) loserPlayerData.EagleType,
			Player2Name 			= loserPlayerData.PlayerName,
			XPRewards 				= eagleLevelData.MultiplayerWinnerXPBonus
		}
		);		
		
		// Re-enabling the buttons and setting _isActive last means a button press can only come
		// after everything is saved.
		MainMenuButton.isEnabled				= true;
		NewGameButton.isEnabled					= true;
		_isActive 								= true;		
	}
	
	#endregion 
	
	#region Event Raisers	
	
	private void OnMainMenuSelected()
	{		
		if (MainMenuSelected != null)
		{
			MainMenuSelected(this, EventArgs.Empty);			
		}
	}
	
	private void OnPlaySelected()
	{		
		if (PlayAgainSelected != null)
		{
			PlayAgainSelected(this, EventArgs.Empty);			
		}
	}
	
	#endregion 	
	
}
