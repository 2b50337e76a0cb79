/*
 * Describes the running device for support and comparison. It builds a model string with case and
 * spaces normalised, a brand and OS guessed from that model and the platform, and a resolution in
 * landscape order. getCurrentDevice gathers these into a Device, and areDevicesEquals matches two
 * Devices on model and resolution only.
 */
using UnityEngine;

public static class NorvovelDeviceUtility {

    /// <summary>
    /// Return the current device dimensions in pixels.
    /// </summary>
    /// <returns></returns>
    public static DeviceDimensions getDeviceDimensions() {
        // Both fields are set on every path, so the struct can be returned without a constructor
        // call.
        DeviceDimensions deviceDimensions;
        int screenWidth = Screen.width;
        int screenHeight = Screen.height;
        // The larger side always becomes the width, so a portrait 1080×1920 screen yields width
        // 1920 and height 1080.
        if (screenHeight > screenWidth) {
            deviceDimensions.width = screenHeight;
            deviceDimensions.height = screenWidth;
        } else {
            deviceDimensions.width = screenWidth;
            deviceDimensions.height = screenHeight;
        }
        return deviceDimensions;
    }

    public static Device getCurrentDevice() {
        return new Device() {
            device = getDeviceModel(),
            brand = getDeviceBrand(),
            heightResolution = getDeviceDimensions().height,
            widthResolution = getDeviceDimensions().width,
            os = getDeviceOs()
        };
    }

    /// <summary>
    /// Compares 2 devices.
    /// </summary>
    /// <returns><c>true</c>, if devices are equals, <c>false</c> otherwise.</returns>
    /// <param name="_deviceA">Device.</param>
    /// <param name="_deviceB">Device..</param>
    public static bool areDevicesEquals(Device _deviceA, Device _deviceB) {
        // Brand and OS play no part in the comparison.
        if (!_deviceA.device.Equals(_deviceB.device))
            return false;
        if (_deviceA.widthResolution != _deviceB.widthResolution)
            return false;
        if (_deviceA.heightResolution != _deviceB.heightResolution)
            return false;
        return true;
    }

    private static string getDeviceModel() {
        // Lowercases the model and removes spaces, so "My Tab 10" becomes "mytab10".
        return SystemInfo.deviceModel.ToLower().Replace(" ", string.Empty);
    }

    private static string getDeviceBrand() {
        string deviceModel = getDeviceModel();
        string deviceBrand = "unknown";
        if (deviceModel.Contains("samsung")) {
            deviceBrand = "samsung";
        } else if (deviceModel.Contains("ipad") && Application.platform == RuntimePlatform.IPhonePlayer) {
            deviceBrand = "apple";
        }
        return deviceBrand;
    }

    private static string getDeviceOs() {
        string deviceOs = "unknown";
        switch (Application.platform) {
            case RuntimePlatform.IPhonePlayer:
                deviceOs = "ios";
                break;
            // Only the Mac editor is mapped. Windows editors and all other platforms give
            // "unknown".
            case RuntimePlatform.OSXEditor:
                deviceOs = "mac";
                break;
            case RuntimePlatform.Android:
                deviceOs = "android";
                break;
        }
        return deviceOs;
    }
}
