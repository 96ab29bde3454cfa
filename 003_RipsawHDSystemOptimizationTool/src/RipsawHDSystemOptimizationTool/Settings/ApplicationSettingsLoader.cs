/*
 * Keeps ApplicationSetting.txt under the UI settings path in step with the ApplicationSettings
 * singleton. On load it creates the file with default values if it is missing, and replaces it if
 * it cannot be parsed. It then deserializes the file's contents into the singleton. UpdateSetting
 * goes the other way: it writes the current singleton back out as indented JSON.
 */
using Newtonsoft.Json;
using Ixtelin.Synapse3.Common;
using Ixtelin.Synapse3.Logging;
using System;
using System.IO;

namespace Ixtelin.RipsawHDSystemOptimizationTool
{
    internal class ApplicationSettingsLoader
    {
        /// <summary>
        /// This is called once at startup. It leaves ApplicationSettings._instance as it was when
        /// the file cannot be repaired, and it replaces it otherwise.
        /// </summary>
        public static void GetApplicationSettings()
        {
            string applicationSettingPath = UtilityFunctions.GetUISettingsPath() + "\\ApplicationSetting.txt";
            RzLogger.WriteLine("Base Directory Path : " + applicationSettingPath);
            if (!File.Exists(applicationSettingPath))
            {
                RzLogger.WriteLine("ApplicationSetting.txt does not exist, Tool will create file with default values");
                CreateDefaultAppSetting(applicationSettingPath);
            }
            // This runs even right after a fresh default file has been written, so a file that was
            // just created is checked too.
            if (!IsAppSettingsContentValid(applicationSettingPath))
            {
                try
                {
                    // If the delete or the rewrite throws, the method returns before reading. The
                    // singleton then falls back to defaults the first time
                    // GetApplicationSettingInstance is called.
                    File.Delete(applicationSettingPath);
                    CreateDefaultAppSetting(applicationSettingPath);
                }
                catch (Exception e)
                {
                    RzLogger.WriteLogs(e.Message);
                    return;
                }
            }
            using (FileStream fs = new FileStream(applicationSettingPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (StreamReader sr = new StreamReader(applicationSettingPath))
                {
                    string applicationSetting = sr.ReadToEnd();
                    RzLogger.FunctionExecutionTimeLog("Get/Set Application Settings");
                    // Properties missing from the file keep their constructor defaults, and extra
                    // properties are ignored by Newtonsoft's default settings.
                    ApplicationSettings._instance = JsonConvert.DeserializeObject<ApplicationSettings>(applicationSetting);
                    return;
                }
            }
        }

        /// <summary>
        /// This returns false both when deserialization gives no object, such as for the JSON
        /// literal null, and when reading or parsing throws, for example on malformed JSON.
        /// </summary>
        private static bool IsAppSettingsContentValid(string filePath)
        {
            try
            {
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    using (StreamReader sr = new StreamReader(filePath))
                    {
                        var settingsContent = sr.ReadToEnd();
                        var settings = JsonConvert.DeserializeObject<ApplicationSettings>(settingsContent);
                        if (settings == null)
                        {
                            RzLogger.WriteLine("ApplicationSetting cannot be deserialized properly so just deleting and creating a default app setting file");
                            return false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                RzLogger.WriteLogs(e.Message);
                // Something went wrong.
                return false;
            }

            // Pass.
            return true;
        }

        /// <summary>
        /// This creates the parent directory when needed and writes compact JSON,
        /// `{"CPUBoosterChecked":false,"RestoreSettingChecked":true}`, since the static _instance
        /// field is not serialized.
        /// </summary>
        private static void CreateDefaultAppSetting(string FilePath)
        {
            string defaultPath = Path.GetDirectoryName(FilePath);
            if (!Directory.Exists(defaultPath))
            {
                Directory.CreateDirectory(defaultPath);
            }
            var defaultSettings = new ApplicationSettings();
            string jsonString = JsonConvert.SerializeObject(defaultSettings);
            File.WriteAllText(FilePath, jsonString);
        }

        /// <summary>
        /// This serializes the current singleton, creating a default one first if none exists, and
        /// overwrites the file. Write errors are only logged, so a failed save leaves the old file
        /// in place.
        /// </summary>
        public static void UpdateSetting()
        {
            try
            {
                string applicationSettingPath = UtilityFunctions.GetUISettingsPath() + "\\ApplicationSetting.txt";
                string output = JsonConvert.SerializeObject(ApplicationSettings.GetApplicationSettingInstance(), Newtonsoft.Json.Formatting.Indented);

                if (!string.IsNullOrEmpty(output))
                {
                    File.WriteAllText(applicationSettingPath, output);
                }
            }
            catch (Exception e)
            {
                RzLogger.WriteLogs(e.Message);
            }
        }
    }
}
