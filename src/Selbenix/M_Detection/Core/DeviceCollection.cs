/*
 * Serializable wrapper so JsonUtility can read an object holding a device list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Selbenix.M_Detection.Core
{
    [Serializable]
    public class DeviceCollection
    {
        public List<Device> devices;
    }
}
