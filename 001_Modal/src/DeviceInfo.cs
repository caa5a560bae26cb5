/// <summary>
/// Device names for the inquiry form.
/// </summary>
public static class DeviceInfo
{
    /// <summary>
    /// An Android model string already names the device, so it is given back trimmed; an empty
    /// model gives "unknown".
    /// </summary>
    public static string GetDeviceName(string deviceModel)
    {
        return string.IsNullOrEmpty(deviceModel) ? "unknown" : deviceModel.Trim();
    }
}
