// Stand-in for the Google Play Games plugin's multiplayer API (no match service here): requests and messages are recorded; no opponent is ever found.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.Multiplayer
{
	public class Invitation
	{
	}

	public class TurnBasedMatch
	{
	}

	public class TurnBasedMultiplayerClient
	{
		readonly ILocalUser user;

		// Each request as { minOpponents, maxOpponents, variant }.
		public readonly List<uint[]> QuickMatchRequests = new List<uint[]>();

		public TurnBasedMultiplayerClient(ILocalUser user)
		{
			this.user = user;
		}

		// Recorded when signed in; the callback reports that no match was made.
		public void CreateQuickMatch(uint minOpponents, uint maxOpponents, uint variant, Action<bool, TurnBasedMatch> callback)
		{
			if (user.authenticated)
				QuickMatchRequests.Add(new uint[] { minOpponents, maxOpponents, variant });
			if (callback != null)
				callback(false, null);
		}
	}

	public class RealTimeMultiplayerClient
	{
		public class SentMessage
		{
			public bool Reliable;
			public string ParticipantId;	// null: sent to all
			public byte[] Data;
		}

		readonly ILocalUser user;
		public readonly List<SentMessage> Sent = new List<SentMessage>();

		public RealTimeMultiplayerClient(ILocalUser user)
		{
			this.user = user;
		}

		public void SendMessageToAll(bool reliable, byte[] data)
		{
			SendMessage(reliable, null, data);
		}

		public void SendMessage(bool reliable, string participantId, byte[] data)
		{
			if (!user.authenticated)
				return;
			SentMessage message = new SentMessage();
			message.Reliable = reliable;
			message.ParticipantId = participantId;
			message.Data = data == null ? null : (byte[])data.Clone();
			Sent.Add(message);
		}
	}
}
