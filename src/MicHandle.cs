/*
 * Records the first microphone into a muted, looping AudioSource and analyses each frame's audio
 * to detect blowing. AnalyzeSound computes the level in dB and estimates the dominant pitch from
 * the spectrum. It raises the blow event once the pitch stays high for enough frames. Without a
 * microphone nothing is set up, and Update returns at once.
 */
using UnityEngine;

public class MicHandle : MonoBehaviour
{
    private const int FREQUENCY = 48000;
    private const int SAMPLECOUNT = 1024;
    private const float REFVALUE = 0.1f;
    private const float THRESHOLD = 0.02f;
    private const float ALPHA = 0.05f;

    private float rmsValue;
    private float dbValue;
    private float pitchValue;

    /// <summary>
    /// Counts consecutive qualifying frames; AnalyzeSound and DeriveBlow both use it.
    /// </summary>
    private int blowingTime;
    private float lowPassResults;
    private float peakPowerForChannel;

    string selectedDevice;
    int ArgPitchCount = 0;
    float[] samples;
    float[] spectrum;
    System.Collections.Generic.List<float> dbValues;
    System.Collections.Generic.List<float> pitchValues;

    public int recordedLength = 50;

    protected int requiredBlowTime = 1;
    public int clamp = 160;
    public delegate void OnBoolEvent(bool result);
    public event OnBoolEvent OnBlowSuccEventHandler;

    public int MicDeviceCount()
    {
        return Microphone.devices.Length;
    }

    public void Start()
    {
        // 마이크가 연결되지 않았음
        if (MicDeviceCount() == 0)
            return;
        gameObject.AddComponent<AudioSource>();
        GetComponent<AudioSource>().loop = true; // Set the AudioClip to loop
        GetComponent<AudioSource>().mute = true; // Mute the sound, we don't want the player to hear it
        selectedDevice = Microphone.devices[0].ToString();
        samples = new float[SAMPLECOUNT];
        spectrum = new float[SAMPLECOUNT];

        dbValues = new System.Collections.Generic.List<float>();
        pitchValues = new System.Collections.Generic.List<float>();
        StartMicListener();
    }

    public void DestroyAudio()
    {
        Microphone.End(selectedDevice);
        Destroy(GetComponent<AudioSource>());
    }

    public void Update()
    {
        // 마이크가 연결되지 않았음
        if (MicDeviceCount() == 0)
            return;

        // 오디오가 제거되었음
        if (GetComponent<AudioSource>() == null)
            return;

        // Restarts recording whenever the source has stopped playing.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            StartMicListener();
        }
        AnalyzeSound();

    }

    void StartMicListener()
    {
        // Records into a 60-second looping clip at the output sample rate, which the muted source
        // plays for AnalyzeSound to read.
        GetComponent<AudioSource>().clip = Microphone.Start(selectedDevice, true, 60, AudioSettings.outputSampleRate);
        GetComponent<AudioSource>().Play(); // Play the audio source!
    }

    void AnalyzeSound()
    {
        float rms = 0;
        float peakValue = 0;
        int peakIndex = 0;

        GetComponent<AudioSource>().GetOutputData(samples, 0);

        for (var i = 0; i < SAMPLECOUNT; i++)
        {
            rms = rms + Mathf.Pow(samples[i], 2);
        }

        // An RMS of 0.1 gives 0 dB and 0.01 gives -20 dB. Silence makes the log negative infinity,
        // which the clamp raises to -clamp, -160 by default.
        rmsValue = Mathf.Sqrt(rms / SAMPLECOUNT);
        dbValue = 20 * Mathf.Log10(rmsValue / REFVALUE);
        if (dbValue < -clamp) // dB 음수처리
            dbValue = -clamp;

        GetComponent<AudioSource>().GetSpectrumData(spectrum, 0, FFTWindow.BlackmanHarris);

        for (var i = 0; i < SAMPLECOUNT; i++)
        { //높은 dB을 스펙트럼에서 찾기
            // Only bins above THRESHOLD count; when none does, the index stays 0 and the pitch
            // comes out 0.
            if (spectrum[i] > peakValue && spectrum[i] > THRESHOLD)
            {
                peakValue = spectrum[i];
                peakIndex = i;
            }
        }

        float maxN = peakIndex; //가장 높은 dB의 인덱스
        if (peakIndex > 0 && peakIndex < SAMPLECOUNT - 1)
        // 스펙트럼 곡선을 매끄럽게
        {
            float dL = spectrum[peakIndex - 1] / spectrum[peakIndex];
            float dR = spectrum[peakIndex + 1] / spectrum[peakIndex];
            // Moves the peak toward the louder neighbour by half the difference of the squared
            // ratios; edge bins are not adjusted.
            maxN += 0.5f * (dR * dR - dL * dL);
        }

        // At a 48000 Hz output each of the 1024 bins spans 24000 / 1024 = 23.4375 Hz, so bin 52
        // gives 1218.75 Hz and passes the 1200 Hz test.
        pitchValue = maxN * (AudioSettings.outputSampleRate / 2) / SAMPLECOUNT; // get pitch

        // The callback fires only after more than requiredBlowTime consecutive frames at 1200 Hz or
        // above. It then fires again every frame while the pitch stays high.
        if (pitchValue >= 1200)
        {
            blowingTime++;
            if (blowingTime > requiredBlowTime && OnBlowSuccEventHandler != null)
            {
                OnBlowSuccEventHandler(true);
            }
        }
        else
        {
            blowingTime = 0;
        }
    }

    /// <summary>
    /// Second detector that keeps recent dB and pitch values and smooths dB. It counts frames where
    /// the smoothed level is above -9 and the average pitch is exactly 0.
    /// </summary>
    void DeriveBlow()
    {
        UpdateRecords(dbValue, dbValues);
        UpdateRecords(pitchValue, pitchValues);

        float avgPitchValue = 0;
        foreach (float val in pitchValues)
        {
            avgPitchValue += val;
        }
        avgPitchValue = avgPitchValue / pitchValues.Count;

        lowPassResults = LowPassFilter(dbValue);

        if (lowPassResults > -9.0 && avgPitchValue == 0)
        {
            blowingTime++;
        }
        else
        {
            blowingTime = 0;
        }

        if (blowingTime > requiredBlowTime && OnBlowSuccEventHandler != null)
        {
            OnBlowSuccEventHandler(true);
        }
    }

    /// <summary>
    /// Clears before adding once the list has more than recordedLength entries, so it grows to
    /// recordedLength + 1 and then restarts at one entry rather than sliding.
    /// </summary>
    private void UpdateRecords(float val, System.Collections.Generic.List<float> record)
    {
        if (record.Count > recordedLength)
        {
            record.Clear();
        }
        record.Add(val);
    }


    float LowPassFilter(float peakVolume)
    {
        // Exponential smoothing with ALPHA 0.05: a previous -20 and an input of 0 give -19.
        return ALPHA * peakVolume + (1 - ALPHA) * lowPassResults;
    }
}
