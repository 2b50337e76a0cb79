/*
 * Resolves the device's pixel dimensions for detection, publishes them in static properties, adds
 * a DetectionHandler and calls the caller's callback. initDetection needs the instance set in
 * Awake; it tries an explicit device, then the bundled JSON catalogue, then an asynchronous server
 * query whose callback falls back to saved PlayerPrefs and the catalogue again. Resolution paths
 * end in setGlobalPixelDimensions with a configuration recording where the values came from, and
 * (-1,-1) marks dimensions as unknown.
 */
using Selbenix.M_Server;
using Selbenix.Utils;

using System;
using System.Linq;

using UnityEngine;

namespace Selbenix.M_Detection
{
    using Selbenix.M_Detection.Core;

    public class DetectionManager : MonoBehaviour
    {
		
        private static DetectionManager instance;

        /// <summary>
        /// PlayerPrefs keys under which positive dimensions are saved and read back.
        /// </summary>
        private const string DEVICE_PIXEL_WIDTH = "largeur_pixel";
        private const string DEVICE_PIXEL_HEIGHT = "hauteur_pixel";

        [SerializeField]
        private TextAsset devices;

        private static DetectionHandler handler;
        private static event Action initCallback;
        public static DetectionConfiguration configuration { get; private set; }
        public static Vector2 globalPixelDimensions { get; private set; }

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
        }

        /// <summary>
        /// Resets configuration and dimensions to their unknown state before choosing a source, so
        /// a repeated call keeps no stale values; the new callback replaces any earlier one.
        /// </summary>
        public static void initDetection(Action _callback, Device _device = null)
        {
            if (instance == null)
            {
                throw new NullReferenceException("Instance is null\nUse the callbackInitialization event to know when NorvovelDetection is ready to be used");
            }

            configuration = DetectionConfiguration.None;
            globalPixelDimensions = new Vector2(-1, -1);
            initCallback = _callback;

            // In the editor the dimensions stay (-1,-1) with configuration Local, so nothing is
            // written to PlayerPrefs.
            if (Application.isEditor)
            {
                DetectionManager.setGlobalPixelDimensions(globalPixelDimensions, DetectionConfiguration.Local);
            }
            else
            {
                if (_device == null)
                {
                    Vector2 localDimensions = DetectionManager.getPixelDimensionsLocal();

                    if (DetectionManager.checkPixelDimensions(localDimensions))
                    {
                        DetectionManager.setGlobalPixelDimensions(localDimensions, DetectionConfiguration.Local);
                    }
                    else
                    {
                        // Runs as a coroutine, so initDetection returns before the result and the
                        // callback arrive.
                        DetectionManager.checkPixelDimensionsOnline();
                    }

                }
                else
                {
                    // A supplied device skips the catalogue and server; its values are still saved
                    // only if both are positive.
                    DetectionManager.setGlobalPixelDimensions(new Vector2(_device.pixelWidth, _device.pixelHeight), DetectionConfiguration.Online);
                }
            }
        }

        /// <summary>
        /// Publishes the values and adds the DetectionHandler only on the first call, since the
        /// static field keeps it, then invokes the stored callback each time it runs.
        /// </summary>
        private static void setGlobalPixelDimensions(Vector2 _pixelDimensions, DetectionConfiguration _configuration)
        {
            DetectionManager.configuration = _configuration;
            DetectionManager.globalPixelDimensions = _pixelDimensions;
            // Only a real scale is kept: the legacy PieceDetector reads these settings too
            if (DetectionManager.checkPixelDimensions(_pixelDimensions))
            {
                PlayerPrefsUtility.set(DEVICE_PIXEL_WIDTH, DetectionManager.globalPixelDimensions.x);
                PlayerPrefsUtility.set(DEVICE_PIXEL_HEIGHT, DetectionManager.globalPixelDimensions.y);
            }

            if ( handler == null )
            {
                handler = instance.gameObject.AddComponent<DetectionHandler>();
            }

            if (DetectionManager.initCallback != null) { DetectionManager.initCallback(); };
        }

        private static void checkPixelDimensionsOnline()
        {
            Device device = NorvovelDeviceUtility.getCurrentDevice();

            // Sends the current device's name and resolution; the answer is handled in
            // callbackCheckPixelDimensionsOnline.
            instance.StartCoroutine(ServerDevice.getDevice(device.device, device.widthResolution, device.heightResolution, callbackCheckPixelDimensionsOnline));
        }

