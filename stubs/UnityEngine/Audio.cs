// Stand-in for UnityEngine's audio types (engine not rebuilt): clips hold samples in memory, sources keep play state on game time, the microphone records only what a test feeds (UnityEngine.StandIn.MicrophoneFeed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum FFTWindow
	{
		Rectangular = 0,
		Triangle = 1,
		Hamming = 2,
		Hanning = 3,
		Blackman = 4,
		BlackmanHarris = 5
	}

	public enum AudioRolloffMode
	{
		Logarithmic = 0,
		Linear = 1,
		Custom = 2
	}

	public class AudioClip : Object
	{
		float[] data = new float[0];
		int sampleCount;
		int channelCount = 1;
		int sampleRate = 44100;

		public AudioClip()
		{
		}

		public int samples { get { return sampleCount; } }
		public int channels { get { return channelCount; } }
		public int frequency { get { return sampleRate; } }
		public float length { get { return sampleRate > 0 ? (float)sampleCount / sampleRate : 0f; } }
		public bool isReadyToPlay { get { return true; } }

		internal bool IsMicrophone { get; set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			if (lengthSamples <= 0 || channels <= 0 || frequency <= 0)
			{
				throw new ArgumentException("AudioClip.Create: length, channels and frequency must be positive");
			}
			AudioClip c = new AudioClip();
			c.name = name;
			c.sampleCount = lengthSamples;
			c.channelCount = channels;
			c.sampleRate = frequency;
			c.data = new float[lengthSamples * channels];
			return c;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			return Create(name, lengthSamples, channels, frequency, stream);
		}

		// Fills data (interleaved channels) from the sample offset on, wrapping round the clip.
		public bool GetData(float[] data, int offsetSamples)
		{
			if (data == null || this.data.Length == 0)
			{
				return false;
			}
			int start = offsetSamples * channelCount;
			for (int i = 0; i < data.Length; i++)
			{
				data[i] = this.data[Mod(start + i, this.data.Length)];
			}
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			if (data == null || this.data.Length == 0)
			{
				return false;
			}
			int start = offsetSamples * channelCount;
			for (int i = 0; i < data.Length; i++)
			{
				this.data[Mod(start + i, this.data.Length)] = data[i];
			}
			return true;
		}

		// The sample of one channel at sample index i (0 outside the clip unless wrapping).
		internal float Sample(long i, int channel, bool wrap)
		{
			if (sampleCount == 0)
			{
				return 0f;
			}
			if (i < 0 || i >= sampleCount)
			{
				if (!wrap)
				{
					return 0f;
				}
				i = Mod(i, sampleCount);
			}
			return data[i * channelCount + Math.Min(channel, channelCount - 1)];
		}

		internal void Write(int sampleIndex, float value)
		{
			for (int c = 0; c < channelCount; c++)
			{
				data[sampleIndex * channelCount + c] = value;
			}
		}

		static int Mod(long a, long m)
		{
			long r = a % m;
			return (int)(r < 0 ? r + m : r);
		}
	}

	// Play state on game time (Time.realtimeSinceStartup): a clip that is not looped ends after its length.
	public class AudioSource : Behaviour
	{
		bool playing;
		bool paused;
		double startTime;
		float pausedAt;
		readonly List<AudioClip> oneShots = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public int priority { get; set; } = 128;
		public float panStereo { get; set; }
		public float spatialBlend { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;
		public bool ignoreListenerVolume { get; set; }
		public bool ignoreListenerPause { get; set; }

		static double Now
		{
			get { return Time.realtimeSinceStartup; }
		}

		float Elapsed
		{
			get
			{
				if (paused)
				{
					return pausedAt;
				}
				return (float)(Now - startTime) * Math.Abs(pitch);
			}
		}

		public bool isPlaying
		{
			get
			{
				if (!playing || paused || clip == null)
				{
					return false;
				}
				if (loop || clip.IsMicrophone)
				{
					return true;
				}
				return Elapsed < clip.length;
			}
		}

		// The play position in seconds.
		public float time
		{
			get
			{
				if (!playing || clip == null)
				{
					return 0f;
				}
				float t = Elapsed;
				float len = clip.length;
				if (len <= 0f)
				{
					return 0f;
				}
				return loop ? t % len : Math.Min(t, len);
			}
			set
			{
				if (paused)
				{
					pausedAt = value;
				}
				else
				{
					startTime = Now - value / Math.Max(Math.Abs(pitch), 1e-6f);
				}
			}
		}

		public int timeSamples
		{
			get { return clip == null ? 0 : (int)(time * clip.frequency); }
			set { time = clip == null ? 0f : (float)value / clip.frequency; }
		}

		public void Play()
		{
			if (clip == null)
			{
				return;
			}
			playing = true;
			paused = false;
			startTime = Now;
		}

		public void Play(ulong delay)
		{
			Play();
			if (clip != null)
			{
				startTime = Now + (double)delay / 44100.0;
			}
		}

		public void PlayDelayed(float delay)
		{
			Play();
			startTime = Now + delay;
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		/// <summary>
		/// The clip is only listed: volumeScale is dropped and one-shots never show in isPlaying or
		/// GetOutputData, whereas Unity mixes them into this source's output.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null)
			{
				oneShots.Add(clip);
			}
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			oneShots.Clear();
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				pausedAt = Elapsed;
				paused = true;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				paused = false;
				startTime = Now - pausedAt / Math.Max(Math.Abs(pitch), 1e-6f);
			}
		}

		// The sample index now being heard: a recording microphone clip is heard as it is written.
		long PlayheadSample
		{
			get
			{
				if (clip.IsMicrophone && Microphone.IsRecordingClip(clip))
				{
					return Microphone.PositionOfClip(clip);
				}
				return (long)(Elapsed * clip.frequency);
			}
		}

		// The last samples.Length samples played of one channel, times volume (zeros when nothing plays).
		public void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
			if (!isPlaying || clip.samples == 0)
			{
				return;
			}
			long end = PlayheadSample;
			bool wrap = loop || clip.IsMicrophone;
			for (int i = 0; i < samples.Length; i++)
			{
				samples[i] = clip.Sample(end - samples.Length + i, channel, wrap) * volume;
			}
		}

		// Magnitude spectrum of the last 2 * samples.Length output samples: samples[k] covers k * rate / (2 * samples.Length) Hz.
		public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
		{
			int n = samples.Length;
			if (n < 64 || n > 8192 || (n & (n - 1)) != 0)
			{
				throw new ArgumentException("Length of samples buffer must be a power of two between 64 and 8192.");
			}
			float[] signal = new float[n * 2];
			GetOutputData(signal, channel);
			Spectrum.Magnitudes(signal, window, samples);
		}
	}

	static class Spectrum
	{
		internal static void Magnitudes(float[] signal, FFTWindow window, float[] result)
		{
			int size = signal.Length;
			double[] re = new double[size];
			double[] im = new double[size];
			double windowSum = 0;
			for (int i = 0; i < size; i++)
			{
				double w = Window(window, i, size);
				windowSum += w;
				re[i] = signal[i] * w;
			}
			Fft(re, im);
			// a sine of amplitude A gives A / 2 in its bin
			for (int k = 0; k < result.Length; k++)
			{
				result[k] = windowSum > 0 ? (float)(Math.Sqrt(re[k] * re[k] + im[k] * im[k]) / windowSum) : 0f;
			}
		}

		static double Window(FFTWindow window, int i, int size)
		{
			double x = 2 * Math.PI * i / (size - 1);
			switch (window)
			{
				case FFTWindow.Triangle: return 1 - Math.Abs((i - (size - 1) / 2.0) / ((size - 1) / 2.0));
				case FFTWindow.Hamming: return 0.54 - 0.46 * Math.Cos(x);
				case FFTWindow.Hanning: return 0.5 - 0.5 * Math.Cos(x);
				case FFTWindow.Blackman: return 0.42 - 0.5 * Math.Cos(x) + 0.08 * Math.Cos(2 * x);
				case FFTWindow.BlackmanHarris: return 0.35875 - 0.48829 * Math.Cos(x) + 0.14128 * Math.Cos(2 * x) - 0.01168 * Math.Cos(3 * x);
				default: return 1;
			}
		}

		// In-place iterative radix-2 FFT; the length is a power of two.
		static void Fft(double[] re, double[] im)
		{
			int n = re.Length;
			for (int i = 1, j = 0; i < n; i++)
			{
				int bit = n >> 1;
				for (; (j & bit) != 0; bit >>= 1)
				{
					j ^= bit;
				}
				j ^= bit;
				if (i < j)
				{
					double t = re[i]; re[i] = re[j]; re[j] = t;
					t = im[i]; im[i] = im[j]; im[j] = t;
				}
			}
			for (int len = 2; len <= n; len <<= 1)
			{
				double ang = -2 * Math.PI / len;
				double wr = Math.Cos(ang), wi = Math.Sin(ang);
				for (int i = 0; i < n; i += len)
				{
					double cr = 1, ci = 0;
					for (int k = 0; k < len / 2; k++)
					{
						int a = i + k, b = i + k + len / 2;
						double xr = re[b] * cr - im[b] * ci;
						double xi = re[b] * ci + im[b] * cr;
						re[b] = re[a] - xr; im[b] = im[a] - xi;
						re[a] += xr; im[a] += xi;
						double ncr = cr * wr - ci * wi;
						ci = cr * wi + ci * wr;
						cr = ncr;
					}
				}
			}
		}
	}

	public class AudioListener : Behaviour
	{
		/// <summary>
		/// Both are only stored: nothing in AudioSource reads them, while in Unity they scale and
		/// pause all audio.
		/// </summary>
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public static class AudioSettings
	{
		/// <summary>
		/// Fixed at 48000 until set; Unity reports the output device's rate.
		/// </summary>
		public static int outputSampleRate { get; set; } = 48000;
	}

	// Records only the samples that a test feeds through UnityEngine.StandIn.MicrophoneFeed.
	public static class Microphone
	{
		class Recording
		{
			public AudioClip Clip;
			public bool Loop;
			public int Position;
		}

		static readonly Dictionary<string, Recording> recordings = new Dictionary<string, Recording>();

		public static string[] devices
		{
			get { return (string[])StandIn.MicrophoneFeed.Devices.Clone(); }
		}

		// null or "" is the first device
		static string Device(string deviceName)
		{
			string[] all = StandIn.MicrophoneFeed.Devices;
			if (string.IsNullOrEmpty(deviceName))
			{
				return all.Length > 0 ? all[0] : null;
			}
			return Array.IndexOf(all, deviceName) >= 0 ? deviceName : null;
		}

		public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
		{
			string device = Device(deviceName);
			if (device == null)
			{
				Debug.LogError("Microphone.Start: no such device " + deviceName);
				return null;
			}
			Recording r = new Recording();
			r.Clip = AudioClip.Create("Microphone", Math.Max(1, lengthSec * frequency), 1, frequency, false);
			r.Clip.IsMicrophone = true;
			r.Loop = loop;
			recordings[device] = r;
			Write(r, StandIn.MicrophoneFeed.TakePending());
			return r.Clip;
		}

		public static void End(string deviceName)
		{
			string device = Device(deviceName);
			if (device != null)
			{
				recordings.Remove(device);
			}
		}

		public static bool IsRecording(string deviceName)
		{
			string device = Device(deviceName);
			return device != null && recordings.ContainsKey(device);
		}

		public static int GetPosition(string deviceName)
		{
			string device = Device(deviceName);
			Recording r;
			return device != null && recordings.TryGetValue(device, out r) ? r.Position : 0;
		}

		// 0 and 0: any frequency is supported.
		public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq)
		{
			minFreq = 0;
			maxFreq = 0;
		}

		internal static bool IsRecordingClip(AudioClip clip)
		{
			foreach (Recording r in recordings.Values)
			{
				if (r.Clip == clip)
				{
					return true;
				}
			}
			return false;
		}

		internal static int PositionOfClip(AudioClip clip)
		{
			foreach (Recording r in recordings.Values)
			{
				if (r.Clip == clip)
				{
					return r.Position;
				}
			}
			return 0;
		}

		// Writes fed samples into every recording; false when nothing records.
		internal static bool Feed(float[] samples)
		{
			if (recordings.Count == 0)
			{
				return false;
			}
			foreach (Recording r in recordings.Values)
			{
				Write(r, samples);
			}
			return true;
		}

		static void Write(Recording r, float[] samples)
		{
			int length = r.Clip.samples;
			foreach (float s in samples)
			{
				if (r.Position >= length)
				{
					if (!r.Loop)
					{
						return;
					}
					r.Position = 0;
				}
				r.Clip.Write(r.Position, s);
				r.Position++;
			}
			if (r.Loop && r.Position >= length)
			{
				r.Position = 0;
			}
		}

		internal static void Reset()
		{
			recordings.Clear();
		}
	}
}

namespace UnityEngine.StandIn
{
	// Stand-in only (not Unity API): what the microphone hears. Tests feed samples; the game never calls this.
	public static class MicrophoneFeed
	{
		static readonly List<float> pending = new List<float>();

		// The microphones the device has (Microphone.devices).
		public static string[] Devices { get; set; } = { "Built-in Microphone" };

		// Samples (mono, -1..1) heard now: written into every recording microphone clip,
		// or kept for the next Microphone.Start when none records.
		public static void Feed(float[] samples)
		{
			if (samples == null)
			{
				return;
			}
			if (!Microphone.Feed(samples))
			{
				pending.AddRange(samples);
			}
		}

		internal static float[] TakePending()
		{
			float[] s = pending.ToArray();
			pending.Clear();
			return s;
		}

		// Forgets fed samples and recordings, and restores the one built-in device.
		public static void Reset()
		{
			pending.Clear();
			Microphone.Reset();
			Devices = new string[] { "Built-in Microphone" };
		}
	}
}
