// Stand-in for the Everyplay plugin (no screen recorder here): the recording state is held in memory.
using UnityEngine;

public static class Everyplay
{
	// The object that SharedInstance gives, for callers that go through it.
	public class Recorder
	{
		public void PlayLastRecording()
		{
			Everyplay.PlayLastRecording();
		}
	}

	static bool recording;
	static bool paused;
	static bool hasRecording;
	static readonly Recorder shared = new Recorder();

	// How many times the last recording was played back.
	public static int PlaybackCount { get; private set; }

	public static Recorder SharedInstance
	{
		get { return shared; }
	}

	// Recording runs on the phone platforms only.
	public static bool IsRecordingSupported()
	{
		return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
	}

	public static bool IsRecording()
	{
		return recording;
	}

	public static bool IsPaused()
	{
		return paused;
	}

	public static void StartRecording()
	{
		if (!IsRecordingSupported())
			return;
		recording = true;
		paused = false;
	}

	public static void PauseRecording()
	{
		if (!recording)
			return;
		recording = false;
		paused = true;
	}

	public static void ResumeRecording()
	{
		if (!paused)
			return;
		paused = false;
		recording = true;
	}

	public static void StopRecording()
	{
		if (recording || paused)
			hasRecording = true;
		recording = false;
		paused = false;
	}

	public static void PlayLastRecording()
	{
		if (hasRecording)
			PlaybackCount++;
	}
}
