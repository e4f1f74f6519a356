/*
 * Wraps each outgoing message in a JsonMessagePayload envelope and unwraps incoming ones, picking
 * the concrete class from the envelope's type byte. It holds no state, so the manager creates a
 * new one for each call.
 */
using System;
using LitJson;

public class OnlineSerializationHelper {
	public OnlineSerializationHelper(){
		
	}

	/// <summary>
	/// Example: a CommandMessage sent as type 2 serializes the command first, then an outer object
	/// whose Payload field holds that JSON as a string.
	/// </summary>
	public string Serialize(byte messageType, object message) {
		return JsonMapper.ToJson(new JsonMessagePayload{ MessageType = messageType, Payload = JsonMapper.ToJson(message)});
	}
	
	public System.Object Deserialize(string payloadJson, out byte messageType) {
		System.Object message = null;
		
		JsonMessagePayload messagePayload  = JsonMapper.ToObject<JsonMessagePayload>(payloadJson);
		messageType = messagePayload.MessageType;
		// Checks run in order, and the first match wins. An unmatched type leaves message null
		// while messageType still returns the byte.
		if(messagePayload.MessageType == MessageTypes.ReadyToInitiate) {
			message = JsonMapper.ToObject<ReadyToInitiateMessage>(messagePayload.Payload);
		} else if(messagePayload.MessageType == MessageTypes.InitPlayerData) {
			message = JsonMapper.ToObject<InitPlayerDataMessage>(messagePayload.Payload);
		} else if(messagePayload.MessageType == MessageTypes.Command) {
	        message = JsonMapper.ToObject<CommandMessage>(messagePayload.Payload);
		} else if(messagePayload.MessageType == MessageTypes.ReadyToPlay) {
	        message = JsonMapper.ToObject<ReadyToPlayMessage>(messagePayload.Payload);
		} else if(messagePayload.MessageType == MessageTypes.PlayerScore) {
	        message = JsonMapper.ToObject<PlayerScoreMessage>(messagePayload.Payload);
		}
		return message;
	}	
}
