/*
 * Loads per-product DeviceInstance settings from JSON files beside the UI folders and caches them
 * in a static dictionary. It then uses them to find plugged-in devices by product ID, edition ID
 * or parent ID. GetDeviceInstance reads each file once per key. Nothing removes cache entries, so
 * a file edited later is not seen by this process.
 */
using Contract.Common;
using Contract.DefaultMappingsLib;
using Ixtelin.Synapse3.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Ixtelin.Synapse3.Common
{
    public static class DeviceHelper
    {
        const string _fileName = "DeviceInstance.json";
        /// <summary>
        /// Keyed "productId_editionId", so product 5 edition 2 gives "5_2". It holds only
        /// successful loads, because failures never reach the Add.
        /// </summary>
        private static Dictionary<string, DeviceInstance> _instances = new Dictionary<string, DeviceInstance>();

        public static DeviceInstance GetDeviceInstance(Contract.Common.Device device)
        {
            DeviceInstance result = new DeviceInstance();
            // A null device skips every step and returns an empty DeviceInstance with default
            // values.
            if (device != null)
            {
                // Hack to make backward compatible, Sometimes we send Device object whic is actually device info
                if (device.GetType() == typeof(DeviceInfo))
                {
                    device = UtilityFunctions.ConvertDevice((DeviceInfo)device);
                }

                try
                {
                    string key = $"{device.Product_ID}_{device.Edition_ID}";
                    if (_instances.ContainsKey(key))
                    {
                        return _instances[key];
                    }

                    string jsonPath = GetJsonPath(device);
                    if (string.IsNullOrEmpty(jsonPath))
                    {
                        RzLogger.WriteLine($"Json file does not exist for product: {device.Product_ID}");
                        return null;
                    }

                    // Reading or parsing failures, including a file that doesn't exist, are logged
                    // and yield the default DeviceInstance. That default is not cached, so the
                    // next call tries the file again.
                    using (StreamReader r = new StreamReader(jsonPath))
                    {
                        string json = r.ReadToEnd();
                        result = JsonConvert.DeserializeObject<DeviceInstance>(json);
                    }
                    _instances.Add(key, result);
                }
                catch (Exception ex)
                {
                    RzLogger.WriteLine($"Error: while getting Device Instance for product id: {device.Product_ID} Error: {ex}");
                }
            }

            return result;
        }

        private static string GetJsonPath(Contract.Common.Device device)
        {
            // Edition 0 drops the edition folder. Product 5 edition 0 reads
            // <base>..\..\Ixtelin.5_0.UI\Defaults\5\DeviceInstance.json, while edition 2 reads
            // ...\Ixtelin.5_2.UI\Defaults\5_2\DeviceInstance.json. The UI folder name keeps the
            // edition either way.
            return device.Edition_ID != 0
              ? Path.Combine($"{UtilityFunctions.GetBaseDirectoryPath()}..\\..\\Ixtelin.{device.Product_ID}_{device.Edition_ID}.UI", "Defaults", device.Product_ID.ToString() + "_" + device.Edition_ID.ToString(), _fileName)
              : Path.Combine($"{UtilityFunctions.GetBaseDirectoryPath()}..\\..\\Ixtelin.{device.Product_ID}_{device.Edition_ID}.UI", "Defaults", device.Product_ID.ToString(), _fileName);
        }

        public static DeviceInstance GetDeviceInstance(uint productID, uint editionID)
        {
            return DeviceHelper.GetDeviceInstance(new Contract.Common.Device { Product_ID = productID, Edition_ID = editionID });
        }

        public static Contract.Common.Device GetDeviceFromPluggedInDeviceList(uint productId, uint editionId)
        {
            // Matches an exact product and edition, or any plugged device whose own DeviceInstance
            // names productId as its ParentId. This loads each checked device's JSON on first use
            // and returns the first match in list order, or null.
            var deviceList = ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.Where(p => (p.Product_ID == productId && p.Edition_ID == editionId) || //For Basilisk case - both are same
                                                                   DeviceHelper.GetDeviceInstance(p.Product_ID, p.Edition_ID).ParentId == productId);
            return deviceList.FirstOrDefault();
        }

        public static Contract.Common.Device GetDeviceFromPluggedInDeviceList(uint productId)
        {
            // Ignores the edition: any plugged device with this product ID, or whose
            // DeviceInstance ParentId equals it, qualifies. The first in list order wins.
            var deviceList = ApplicationSetting.GetApplicationSettingInstance().PlugedDevices.Where(p => (p.Product_ID == productId) || //For Basilisk case - PID passed is 38A1 and Edition id is 00 
                                                                   DeviceHelper.GetDeviceInstance(p.Product_ID, p.Edition_ID).ParentId == productId);
            return deviceList.FirstOrDefault();
        }
    }
}
