/*
 * Enums and small records for the central account and setting sync: a login id with its token, a
 * setting path, and a sync progress count.
 */
namespace Contract.Central
{
    public enum IxtelinAppsEnum
    {
        /// <summary>
        /// SYNAPSE3 is 0, so an unset IxtelinAppsEnum field reads as SYNAPSE3.
        /// </summary>
        SYNAPSE3 = 0,
    }

    public enum IxtelinCentralPagesEnum
    {
    }

    public enum SettingSourceEnum
    {
    }

    public enum StatusEnum : uint
    {
        INTERNAL_FAILURE = 1,
    }

    public enum SyncStatusEnum
    {
    }

    public class IxtelinUserInfo
    {
        public string LoginId { get; set; }
        public string Token { get; set; }
    }

    public class SettingDefinitionInfo
    {
        public string Path { get; set; }
    }

    public class SyncProgressEventArgsInfo
    {
        public int CompleteItems { get; set; }
    }
}
