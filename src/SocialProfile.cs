/*
 * Captures the OS name and a combined type, name and model string for analytics payloads; init
 * must run before they are read.
 */
using UnityEngine;

public class SocialProfile
{
	public string platform;
    public string device;

    public void init()
    {
        platform = SystemInfo.operatingSystem;
        device = SystemInfo.deviceType + " " + SystemInfo.deviceName + " " + SystemInfo.deviceModel;
    }
    
}
