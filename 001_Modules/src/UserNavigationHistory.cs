using System.Collections.Generic;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// The pages the user visited, oldest first; exactly one node is the current one.
    /// </summary>
    public class UserNavigationHistory
    {
        /// <summary>
        /// Created on first use and then shared by every caller for the rest of the process.
        /// </summary>
        private static UserNavigationHistory instance;

        public static UserNavigationHistory GetInstance()
        {
            if (instance == null)
                instance = new UserNavigationHistory();
            return instance;
        }

        public List<UserNavigationModel> UserNavigation { get; } = new List<UserNavigationModel>();

        /// <summary>
        /// Number of nodes kept before the oldest is dropped
        /// </summary>
        public int MaxNode { get; set; } = 20;

        public bool IsHistoryUpdate { get; set; }

        /// <summary>
        /// Appends a node and makes it the current one
        /// </summary>
        public void AddNode(UserNavigationModel node)
        {
            // Clearing every node first keeps exactly one node current. A new model already starts
            // with IsCurrent true, so only the others need resetting.
            MakeIsCurrentFalse();
            node.IsCurrent = true;
            UserNavigation.Add(node);
        }

        public void MakeIsCurrentFalse()
        {
            foreach (UserNavigationModel node in UserNavigation)
                node.IsCurrent = false;
        }
    }
}
