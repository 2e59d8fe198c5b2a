using UnityEngine;

/// <summary>
/// Description: Microphone input volume sampling
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class MicControlC : MonoBehaviour
{
    /// <summary>
    /// Hold: records while T is down. Push: T toggles recording. Constant: restarts whenever
    /// recording stops.
    /// </summary>
    public enum micActivation { HoldToSpeak, PushToSpeak, ConstantSpeak }		// Select how the script will respond to user input commands.
 
    public micActivation micControl;		// Variable to hold the selected method
    public float sensitivity = 100;			// Responsiveness of mic input on animation magnitute. 
    public float ramFlushSpeed = 5.0f;		// fixed interval in seconds to flush sample data from ram buffer

    public string selectedDevice { get; private set; }		// Mic device used

    [Range(0.0f, 100.0f)] // number between 0 and 100
    public float sourceVolume = 100.0f;
    public bool GuiSelectDevice = true;

    private int amountSamples = 256;		// Update this to change how frequently microphone volume is sampled.	
    private float ramFlushTimer = 0.0f;		// Used to track when to flush ram sample data.
    public float loudness { get; private set; }		// Microphone volume level
    private int minFreq, maxFreq;			// Mic device bandwith capabilities
    private bool micSelected = false;

    // Use this for initialization
    void Start()
    {
        GetComponent<AudioSource>().loop = true;
        GetComponent<AudioSource>().mute = true;

        // With no microphone nothing is selected yet; MicDeviceGUI selects one once it is connected.
        if (Microphone.devices.Length == 0)
            return;
        selectedDevice = Microphone.devices[0].ToString();
        Debug.Log("Mic Device" + selectedDevice);
        micSelected = true;
        GetMicCaps();
    }

    // GUI Function
    void OnGUI()
    {
        // Call function for GUI controls
        MicDeviceGUI(Screen.width / 2 - 150, Screen.height / 2 - 75, 300, 100, 10, -300);

        // ramflushing
        if (Microphone.IsRecording(selectedDevice))
        {
            // fixedDeltaTime is added per OnGUI call, and OnGUI can run several times per frame,
            // so this timer does not track real seconds.
            ramFlushTimer += Time.fixedDeltaTime;
            RamFlush();
        }
    }

    // useful Windows/mac function for creating user controls
    public void MicDeviceGUI(float left, float top, float width, float height, float buttonSpaceTop, float buttonSpaceLeft)
    {
        // Device buttons show when several devices exist or after G clears the selection. Each
        // button is offset diagonally by index.
        if (Microphone.devices.Length > 1 && GuiSelectDevice || !micSelected)
        {
            for (int i = 0; i < Microphone.devices.Length; i++)
            {
                if (GUI.Button(new Rect(left + (width + buttonSpaceLeft) * i, top + (height + buttonSpaceTop) * i, width, height), Microphone.devices[i].ToString()))
                {
                    StopMicrophone();
                    selectedDevice = Microphone.devices[i].ToString();
                    GetMicCaps();
                    StartMicrophone();
                    micSelected = true;
                }
            }
        }
        // With one device, the device is chosen without showing buttons.
        if (Microphone.devices.Length == 1 && !micSelected)
        {
            selectedDevice = Microphone.devices[0].ToString();
            GetMicCaps();
            micSelected = true;
        }
    }

    // Get bandwith information of selected microphone device
    public void GetMicCaps()
    {
        Microphone.GetDeviceCaps(selectedDevice, out minFreq, out maxFreq);//Gets the frequency capabilities of a device

        // A device reporting 0 and 0 supports any rate, so 44100 Hz is used.
        if (minFreq == 0 && maxFreq == 0)
        {
            //...meaning 44100 Hz can be used as the recording sampling rate
            maxFreq = 44100;
        }
    }

    // Start continuous microphone input into Unity.
    public void StartMicrophone()
    {
        // Records into a looping 10-second clip at maxFreq.
        GetComponent<AudioSource>().clip = Microphone.Start(selectedDevice, true, 10, maxFreq);
        // Busy-waits on the main thread until the first samples arrive, so playback starts with
        // data in the clip.
        while (!(Microphone.GetPosition(selectedDevice) > 0)) { }
        // Playback stays muted (see Start), but it still feeds GetOutputData for loudness.
        GetComponent<AudioSource>().Play();	// Play the audio source!
    }

    // Stop continuous microphone input into Unity.
    public void StopMicrophone()
    {
        GetComponent<AudioSource>().Stop();
        Microphone.End(selectedDevice);
    }

    void Update()
    {
        // Microphone source volume. value between 0 and 1
        GetComponent<AudioSource>().volume = sourceVolume / 100;

        // microphone loudness to adjust voicetransmit speakingMod
        loudness = GetAveragedVolume() * sensitivity * (sourceVolume / 10.0f);

        if (micControl == micActivation.HoldToSpeak)
        {
            // In hold mode, any recording is stopped on frames where T is not held.
            if (Microphone.IsRecording(selectedDevice) && !Input.GetKey(KeyCode.T))
            {
                StopMicrophone();
            }
            if (Input.GetKeyDown(KeyCode.T))
            {
                StartMicrophone();
            }
            if (Input.GetKeyUp(KeyCode.T))
            {
                StopMicrophone();
            }
        }

        if (micControl == micActivation.PushToSpeak && Input.GetKeyDown(KeyCode.T))
        {
            if (Microphone.IsRecording(selectedDevice))
            {
                Debug.Log("Loudness = " + loudness);
                StopMicrophone();
            }
            else if (!Microphone.IsRecording(selectedDevice))
            {
                StartMicrophone();
            }
        }

        if (micControl == micActivation.ConstantSpeak && !Microphone.IsRecording(selectedDevice))
        {
            StartMicrophone();
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            micSelected = false;
        }
    }

    // Microphone buffer resets every so many seconds.
    void RamFlush()
    {
        // Restarting the microphone discards the buffered clip once the timer passes
        // ramFlushSpeed.
        if (ramFlushTimer >= ramFlushSpeed && Microphone.IsRecording(selectedDevice))
        {
            StopMicrophone();
            StartMicrophone();
            ramFlushTimer = 0f;
        }
    }

    // Function to calculate the average volume of the last set of microphone sample data.
    float GetAveragedVolume()
    {
        float[] data = new float[amountSamples];
        float a = 0;
        // Reads the 256 most recent output samples of channel 0.
        GetComponent<AudioSource>().GetOutputData(data, 0);
        foreach (float s in data)
        {
            a += Mathf.Abs(s);
        }
        // The mean absolute amplitude, in the range 0 to 1.
        return a / amountSamples;
    }
}
