/*
 * Wraps the device endpoint in coroutines: the two lookups send their arguments as a parameter
 * dictionary through ServerUtility.simpleRequest, while creation posts the device's string form
 * through jsonRequest. Each passes an empty string where ServerUser passes the session token, and
 * hands the caller's callback straight to the request helper.
 */
namespace Selbenix.M_Server
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public static class ServerDevice
    {
        public static IEnumerator getDevice(string _idDevice, int _width, int _height, Action<ServerResponse> _callback)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "idDevice", _idDevice },
                { "width", _width.ToString() },
                { "height", _height.ToString() },
            };

            yield return ServerUtility.simpleRequest(ServerConfiguration.DEVICE, ServerRequestMethod.GET, ServerClass.Device, _callback, parameters, string.Empty);
        }

        public static IEnumerator getDevicesByBrand(string _brand, Action<ServerResponse> _callback)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>()
            {
                { "brand", _brand },
            };

            // ServerClass.Devices makes ServerResponse split a successful reply into its items
            // list instead of one item.
            yield return ServerUtility.simpleRequest(ServerConfiguration.DEVICE, ServerRequestMethod.GET, ServerClass.Devices, _callback, parameters, string.Empty);
        }

        public static IEnumerator createDevice(Device _device, Action<ServerResponse> _callback = null)
        {
            yield return ServerUtility.jsonRequest(ServerConfiguration.DEVICE, ServerRequestMethod.POST, ServerClass.Device, _callback, _device.ToString(), string.Empty);
        }
    }
}
