/*
 * Byte codes and the envelope for multiplayer messages: MessageTypes tags each payload and
 * CommandCodes is sent inside a command message. JsonMessagePayload pairs a type with the inner
 * message's JSON text.
 */
using System;
using LitJson;

[Serializable]
public static class MessageTypes
{
	public static byte InitPlayerData = 1;
	public static byte Command = 2;
	/// <summary>
	/// Has no initializer, so its value is 0, and Deserialize checks it first.
	/// </summary>
	public static byte ReadyToInitiate;
	public static byte ReadyToPlay = 3;
	public static byte PlayerScore = 4;
}

[Serializable]
public static class CommandCodes
{
	/// <summary>
	/// Also has no initializer, so its value is 0.
	/// </summary>
	public static byte LoadGame;
	public static byte StartGame = 1;
	public static byte EndTurn = 2;
	public static byte PauseGame = 3;
	public static byte ResumeGame = 4;
	public static byte RestartGame = 5;
	public static byte QuitGame = 6;
	public static byte PlayAgain = 7;
}

[Serializable]
public class JsonMessagePayload
{
	public byte MessageType;
	/// <summary>
	/// The inner message is serialized separately and stored here as a string.
	/// </summary>
	public string Payload;
}
