// Stand-in for the Google Play Games plugin's saved games API (no cloud here): files kept in memory by name while signed in; each answer comes on the main thread in the next frame, as the plugin's do.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy
	{
		UseLongestPlaytime,
		UseOriginal,
		UseUnmerged,
	}

	public enum SavedGameRequestStatus
	{
		Success,
		TimeoutError,
		InternalError,
		AuthenticationError,
		BadInputError,
	}

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
		string Description { get; }
		TimeSpan TotalTimePlayed { get; }
		DateTime LastModifiedTimestamp { get; }
	}

	// A change to a file's metadata; a null field leaves that part as it was.
	public class SavedGameMetadataUpdate
	{
		public string UpdatedDescription;
		public byte[] UpdatedPngCoverImage;
		public TimeSpan? UpdatedPlayedTime;

		public class Builder
		{
			readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

			public Builder WithUpdatedDescription(string description)
			{
				update.UpdatedDescription = description;
				return this;
			}

			public Builder WithUpdatedPngCoverImage(byte[] pngData)
			{
				update.UpdatedPngCoverImage = pngData;
				return this;
			}

			public Builder WithUpdatedPlayedTime(TimeSpan playedTime)
			{
				update.UpdatedPlayedTime = playedTime;
				return this;
			}

			public SavedGameMetadataUpdate Build()
			{
				SavedGameMetadataUpdate built = new SavedGameMetadataUpdate();
				built.UpdatedDescription = update.UpdatedDescription;
				built.UpdatedPngCoverImage = update.UpdatedPngCoverImage;
				built.UpdatedPlayedTime = update.UpdatedPlayedTime;
				return built;
			}
		}
	}

	public interface ISavedGameClient
	{
		void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
		void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
		void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
	}

	// Runs the plugin's answers in the Update of a hidden object kept across scenes.
	internal class PlayGamesCallbacks : MonoBehaviour
	{
		static PlayGamesCallbacks runner;
		readonly List<Action> queued = new List<Action>();

		internal static void Later(Action answer)
		{
			if (runner == null)
			{
				GameObject holder = new GameObject("PlayGamesCallbacks");
				DontDestroyOnLoad(holder);
				runner = holder.AddComponent<PlayGamesCallbacks>();
			}
			runner.queued.Add(answer);
		}

		void Update()
		{
			Action[] now = queued.ToArray();
			queued.Clear();
			foreach (Action answer in now)
			{
				answer();
			}
		}
	}

	// One copy of each file, so there is never a conflict to resolve. Opening gives an open
	// metadata; reading needs it open; committing stores the data and gives the closed metadata.
	public class SavedGameClient : ISavedGameClient
	{
		class SavedFile
		{
			public string Description = "";
			public TimeSpan PlayedTime = TimeSpan.Zero;
			public DateTime Modified = DateTime.MinValue;
			public byte[] CoverImage;
			public byte[] Data = new byte[0];
		}

		class Metadata : ISavedGameMetadata
		{
			public bool IsOpen { get; set; }
			public string Filename { get; set; }
			public string Description { get; set; }
			public TimeSpan TotalTimePlayed { get; set; }
			public DateTime LastModifiedTimestamp { get; set; }
		}

		readonly ILocalUser user;
		readonly Dictionary<string, SavedFile> files = new Dictionary<string, SavedFile>();

		public SavedGameClient(ILocalUser user)
		{
			this.user = user;
		}

		/// <summary>
		/// Source and resolutionStrategy are ignored: the one stored copy is always opened, and a
		/// name not seen before gets a new empty file.
		/// </summary>
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			if (!user.authenticated)
			{
				PlayGamesCallbacks.Later(() => callback(SavedGameRequestStatus.AuthenticationError, null));
				return;
			}
			// Only a null or empty name is refused here; the plugin also rejects names whose
			// characters or length fall outside its allowed pattern.
			if (string.IsNullOrEmpty(filename))
			{
				PlayGamesCallbacks.Later(() => callback(SavedGameRequestStatus.BadInputError, null));
				return;
			}
			SavedFile file;
			if (!files.TryGetValue(filename, out file))
			{
				file = new SavedFile();
				files[filename] = file;
			}
			ISavedGameMetadata opened = Describe(filename, file, true);
			PlayGamesCallbacks.Later(() => callback(SavedGameRequestStatus.Success, opened));
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			SavedFile file;
			// A null or foreign metadata comes back as BadInputError through the callback here,
			// where the plugin throws on a null argument.
			SavedGameRequestStatus status = Check(metadata, out file);
			byte[] data = status == SavedGameRequestStatus.Success ? (byte[])file.Data.Clone() : null;
			PlayGamesCallbacks.Later(() => completedCallback(status, data));
		}

		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedFile file;
			SavedGameRequestStatus status = Check(metadata, out file);
			// A null update or null data also becomes BadInputError here, where the plugin throws
			// for these null arguments instead.
			if (status == SavedGameRequestStatus.Success && (updateForMetadata == null || updatedBinaryData == null))
				status = SavedGameRequestStatus.BadInputError;
			if (status != SavedGameRequestStatus.Success)
			{
				PlayGamesCallbacks.Later(() => callback(status, null));
				return;
			}
			file.Data = (byte[])updatedBinaryData.Clone();
			if (updateForMetadata.UpdatedDescription != null)
				file.Description = updateForMetadata.UpdatedDescription;
			if (updateForMetadata.UpdatedPngCoverImage != null)
				file.CoverImage = (byte[])updateForMetadata.UpdatedPngCoverImage.Clone();
			if (updateForMetadata.UpdatedPlayedTime.HasValue)
				file.PlayedTime = updateForMetadata.UpdatedPlayedTime.Value;
			file.Modified = DateTime.Now;
			((Metadata)metadata).IsOpen = false;
			ISavedGameMetadata committed = Describe(metadata.Filename, file, false);
			PlayGamesCallbacks.Later(() => callback(SavedGameRequestStatus.Success, committed));
		}

		SavedGameRequestStatus Check(ISavedGameMetadata metadata, out SavedFile file)
		{
			file = null;
			if (!user.authenticated)
				return SavedGameRequestStatus.AuthenticationError;
			Metadata own = metadata as Metadata;
			if (own == null || !own.IsOpen || !files.TryGetValue(own.Filename, out file))
				return SavedGameRequestStatus.BadInputError;
			return SavedGameRequestStatus.Success;
		}

		static Metadata Describe(string filename, SavedFile file, bool open)
		{
			Metadata metadata = new Metadata();
			metadata.IsOpen = open;
			metadata.Filename = filename;
			metadata.Description = file.Description;
			metadata.TotalTimePlayed = file.PlayedTime;
			metadata.LastModifiedTimestamp = file.Modified;
			return metadata;
		}
	}
}
