// Stand-in for the Ixtelin Central client (Ixtelin.ActionService), the host program that owns the system tray and the
// feedback page. It records in memory what the library hands it and decides nothing; a test or run can raise an
// item's Clicked (SystemTrayItem.Click) and the client's ExitApp (IxtelinCentralClient.RaiseExitApp).
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Ixtelin.ActionService
{
    public enum IxtelinApps
    {
        Synapse = 0,
    }

    public enum IxtelinCentralPages
    {
    }

    public enum Languages
    {
        zh_CHS = 0,
    }

    public class LanguageInfo
    {
        public Languages Language { get; set; }
    }

    public class AppExitEventArgs : EventArgs
    {
    }

    public class FeedbackData
    {
        public bool IncludeLogs { get; set; }
        public string LogDirectory { get; set; }
        public List<SupplementalItem> SupplementalLogs { get; } = new List<SupplementalItem>();
        public string SupplementalData { get; set; }

        public class SupplementalItem
        {
            public SupplementalItem(string path, string description)
            {
                Path = path;
                Description = description;
            }

            public string Path { get; }
            public string Description { get; }
        }
    }

    public class IxtelinDevice
    {
        public IxtelinDevice(uint productId, byte editionId, uint vendorId, string name, Dictionary<Languages, string> localizedNames)
        {
            ProductId = productId;
            EditionId = editionId;
            VendorId = vendorId;
            Name = name;
            LocalizedNames = localizedNames;
        }

        public uint ProductId { get; }
        public byte EditionId { get; }
        public uint VendorId { get; }
        public string Name { get; }
        public Dictionary<Languages, string> LocalizedNames { get; }
    }

    public class SystemTrayItem
    {
        private readonly List<SystemTrayItem> subItems = new List<SystemTrayItem>();

        public SystemTrayItem(string text, string subText)
        {
            Id = Guid.NewGuid().ToString();
            Text = text;
            SubText = subText;
        }

        public event EventHandler Clicked;

        public string Id { get; }
        public string ParentId { get; private set; }
        public string Text { get; set; }
        public string SubText { get; set; }
        public Color Color { get; set; }
        public Image DisplayImage { get; set; }

        public void AddSubItem(SystemTrayItem item)
        {
            item.ParentId = Id;
            subItems.Add(item);
        }

        public void RemoveSubItem(string id)
        {
            subItems.RemoveAll(x => x.Id == id);
        }

        public IEnumerable<SystemTrayItem> ListSubItems()
        {
            return subItems.ToArray();
        }

        /// <summary>
        /// What the tray does when the user clicks this item.
        /// </summary>
        public void Click()
        {
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SystemTrayRoot
    {
        private readonly List<SystemTrayItem> items = new List<SystemTrayItem>();

        public SystemTrayRoot(IxtelinApps app)
        {
            App = app;
        }

        public IxtelinApps App { get; }
        public string LaunchPath { get; set; }

        public void AddItem(SystemTrayItem item)
        {
            items.Add(item);
        }

        public void RemoveItem(string id)
        {
            items.RemoveAll(x => x.Id == id);
        }

        public IEnumerable<SystemTrayItem> GetItems()
        {
            return items.ToArray();
        }
    }

    public class IxtelinCentralClient : IDisposable
    {
        public IxtelinCentralClient(string sid)
        {
            Sid = sid;
            Connected = this;
        }

        /// <summary>
        /// The client that last connected to Central.
        /// </summary>
        public static IxtelinCentralClient Connected { get; private set; }

        public event EventHandler<AppExitEventArgs> ExitApp;

        public string Sid { get; }
        public SystemTrayRoot SystemTray { get; private set; }
        public List<IxtelinDevice> FeedbackDevices { get; } = new List<IxtelinDevice>();
        public Dictionary<IxtelinApps, FeedbackData> FeedbackTemplates { get; } = new Dictionary<IxtelinApps, FeedbackData>();
        public List<IxtelinApps> FeedbackPagesShown { get; } = new List<IxtelinApps>();
        public List<IxtelinCentralPages> PagesShown { get; } = new List<IxtelinCentralPages>();
        public bool IsDisposed { get; private set; }

        public void SetSystemTray(SystemTrayRoot root)
        {
            SystemTray = root;
        }

        public void SetFeedbackTemplate(IxtelinApps app, FeedbackData data)
        {
            FeedbackTemplates[app] = data;
        }

        public void AddFeedbackDevice(IxtelinDevice device)
        {
            FeedbackDevices.Add(device);
        }

        public void RemoveFeedbackDevice(IxtelinDevice device)
        {
            FeedbackDevices.RemoveAll(x => x.ProductId == device.ProductId && x.EditionId == device.EditionId);
        }

        public void ClearFeedbackDevices()
        {
            FeedbackDevices.Clear();
        }

        public void ShowFeedbackPage(IxtelinApps app)
        {
            FeedbackPagesShown.Add(app);
        }

        public void ShowPage(IxtelinCentralPages page)
        {
            PagesShown.Add(page);
        }

        /// <summary>
        /// What Central does when the user exits the app from the tray.
        /// </summary>
        public void RaiseExitApp()
        {
            ExitApp?.Invoke(this, new AppExitEventArgs());
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
