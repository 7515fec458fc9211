/*
 * Writes one Debug.Log line per hardware and operating-system property at start, covering device,
 * graphics, operating system, processor and memory details. While DebugLog is active, these lines
 * also end up in its saved log.
 */
using UnityEngine;

public class SystemDetails : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Debug.Log("Device Model: " + SystemInfo.deviceModel);
        Debug.Log("Device Type: " + SystemInfo.deviceType);
        Debug.Log("Graphics Device ID: " + SystemInfo.graphicsDeviceID);
        Debug.Log("Graphics Device Name: " + SystemInfo.graphicsDeviceName);
        Debug.Log("Graphics Device Type: " + SystemInfo.graphicsDeviceType);
        Debug.Log("Graphics Device Version: " + SystemInfo.graphicsDeviceVersion);
        Debug.Log("Graphics Memory Size: " + SystemInfo.graphicsMemorySize);
        Debug.Log("Graphics Multi Threaded: " + SystemInfo.graphicsMultiThreaded);
        Debug.Log("Operating System: " + SystemInfo.operatingSystem);
        Debug.Log("Operating System Family: " + SystemInfo.operatingSystemFamily);
        Debug.Log("Processor Count: " + SystemInfo.processorCount);
        // The frequency is in MHz but is written without a unit.
        Debug.Log("Processor Frequency: " + SystemInfo.processorFrequency);
        Debug.Log("Processor Type: " + SystemInfo.processorType);
        // SystemInfo reports both memory figures in megabytes, and neither message labels the
        // unit.
        Debug.Log("System Memory Size: " + SystemInfo.systemMemorySize);
    }

}
