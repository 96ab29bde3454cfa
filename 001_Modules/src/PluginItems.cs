/*
 * Downloads a plugin preview image into the local PluginImages folder and returns the local path
 * it chose. The base URL comes from the plugin_images_url app setting, with a built-in fallback
 * when that setting is absent. The file name joins product, edition and layout, and thumbnails get
 * a _selector suffix. The path is returned whether or not a file was written, so callers must
 * check that the file exists.
 */
using Ixtelin.Synapse3.Logging;
using System;
using System.Configuration;
using System.IO;
using System.Net;

namespace Ixtelin.Synapse3.Common
{
    public class PluginItems
    {
        private static readonly string WEB_API_URL = ConfigurationManager.AppSettings["plugin_images_url"] ?? "http://plugin-images.example/";
        /// <summary>
        /// The placeholders match the PID, EDITIONID and LAYOUT properties of the tokens object
        /// passed to StringHelper.FormatWith. The local path is built separately by concatenation,
        /// so both must be kept in step.
        /// </summary>
        private string smallImageTemplate = "{PID}_{EDITIONID}_{LAYOUT}_selector.png";
        private string largeImageTemplate = "{PID}_{EDITIONID}_{LAYOUT}.png";
        private string pluginImagesDirectory = "";

        public PluginItems()
        {
        }

        /// <summary>
        /// A type of exactly "thumbnail" picks the small selector image, and any other value, null
        /// included, picks the large one. For example, product 12, edition 3 and layout en as a
        /// thumbnail give ../PluginImages/12_3_en_selector.png. The path is relative, so it
        /// resolves against the process's current directory.
        /// </summary>
        public string getPluginImage(string productId, string editionId, string layout, string type)
        {
            string filepath = "";
            try
            {
                var tokens = new { PID = productId, EDITIONID = editionId, LAYOUT = layout };

                string imageUrl = "";
                if (type == "thumbnail")
                {
                    filepath = @"../PluginImages/" + productId + "_" + editionId + "_" + layout + "_selector.png";
                    imageUrl = WEB_API_URL + StringHelper.FormatWith(smallImageTemplate, tokens);
                }
                else
                {
                    filepath = @"../PluginImages/" + productId + "_" + editionId + "_" + layout + ".png";
                    imageUrl = WEB_API_URL + StringHelper.FormatWith(largeImageTemplate, tokens);
                }

                // GetResponse throws for error statuses such as 404; that lands in the catch,
                // which still returns filepath with no file written.
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(imageUrl);

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {

                    // check status code = 200, 301 or 302 (OK, Moved Permanently, or Found)
                    // check content type headers to make sure the file is an image
                    if ((response.StatusCode == HttpStatusCode.OK ||
                        response.StatusCode == HttpStatusCode.Moved ||
                        response.StatusCode == HttpStatusCode.Redirect) &&
                         response.ContentType.StartsWith("image", StringComparison.OrdinalIgnoreCase))
                    {
                        using (Stream ins = response.GetResponseStream())
                        {
                            using (Stream outs = File.Create(filepath))
                            {
                                byte[] buffer = new byte[4096];
                                int bytesRead;
                                // Copies in 4096-byte chunks until Read returns 0; the last write
                                // of 0 bytes does nothing. File.Create above replaces any existing
                                // file of the same name.
                                do
                                {
                                    bytesRead = ins.Read(buffer, 0, buffer.Length);
                                    outs.Write(buffer, 0, bytesRead);
                                } while (bytesRead != 0);
                            }
                        }
                    }
                }

                return filepath;
            }
            catch (Exception e)
            {
                // Logs the failure with the name of the current device from the application
                // settings, then returns the planned path anyway.
                RzLogger.WriteLogs("Device Name: " + ApplicationSetting.GetApplicationSettingInstance().CurrentDevice.Name + Environment.NewLine + "Exception: " + Environment.NewLine + e.ToString());
                return filepath;
            }
        }
    }
}
