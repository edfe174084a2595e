/*
 * Records device facts at construction: OS architecture, OS description, the local base UTC offset
 * in hours, the machine name and the app version.
 */
using System;
using System.Runtime.InteropServices;

public class DeviceInfomation
{
    public string DevModel = RuntimeInformation.OSArchitecture.ToString();
    public string SystemVersion = RuntimeInformation.OSDescription;
    public string AppTimeZone = TimeZoneInfo.Local.BaseUtcOffset.TotalHours.ToString();
    public string DevName = Environment.MachineName;
    public string AppVersion = ApplicationManager.AppVersion();
}