        private static void callbackCheckPixelDimensionsOnline(ServerResponse _response)
        {
            Vector2 dimensions = new Vector2(-1, -1);

            // A successful response carrying a Device is handled by its status; a status other
            // than these three publishes nothing and the callback is not called.
            if (_response.state && _response.item is Device)
            {
                Device device = _response.item as Device;

                switch (device.status)
                {
                    case DeviceStatus.Compatible:
                        DetectionManager.setGlobalPixelDimensions(new Vector2(device.pixelWidth, device.pixelHeight), DetectionConfiguration.Online);
                        break;
                    case DeviceStatus.Incompatible:
                        DetectionManager.setGlobalPixelDimensions(dimensions, DetectionConfiguration.Incompatible);
                        break;
                    case DeviceStatus.NotSet:
                        DetectionManager.setGlobalPixelDimensions(dimensions, DetectionConfiguration.NotSet);
                        break;
                }
            }
            else
            {

                // On failure the item is read as a ServerException; code 301 publishes NotSet and
                // starts createDevice for the current device, skipping the fallbacks below.
                ServerException exception = _response.item as ServerException;

				if (exception.code == 301) {
					DetectionManager.setGlobalPixelDimensions (dimensions, DetectionConfiguration.NotSet);
					instance.StartCoroutine(ServerDevice.createDevice(NorvovelDeviceUtility.getCurrentDevice()));
					return;
				}

                // For other errors the fallback order is saved PlayerPrefs first, then the bundled
                // catalogue.
                dimensions = DetectionManager.getPixelDimensionsPlayerPrefs();
                if (DetectionManager.checkPixelDimensions(dimensions))
                {
                    DetectionManager.setGlobalPixelDimensions(dimensions, DetectionConfiguration.PlayerPrefs);
                }
                else
                {
                    dimensions = DetectionManager.getPixelDimensionsLocal();

                    if (DetectionManager.checkPixelDimensions(dimensions))
                    {
                        DetectionManager.setGlobalPixelDimensions(dimensions, DetectionConfiguration.Local);
                    }
                    else
                    {
                        // With no usable source, the error code picks the configuration: no
                        // internet maps to NoInternet, an unreachable server to Timeout, anything
                        // else to Error; dimensions stay (-1,-1).
                        DetectionConfiguration configuration = DetectionConfiguration.Error;

                        switch (exception.code)
                        {
                            case (int)ServerErrorCode.NO_INTERNET:
                                configuration = DetectionConfiguration.NoInternet;
                                break;
                            case (int)ServerErrorCode.SERVER_NOT_REACHABLE:
                                configuration = DetectionConfiguration.Timeout;
                                break;
                        }

                        DetectionManager.setGlobalPixelDimensions(dimensions, configuration);
                    }
                }
            }
        }

        private static Vector2 getPixelDimensionsPlayerPrefs()
        {
            Vector2 dimensions = new Vector2(-1, -1);

            // Both keys must exist; otherwise (-1,-1) is returned so checkPixelDimensions rejects
            // it.
            if (PlayerPrefsUtility.has(DEVICE_PIXEL_WIDTH) && PlayerPrefsUtility.has(DEVICE_PIXEL_HEIGHT))
            {
                dimensions.x = PlayerPrefsUtility.get<float>(DEVICE_PIXEL_WIDTH, -1);
                dimensions.y = PlayerPrefsUtility.get<float>(DEVICE_PIXEL_HEIGHT, -1);
            }

            return dimensions;
        }

        private static Vector2 getPixelDimensionsLocal()
        {
            Vector2 dimensions = new Vector2(-1, -1);
            // Parses the devices text asset on each call; the first entry that isEqual to the
            // current device supplies the dimensions.
            DeviceCollection deviceCollection = JsonUtility.FromJson<DeviceCollection>(instance.devices.text);

            if (deviceCollection.devices.Any())
            {
                Device device = NorvovelDeviceUtility.getCurrentDevice();

                Device localDevice = deviceCollection.devices.FirstOrDefault(d => d.isEqual(device));
                if (localDevice != null)
                {
					dimensions.x = localDevice.pixelWidth;
					dimensions.y = localDevice.pixelHeight;
                }
            }

            return dimensions;
        }

        private static bool checkPixelDimensions(Vector2 _pixelDimensions)
        {
            // Both axes must be strictly positive, which rejects the (-1,-1) unknown value and
            // zero.
            return _pixelDimensions.x > 0 && _pixelDimensions.y > 0;
        }
    }
}
