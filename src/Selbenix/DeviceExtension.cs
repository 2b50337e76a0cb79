// Compares two Device records the way NorvovelDeviceUtility does (model and resolution).
namespace Selbenix
{
    public static class DeviceExtension
    {
        public static bool isEqual(this Device _device, Device _other)
        {
            return NorvovelDeviceUtility.areDevicesEquals(_device, _other);
        }
    }
}
