/*
 * Finds a device's resource assemblies by its product and edition IDs.
 */
using System.IO;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Locates the per-device resource assemblies, Ixtelin.Synapse3_{product}_{edition}.Resources.dll.
    /// </summary>
    public static class ResourceHelper
    {
        public static string[] GetResourceDirectory(Contract.Common.Device device)
        {
            uint productId;
            uint editionId;
            GetDeviceDeatils(device, out productId, out editionId);
            // Product 5 and edition 1 look for Ixtelin.Synapse3_5_1.Resources.dll in every folder
            // under two levels above the base directory; all matches are returned, or an empty
            // array when there are none.
            return Directory.GetFiles(UtilityFunctions.GetBaseDirectoryPath() + "..\\..\\", "Ixtelin.Synapse3_" + productId + "_" + editionId + ".Resources.dll", SearchOption.AllDirectories);
        }

        public static void GetDeviceDeatils(Contract.Common.Device device, out uint productId, out uint editionId)
        {
            productId = device.Product_ID;
            editionId = device.Edition_ID;
        }
    }
}
