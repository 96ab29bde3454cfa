/*
 * Keeps one shared SignalR connection to a hub named ChromaBroadcasterHub and re-raises its status
 * pushes as a .NET event. It also declares the enums and interfaces shared for button assignments,
 * lighting effects, device regions and views. The client is a lazily created singleton:
 * construction builds a HubConnectionHelper, creates the hub proxy, subscribes to the status push
 * and hooks the connection's Closed event, but does not call Start, so a caller must. Start clears
 * a stop flag and Stop sets it, and the Closed handler reads that flag to decide between staying
 * down and rebuilding and restarting the whole connection. Many enums attach a
 * DescriptionAttribute label to each member, and several fix explicit values that differ from
 * declaration order or from their label text.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Controls;
using Microsoft.AspNet.SignalR.Client;
using Ixtelin.Synapse3.Common.UIDeviceComm;
using Ixtelin.Synapse3.Logging;

namespace Ixtelin.Synapse3.Common.UIDeviceComm
{
    /// <summary>
    /// Singleton hub client; every caller shares one connection, and the one public event survives
    /// reconnects because the connection objects behind it are replaced.
    /// </summary>
    public class ChromaBroadcasterHubClient : IHubClient
    {
        /// <summary>
        /// Raised with each status object the hub pushes. Because it lives on the singleton rather
        /// than on the connection, subscribers stay attached when Connection_Closed rebuilds the
        /// connection.
        /// </summary>
        public event Action<Contract.ChromaBroadcasterLib.ChromaBroadcasterStatus> OnChromaBroadcasterStatusChanged;

        /// <summary>
        /// Created on the first call to Instance and kept afterwards; no code here resets it.
        /// </summary>
        private static ChromaBroadcasterHubClient instance = null;
        /// <summary>
        /// Replaced by InitConnection on every reconnect; Connection_Closed disposes the previous
        /// one first.
        /// </summary>
        private HubConnectionHelper hub = null;
        /// <summary>
        /// A proxy belongs to one connection, so it is recreated together with hub in
        /// InitConnection.
        /// </summary>
        private IHubProxy hubProx = null;
        /// <summary>
        /// Set by Stop and cleared by Start; Connection_Closed reads it to tell a requested stop
        /// from a dropped connection.
        /// </summary>
        private bool stopRequested = false;

        /// <summary>
        /// Lazily creates the single instance, so the first call also runs InitConnection; the
        /// connection is still idle until Start is called.
        /// </summary>
        public static ChromaBroadcasterHubClient Instance()
        {
            if (instance == null)
                instance = new ChromaBroadcasterHubClient();
            return instance;
        }

        /// <summary>
        /// Private so Instance is the only way to obtain the client.
        /// </summary>
        private ChromaBroadcasterHubClient()
        {
            InitConnection();
        }

        /// <summary>
        /// Handles Closed, which fires both after Stop and after an unplanned drop. Being async
        /// void, any exception escaping it would go to the thread's context rather than to a
        /// caller, so the body catches and logs everything.
        /// </summary>
        private async void Connection_Closed()
        {
            // A requested Stop has set the flag, so no reconnect is attempted.
            if (stopRequested)
                return;

            try
            {
                // Reconnects only while the installed optional modules include one whose Name
                // equals IXTELIN_CHROMABROADCASTER_MODULE; otherwise the client stays
                // disconnected.
                if (!ApplicationSetting.GetApplicationSettingInstance().OptionalInstalledModules.Any(x => x.Name.Equals(Constants.IXTELIN_CHROMABROADCASTER_MODULE)))
                    return;

                // The closed connection is not restarted in place: the old helper is disposed and
                // InitConnection builds a fresh connection, proxy, push subscription and Closed
                // hook before Start. If that Start fails it logs and returns false, and this
                // handler does not retry on its own.
                hub?.Dispose();
                RzLogger.WriteLine("ChromaBroadcasterHubClient Connection_Closed: Disconnected, retrying to reconnect...");
                InitConnection();
                await Start();
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine(string.Format("ChromaBroadcasterHubClient Connection_Closed: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds and wires a new connection without starting it. The hub name and the pushed
        /// method name are strings that must match the server side exactly, or no status updates
        /// arrive.
        /// </summary>
        private void InitConnection()
        {
            hub = new HubConnectionHelper();
            hubProx = hub.Connection.CreateHubProxy("ChromaBroadcasterHub");
            hubProx.On<Contract.ChromaBroadcasterLib.ChromaBroadcasterStatus>("OnChromaBroadcasterStatusChanged", args => OnChromaBroadcasterStatusUpdated(args));
            // Each rebuilt connection gets this same handler, which is what lets a second drop
            // trigger another reconnect.
            hub.Connection.Closed += Connection_Closed;
        }

        /// <summary>
        /// Logs the pushed status through its string form and forwards it; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        private void OnChromaBroadcasterStatusUpdated(Contract.ChromaBroadcasterLib.ChromaBroadcasterStatus args)
        {
            RzLogger.WriteLine("OnChromaBroadcasterStatusUpdated : " + args);
            OnChromaBroadcasterStatusChanged?.Invoke(args);
        }

        /// <summary>
        /// Connects the current hub connection. Returns true only when Connection.Start completes
        /// without throwing; any exception is logged and turned into false, so callers never see
        /// it.
        /// </summary>
        public async Task<bool> Start()
        {
            bool started = false;
            try
            {
                // Cleared before connecting so a later drop of this connection triggers a
                // reconnect, even after an earlier Stop.
                stopRequested = false;
                await hub.Connection.Start();
                started = true;
                RzLogger.WriteLine("ChromaBroadcasterHubClient: Started");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine(ex.Message);
            }
            return started;
        }

        /// <summary>
        /// Stops the current connection; returns false only if Connection.Stop throws, after
        /// logging the message.
        /// </summary>
        public bool Stop()
        {
            bool stopped = false;
            try
            {
                // Set before calling Stop so the Closed event that follows finds it true and does
                // not rebuild the connection.
                stopRequested = true;
                hub.Connection.Stop();
                stopped = true;
                RzLogger.WriteLine("ChromaBroadcasterHubClient: Stopped");
            }
            catch (Exception ex)
            {
                RzLogger.WriteLine(ex.Message);
            }
            return stopped;
        }

        /// <summary>
        /// Synchronous form of Start for IHubClient callers. Running the async Start through
        /// Task.Run lets its awaits resume on thread-pool threads, so blocking on GetResult does
        /// not wait on a synchronization context the blocked caller holds, such as a UI thread.
        /// Start swallows exceptions, so this returns false rather than throwing.
        /// </summary>
        bool IHubClient.Start()
        {
            return Task.Run(() => Start()).GetAwaiter().GetResult();
        }
    }
}

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Kinds of action a button can be assigned, with upper-case labels and values 0 to 16 without
    /// gaps. ToString gives the member name, so a label must be read from the field's
    /// DescriptionAttribute by reflection, as with every described enum here.
    /// </summary>
    public enum AssignmentType
    {
        [Description("DEFAULT")]
        Default = 0,
        [Description("SWITCH PROFILE")]
        SwitchProfile = 1,
        [Description("SWITCH KEYMAP")]
        SwitchKeymap = 2,
        [Description("SWITCH LIGHTING")]
        SwitchLighitng = 3,
        [Description("KEYBOARD FUNCTION")]
        KeyboardFunction = 4,
        [Description("MOUSE FUNCTION")]
        MouseFunction = 5,
        [Description("SENSITIVITY")]
        Sensitivity = 6,
        [Description("MACRO")]
        Macro = 7,
        [Description("LAUNCH PROGRAM")]
        LaunchProgram = 8,
        [Description("MULTIMEDIA")]
        Multimedia = 9,
        [Description("WINDOWS 8 CHARMS")]
        Windows8Charms = 10,
        [Description("WINDOWS SHORTCUTS")]
        WindowsShortcuts = 11,
        [Description("DISABLE")]
        Disable = 12,
        [Description("IXTELIN HYPERSHIFT")]
        Hypershift = 13,
        [Description("INTER-DEVICE")]
        InterDevice = 14,
        [Description("TEXT FUNCTION")]
        TextFunction = 15,
        [Description("JOYSTICK")]
        Joystick = 16,
    }

    /// <summary>
    /// Button identifiers whose labels mostly repeat the member name, except digit and symbol keys:
    /// One = 20 is labelled "1" and Dash = 30 "-". Button5 = 2 comes before Button4 = 3, so sorting
    /// by value does not follow the names.
    /// </summary>
    public enum ButtonKeyType
    {
        [Description("Next")]
        Next = 0,
        [Description("Previous")]
        Previous = 1,
        [Description("Button5")]
        Button5 = 2,
        [Description("Button4")]
        Button4 = 3,
        [Description("Button6")]
        Button6 = 4,
        [Description("Button7")]
        Button7 = 5,
        [Description("LeftClick")]
        LeftClick = 6,
        [Description("RightClick")]
        RightClick = 7,
        [Description("ScrollClick")]
        ScrollClick = 8,
        [Description("ScrollUp")]
        ScrollUp = 9,
        [Description("ScrollDown")]
        ScrollDown = 10,
        [Description("MouseButton4")]
        MouseButton4 = 11,
        [Description("MouseButton5")]
        MouseButton5 = 12,
        [Description("SensitivityStageDown")]
        SensitivityStageDown = 13,
        [Description("SensitivityStageUp")]
        SensitivityStageUp = 14,
        [Description("SensitivityClutch")]
        SensitivityClutch = 15,
        [Description("ScrollLeft")]
        ScrollLeft = 16,
        [Description("ScrollRight")]
        ScrollRight = 17,
        [Description("MouseButton6")]
        MouseButton6 = 18,
        [Description("MouseButton7")]
        MouseButton7 = 19,
        [Description("1")]
        One = 20,
        [Description("2")]
        Two = 21,
        [Description("3")]
        Three = 22,
        [Description("4")]
        Four = 23,
        [Description("5")]
        Five = 24,
        [Description("6")]
        Six = 25,
        [Description("7")]
        Seven = 26,
        [Description("8")]
        Eight = 27,
        [Description("9")]
        Nine = 28,
        [Description("0")]
        Zero = 29,
        [Description("-")]
        Dash = 30,
        [Description("=")]
        Equality = 31,
        [Description("M1")]
        M1 = 32,
        [Description("M2")]
        M2 = 33,
        [Description("M3")]
        M3 = 34,
        [Description("M4")]
        M4 = 35,
        [Description("M5")]
        M5 = 36,
        [Description("MEDIA_PREV")]
        MEDIA_PREV = 37,
        [Description("MEDIA_PAUSE_PLAY")]
        MEDIA_PAUSE_PLAY = 38,
        [Description("MEDIA_NEXT")]
        MEDIA_NEXT = 39,
        [Description("DIAL_LEFT_ROTATION")]
        DIAL_LEFT_ROTATION = 40,
        [Description("DIAL_CLICK")]
        DIAL_CLICK = 41,
        [Description("DIAL_RIGHT_ROTATION")]
        DIAL_RIGHT_ROTATION = 42,
    }

    /// <summary>
    /// SelectedTab and SelectedGrid are set-only, so code holding only this interface can push
    /// those values but cannot read them back; the other members are read-write.
    /// </summary>
    public interface CommonNavigationalPropertiesInterface
    {
        bool IsMouseDown { get; set; }
        bool IsMouseUp { get; set; }
        int SelectedTab { set; }
        int IsBackForward { get; set; }
        bool IsFirstRun { get; set; }
        string SelectedGrid { set; }
    }

    /// <summary>
    /// Disabled = 4 follows the four directions, so a default value of this enum is Up, not
    /// Disabled.
    /// </summary>
    public enum DPADAssignmentTypeEnum
    {
        [Description("Up")]
        Up = 0,
        [Description("Down")]
        Down = 1,
        [Description("Left")]
        Left = 2,
        [Description("Right")]
        Right = 3,
        [Description("Disabled")]
        Disabled = 4,
    }

    /// <summary>
    /// Invalid = 0 is what an unset field of this type holds by default.
    /// </summary>
    public enum DeviceCategoryEnum
    {
        Invalid = 0,
        HeadSet = 1,
        Speaker = 2,
    }

    /// <summary>
    /// Single-member enum, so its only value is also its default.
    /// </summary>
    public enum DisableAssignmentType
    {
        [Description("Disable")]
        Disable = 0,
    }

    /// <summary>
    /// Byte-backed so each command fits in one byte; None = 0 is also the value of a zero byte.
    /// </summary>
    public enum EPipeCommands : byte
    {
        None = 0,
        Show = 1,
        Hide = 2,
        Close = 3,
    }

    /// <summary>
    /// The first four values are linear directions and the last two rotations.
    /// </summary>
    public enum EffectDirection
    {
        Left = 0,
        Right = 1,
        Up = 2,
        Down = 3,
        Clockwise = 4,
        AntiClockwise = 5,
    }

    public enum EffectDuration
    {
        [Description("Short")]
        Short = 0,
        [Description("Medium")]
        Medium = 1,
        [Description("Long")]
        Long = 2,
    }

    /// <summary>
    /// Pairs with EffectPlaybackStart; Never = 0 is the default end.
    /// </summary>
    public enum EffectPlaybackEnd
    {
        [Description("Never")]
        Never = 0,
        [Description("After one cycle")]
        OneCycle = 1,
        [Description("On key press")]
        OnKeyPress = 2,
    }

    public enum EffectPlaybackStart
    {
        [Description("Auto")]
        Auto = 0,
        [Description("On key press")]
        OnKeyPress = 1,
    }

    /// <summary>
    /// None is 9, not 0, so a default-initialised EffectType is Breathing rather than None.
    /// </summary>
    public enum EffectType
    {
        [Description("Breathing")]
        Breathing = 0,
        [Description("Reactive")]
        Reactive = 1,
        [Description("Ripple")]
        Ripple = 2,
        [Description("Spectrum Cycling")]
        Spectrum = 3,
        [Description("Starlight")]
        Starlight = 4,
        [Description("Static")]
        Static = 5,
        [Description("Wave")]
        Wave = 6,
        [Description("Fire")]
        Fire = 7,
        [Description("AudioMeter")]
        AudioMeter = 8,
        [Description("None")]
        None = 9,
    }

    public enum GamePopUpMode
    {
        NORMAL = 0,
        EXES = 1,
        EDIT = 2,
    }

    /// <summary>
    /// Numeric order does not follow the names: DKM_M_02 = 7 comes before DKM_M_01 = 8, and
    /// ScrollLeft and ScrollRight sit at 23 and 24 after the DKM_ keys.
    /// </summary>
    public enum HardwareKeyType
    {
        [Description("LeftClick")]
        LeftClick = 0,
        [Description("RightClick")]
        RightClick = 1,
        [Description("ScrollButton")]
        ScrollButton = 2,
        [Description("ScrollUp")]
        ScrollUp = 3,
        [Description("ScrollDown")]
        ScrollDown = 4,
        [Description("Button4")]
        Button4 = 5,
        [Description("Button5")]
        Button5 = 6,
        [Description("DKM_M_02")]
        DKM_M_02 = 7,
        [Description("DKM_M_01")]
        DKM_M_01 = 8,
        [Description("DKM_M_03")]
        DKM_M_03 = 9,
        [Description("DKM_M_04")]
        DKM_M_04 = 10,
        [Description("DKM_M_05")]
        DKM_M_05 = 11,
        [Description("Button6")]
        Button6 = 12,
        [Description("Button7")]
        Button7 = 13,
        [Description("DKM_SB_02")]
        DKM_SB_02 = 14,
        [Description("DKM_FN")]
        DKM_FN = 15,
        [Description("DKM_GAME")]
        DKM_GAME = 16,
        [Description("DKM_RZR")]
        DKM_RZR = 17,
        [Description("DKM_MACRO")]
        DKM_MACRO = 18,
        [Description("DKM_DISP_INT_EXT")]
        DKM_DISP_INT_EXT = 19,
        [Description("DKM_DISP_BRIGHT_UP")]
        DKM_DISP_BRIGHT_UP = 20,
        [Description("DKM_DISP_BRIGHT_DOWN")]
        DKM_DISP_BRIGHT_DOWN = 21,
        [Description("DKM_BACKLIGHT_BRIGHT_UP")]
        DKM_BACKLIGHT_BRIGHT_UP = 22,
        [Description("ScrollLeft")]
        ScrollLeft = 23,
        [Description("ScrollRight")]
        ScrollRight = 24,
        [Description("DKM_KBMK_01")]
        DKM_KBMK_01 = 25,
        [Description("DKM_KBMK_02")]
        DKM_KBMK_02 = 26,
        [Description("DKM_KBMK_03")]
        DKM_KBMK_03 = 27,
        [Description("DKM_KBMK_04")]
        DKM_KBMK_04 = 28,
    }

    /// <summary>
    /// Values are ordinals 0 to 11 while the labels hold other numbers: Thirty = 0 is labelled "30"
    /// and FOrtyFive = 10 is labelled "45". The labels skip from 39 to 45, so the label number must
    /// be read from the attribute, not computed from the value.
    /// </summary>
    public enum HardwareKeyTypeHID_ID
    {
        [Description("30")]
        Thirty = 0,
        [Description("31")]
        ThirtyOne = 1,
        [Description("32")]
        ThirtyTwo = 2,
        [Description("33")]
        ThirtyThree = 3,
        [Description("34")]
        ThirtyFour = 4,
        [Description("35")]
        ThirtyFive = 5,
        [Description("36")]
        ThirtySix = 6,
        [Description("37")]
        ThirtySeven = 7,
        [Description("38")]
        ThirtyEight = 8,
        [Description("39")]
        ThirtyNine = 9,
        [Description("45")]
        FOrtyFive = 10,
        [Description("46")]
        FortySix = 11,
    }

    /// <summary>
    /// Single member whose value 0 differs from its label "7".
    /// </summary>
    public enum HardwareKeyTypeHID_Page
    {
        [Description("7")]
        Seven = 0,
    }

    public enum HeadsetRegionsTypes
    {
        All = 0,
        LeftCup = 1,
        RightCup = 2,
    }

    public enum HyperShiftAssignmentType
    {
        [Description("Ixtelin Hypershift")]
        HyperShift = 0,
    }

    /// <summary>
    /// GetAllActiveAsync and SetAsync return void, so callers cannot await them or see their errors
    /// through this interface; only GetByDeviceHandleAsync returns a Task, looked up by a long
    /// handle.
    /// </summary>
    public interface IAudioActiveMicNoiseCancellationClient
    {
        void GetAllActiveAsync();
        Task<Contract.Audio.ActiveMicNoiseCancellationLib.ActiveMicNoiseCancellation> GetByDeviceHandleAsync(long handle);
        void SetAsync(Contract.Audio.ActiveMicNoiseCancellationLib.ActiveMicNoiseCancellation item);
    }

    /// <summary>
    /// Many members take the data context as plain object, so implementers must cast it to their
    /// own type; GetUserContrl returns the WPF UserControl that hosts the view.
    /// </summary>
    public interface ICustomizeView
    {
        void AssignmentBinding();
        void SetDataContext(object objDataContext);
        void ClearProfileList();
        object GetDeviceObject();
        void AddProfileInProfileList(Contract.Common.Profile objProfile, object datacontext);
        void SetProfileOnProfileChangeMapping(Guid profileID, object datacontext);
        void SetIsFromMacro(bool isFromMacro, object datacontext);
        bool GetIsFromMacro(object datacontext);
        object GetSetButtonGroup(object datacontext);
        void SetMacroName(string MacroName);
        string GetButtonActionName(object datacontext);
        void SetIsDual(bool isDual, object datacontext);
        void SetSelectedProfile(Contract.Common.Profile objProfile, object datacontext);
        Contract.Common.Profile GetSelectedProfile();
        UserControl GetUserContrl();
    }

    /// <summary>
    /// Values are explicit and not contiguous (32512 to 32516, then 32640 to 32651 without 32647),
    /// so stepping through a numeric range would hit undefined values.
    /// </summary>
    internal enum IDC_STANDARD_CURSORS
    {
        IDC_ARROW = 32512,
        IDC_IBEAM = 32513,
        IDC_WAIT = 32514,
        IDC_CROSS = 32515,
        IDC_UPARROW = 32516,
        IDC_SIZE = 32640,
        IDC_ICON = 32641,
        IDC_SIZENWSE = 32642,
        IDC_SIZENESW = 32643,
        IDC_SIZEWE = 32644,
        IDC_SIZENS = 32645,
        IDC_SIZEALL = 32646,
        IDC_NO = 32648,
        IDC_HAND = 32649,
        IDC_APPSTARTING = 32650,
        IDC_HELP = 32651,
    }

    /// <summary>
    /// Both methods report success as a bool rather than throwing; ChromaBroadcasterHubClient meets
    /// Start through an explicit blocking wrapper.
    /// </summary>
    public interface IHubClient
    {
        bool Start();
        bool Stop();
    }

    public interface ILightingEffectControl
    {
        Task OnLoad();
    }

    /// <summary>
    /// SaveNewAssignments is the only asynchronous member; the others run synchronously.
    /// </summary>
    public interface IMacro
    {
        void LoadKeysStatus(bool IsHyperShift);
        Task SaveNewAssignments();
        void SetMappings(Contract.MappingsLib.Mappings mappings);
        void UpdateMacroSettings(string assignment);
    }

    /// <summary>
    /// Labels give the axis signs: up is Y- and down is Y+, so the vertical axis grows downward,
    /// and each diagonal combines one X sign with one Y sign.
    /// </summary>
    public enum JoystickAssignmentTypeEnum
    {
        [Description("Up (Y-)")]
        Up = 0,
        [Description("Down (Y+)")]
        Down = 1,
        [Description("Left (X-)")]
        Left = 2,
        [Description("Right (X+)")]
        Right = 3,
        [Description("Top Left (X-, Y-)")]
        TopLeft = 4,
        [Description("Top Right (X+, Y-)")]
        TopRight = 5,
        [Description("Bottom Left (X-, Y+)")]
        BottomLeft = 6,
        [Description("Bottom Right (X+, Y+)")]
        BottomRight = 7,
    }

    /// <summary>
    /// All = 0 is the default, so an unset region means the whole keyboard.
    /// </summary>
    public enum KeyboardRegionsTypes
    {
        All = 0,
        MacrosKeys = 1,
        WASDKeys = 2,
        ArraowKeys = 3,
        NumberRowKeys = 4,
        FunctionsKeys = 5,
        NumpadKeys = 6,
        UnderGlow = 7,
        MultimediaKeys = 8,
        AlphabetKeys = 9,
    }

    public enum KeymapAssignmentTypeEnum
    {
        [Description("Next Keymap")]
        Next = 0,
        [Description("Previous Keymap")]
        Previous = 1,
        [Description("Cycle Up Keymaps")]
        CycleUp = 2,
        [Description("Cycle Down Keymaps")]
        CycleDown = 3,
    }

    /// <summary>
    /// Strip1 has value 0, so the number in each name is one more than its value.
    /// </summary>
    public enum LEDStripTypes
    {
        Strip1 = 0,
        Strip2 = 1,
        Strip3 = 2,
        Strip4 = 3,
    }

    public enum MacroPluginDeviceType
    {
        Full = 0,
        CustomizeView = 1,
    }

    /// <summary>
    /// Several values reuse Product numbers (89, 90, 100, 3848, 545), so casting one of those
    /// Product values here gives the member with the same number; Gabbie = 99 and ChromaBox = 3849
    /// have no Product counterpart. LanceheadWired and Lancehead carry identical labels.
    /// </summary>
    public enum MasterGuides
    {
        [Description("http://guides.example/master-guides/Synapse3/Lancehead-00000089-")]
        LanceheadWired = 89,
        [Description("http://guides.example/master-guides/Synapse3/Lancehead-00000089-")]
        Lancehead = 90,
        [Description("http://guides.example/master-guides/Synapse3/ChromaHardwareDevelopmentKit-00003849-")]
        ChromaBox = 3849,
        [Description("http://guides.example/master-guides/Synapse3/Jugan-00000099-")]
        Gabbie = 99,
        [Description("http://guides.example/master-guides/Synapse3/Basilisk-00000100-")]
        Piper = 100,
        [Description("http://guides.example/master-guides/Synapse3/BaseStationChroma-00003848-")]
        Lucy = 3848,
        [Description("http://guides.example/master-guides/Synapse3/BlackWidowChromaV2-00000545-")]
        BlackWidowChromaV2 = 545,
    }

    public enum MatRegionsTypes
    {
        All = 0,
        Mat = 1,
    }

    /// <summary>
    /// MouseButton4 and MouseButton5 (8, 9) are separate members from Button4 to Button7 (10 to
    /// 13), each with its own label.
    /// </summary>
    public enum MouseAssignmentType
    {
        [Description("Left Click")]
        LeftClick = 0,
        [Description("Right Click")]
        RightClick = 1,
        [Description("Scroll Click")]
        ScrollClick = 2,
        [Description("Double Click")]
        DoubleClick = 3,
        [Description("Scroll Up")]
        ScrollUp = 4,
        [Description("Scroll Down")]
        ScrollDown = 5,
        [Description("Scroll Left")]
        ScrollLeft = 6,
        [Description("Scroll Right")]
        ScrollRight = 7,
        [Description("Mouse Button 4")]
        MouseButton4 = 8,
        [Description("Mouse Button 5")]
        MouseButton5 = 9,
        [Description("Button 4")]
        Button4 = 10,
        [Description("Button 5")]
        Button5 = 11,
        [Description("Button 6")]
        Button6 = 12,
        [Description("Button 7")]
        Button7 = 13,
        [Description("Repeat Scroll Up")]
        RepeatScrollUp = 14,
        [Description("Repeat Scroll Down")]
        RepeatScrollDown = 15,
    }

    public enum MouseRegionsTypes
    {
        All = 0,
        LeftStrip = 1,
        RightStrip = 2,
        Scrollwheel = 3,
        Logo = 4,
        ThumbGrid = 5,
    }

    /// <summary>
    /// Values run 0 to 9; member names such as MuteVolum are used as declared.
    /// </summary>
    public enum MultimediaAssignmentType
    {
        [Description("Volume Up")]
        VolumeUp = 0,
        [Description("Volume Down")]
        VolumeDown = 1,
        [Description("Mic Volume Up")]
        MicVolumeUp = 2,
        [Description("Mic Volume Down")]
        MicVolumeDown = 3,
        [Description("Mute Mic")]
        MuteMic = 4,
        [Description("Mute Volume")]
        MuteVolum = 5,
        [Description("Mute All")]
        MuteAll = 6,
        [Description("Play/Pause")]
        PlayPause = 7,
        [Description("Previous Track")]
        PrevTrack = 8,
        [Description("Next Track")]
        NextTrack = 9,
    }

    public enum NatalieRegionTypes
    {
        Front = 0,
        LeftSide = 1,
        RightSide = 2,
        Fan = 3,
        AllUnderGlow = 4,
    }

    public enum NostromoV2RegionTypes
    {
        NumberRow = 0,
        WASD = 1,
        Scroll = 2,
    }

    /// <summary>
    /// Sequence = 4 is the only option whose label names no key behaviour.
    /// </summary>
    public enum PlayBackOptionsEnum
    {
        [Description("Play once")]
        PlayOnce = 0,
        [Description("Play multiple times")]
        PlayMulti = 1,
        [Description("Toggle continuous playback on/off using assigned key")]
        ToggleContinuous = 2,
        [Description("Play while assigned key is pressed")]
        PlayWhile = 3,
        [Description("Sequence")]
        Sequence = 4,
    }

    /// <summary>
    /// Values are explicit and sparse and not in declaration order, so an incoming number needs
    /// Enum.IsDefined to confirm it is one of these.
    /// </summary>
    public enum Product
    {
        MambaChroma = 68,
        MambaChromaTE = 70,
        DiamondBack = 76,
        BlackWidow = 515,
        BlackWidowCX = 534,
        BlackWidowV2 = 545,
        LanceheadTE = 96,
        LanceheadWired = 89,
        Lancehead = 90,
        NZXT = 3844,
        Piper = 100,
        Lucy = 3848,
        FireFlyCloth = 3072,
    }

    /// <summary>
    /// Values jump from 9 to 21 through 24, and MOUSEPLUSMAT, CAMERA and BLADE (11, 12, 10) are
    /// declared after them; 13 to 20 are unused, so declaration order is not value order.
    /// </summary>
    public enum ProductType
    {
        SYNAPSE = 0,
        MOUSE = 1,
        KEYBOARD = 2,
        AUDIO = 3,
        KEYPAD = 4,
        MOUSEMAT = 5,
        SETTING = 6,
        CHROMA_HDK = 7,
        SYSTEM = 8,
        ACCESSORY = 9,
        MODULE = 21,
        CUSTOM = 22,
        COMPATIBLE_DEVICES = 23,
        PROFILES = 24,
        MOUSEPLUSMAT = 11,
        CAMERA = 12,
        BLADE = 10,
    }

    /// <summary>
    /// OnTheFlySensitivity = 3 sits between the stage steps and the cycling options.
    /// </summary>
    public enum SensitivityAssignmentType
    {
        [Description("Sensitivity Clutch")]
        SensitivityClutch = 0,
        [Description("Sensitivity Stage Up")]
        SensitivityStageUp = 1,
        [Description("Sensitivity Stage Down")]
        SensitivityStageDown = 2,
        [Description("On-The-Fly Sensitivity")]
        OnTheFlySensitivity = 3,
        [Description("Cycle Up Sensitivity Stages")]
        CycleUpSensitivityStages = 4,
        [Description("Cycle Down Sensitivity Stages")]
        CycleDownSensitivityStages = 5,
    }

    public enum SettingsWindowMode
    {
        NORMAL = 0,
        RESET = 1,
    }

    public enum SpeakerRegionTypes
    {
        All = 0,
        LeftSpeaker = 1,
        RightSpeaker = 2,
    }

    /// <summary>
    /// Undefined = 0 is the default, so an unset theme is neither Light nor Dark.
    /// </summary>
    public enum SynapseUiTheme
    {
        Undefined = 0,
        Light = 1,
        Dark = 2,
    }

    public enum TypesForChromaStudio
    {
        NONE = 0,
        STAND = 1,
        BLADE = 2,
    }

    public enum WaveDirection
    {
        LeftToRight = 0,
        TopToDown = 1,
        Circular = 2,
    }

    /// <summary>
    /// uint-backed values named after the Win32 show-window commands. ShowMaximized and Maximize
    /// both equal 3, so converting 3 back to a name may give either, and comparisons cannot tell
    /// them apart.
    /// </summary>
    public enum WindowShowStyle : uint
    {
        Hide = 0,
        ShowNormal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        Maximize = 3,
        ShowNormalNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActivate = 7,
        ShowNoActivate = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimized = 11,
    }

    /// <summary>
    /// SnapApp = 1 is labelled as covering right, left or none, alongside the separate directional
    /// snaps at 2 to 5.
    /// </summary>
    public enum Windows8CharmsAssignmentType
    {
        [Description("Cycle Through Apps")]
        CycleApps = 0,
        [Description("Snap App To Right/Left/None")]
        SnapApp = 1,
        [Description("Snap App To Left")]
        SnapAppLeft = 2,
        [Description("Snap App To Right")]
        SnapAppRight = 3,
        [Description("Snap App To Up")]
        SnapAppUp = 4,
        [Description("Snap App To Down")]
        SnappAppDown = 5,
        [Description("Take Screenshot And Save To Pictures")]
        TakeScreenShot = 6,
        [Description("App Bar")]
        AppBar = 7,
        [Description("Search Charm")]
        Search = 8,
        [Description("Share Charm")]
        Share = 9,
        [Description("Start [Toggle Between Desktop And Metro]")]
        StartCharm = 10,
        [Description("Device Charm")]
        DeviceCharm = 11,
        [Description("Settings Charm")]
        Setting = 12,
    }

    /// <summary>
    /// Values run 0 to 17 without gaps, grouping system actions, clipboard commands, program
    /// launches and zoom steps.
    /// </summary>
    public enum WindowsShortcutAssignmentType
    {
        [Description("Launch Task Manager")]
        LaunchTaskManager = 0,
        [Description("Open System Utility Settings Menu")]
        SystemUtilitiy = 1,
        [Description("Show Desktop")]
        ShowDesktop = 2,
        [Description("Cycle Apps")]
        CycleAppsShortcut = 3,
        [Description("Switch Apps")]
        SwitchApps = 4,
        [Description("Close App")]
        CloseApp = 5,
        [Description("Cut")]
        Cut = 6,
        [Description("Copy")]
        Copy = 7,
        [Description("Paste")]
        Paste = 8,
        [Description("Launch Calculator")]
        Calculator = 9,
        [Description("Launch MSPaint")]
        MSPaint = 10,
        [Description("Launch Notepad")]
        Notepad = 11,
        [Description("Launch Snipping Tool")]
        Snipping_Tool = 12,
        [Description("Open User Directory")]
        User_Directory = 13,
        [Description("Windows Zoom In")]
        Windows_Zoom_In = 14,
        [Description("Windows Zoom Out")]
        Windows_Zoom_Out = 15,
        [Description("Office Zoom In")]
        Office_Zoom_In = 16,
        [Description("Office Zoom Out")]
        Office_Zoom_Out = 17,
    }
}
