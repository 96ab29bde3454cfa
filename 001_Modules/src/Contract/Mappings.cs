/*
 * Macro and button-mapping records. A Mapping has one input field for each InputType kind (key,
 * mouse, DKM, controller, DPAD) and one group object for each of the keyboard, mouse, sensitivity
 * and multimedia assignments. InputType and MappingGroup are enums alongside those fields. The
 * Macro, MacroEvent and Mappings lists start empty, so a new object can be added to without a null
 * check, though a setter can still assign null.
 */
using System;
using System.Collections.Generic;

namespace Contract.MacroLib
{
    public enum MacroEventType
    {
        KeyDown = 0,
        KeyUp = 1,
        Mouse = 2,
    }

    public enum MacroMouseEventType : uint
    {
        CLICKED_DOWN = 0,
    }

    public class MacroMouseEvent
    {
        /// <summary>
        /// This is a uint, matching the uint base of MacroMouseEventType.
        /// </summary>
        public uint Type { get; set; }
    }

    public class MacroEvent
    {
        /// <summary>
        /// This is stored as an int, not MacroEventType. A cast reads it by name: 0 is KeyDown, 1
        /// is KeyUp and 2 is Mouse.
        /// </summary>
        public int Type { get; set; }
        public List<MacroMouseEvent> MouseMovement { get; set; } = new List<MacroMouseEvent>();
    }

    public class Macro
    {
        public string Name { get; set; }
        public List<MacroEvent> MacroEvents { get; set; } = new List<MacroEvent>();
    }
}

namespace Contract.MappingsLib
{
    public enum InputType
    {
        Undefined = 0,
        Key = 1,
        Mouse = 2,
        DKM = 3,
        Controller = 4,
        DPAD = 5,
    }

    /// <summary>
    /// The members start at 1, so a Mapping's default DKMInput of 0 has no name and prints as "0".
    /// </summary>
    public enum DKMInput
    {
        D_M1 = 1,
        D_M2 = 2,
        D_M3 = 3,
        D_M4 = 4,
        D_M5 = 5,
    }

    /// <summary>
    /// With Flags, ToString of 1 gives "Shift" and 0 gives "0". A combination including an unnamed
    /// bit prints as a number.
    /// </summary>
    [Flags]
    public enum Modifier
    {
        Shift = 1,
    }

    public enum MappingGroup
    {
        Keyboard = 0,
        Mouse = 1,
        Button = 2,
        Macro = 3,
        Multimedia = 4,
        Sensitivity = 5,
        System = 6,
    }

    public enum MouseAssignment
    {
        Mouse = 0,
        Disable = 1,
        ClickLock = 2,
        DisableClickLock = 3,
        Pointer_Speed = 4,
        Turbo = 5,
        Launch = 6,
        SwitchProfile = 7,
    }

    public enum SensitivityAssignment
    {
        Mouse = 0,
        Disable = 1,
        /// <summary>
        /// The numbering differs from MouseAssignment, where DisableClickLock is 3. A numeric cast
        /// between the two enums therefore changes the meaning.
        /// </summary>
        DisableClickLock = 2,
    }

    public enum MultimediaAssignment
    {
        /// <summary>
        /// Here Disable is 0, while in MouseAssignment and SensitivityAssignment it is 1.
        /// </summary>
        Disable = 0,
        Media_Mute = 1,
        Media_Next_Track = 2,
        Media_Play_Pause = 3,
        Media_Previous_Track = 4,
        Media_Stop = 5,
        Media_Volume_UpDown = 6,
        Application_Launch = 7,
    }

    public class KeyInput
    {
        public ushort HID_Page { get; set; }
        public ushort HID_Id { get; set; }
    }

    public class KeyAssignment
    {
        public ushort Scancode { get; set; }
        public Modifier Modifier { get; set; }
        public ushort VirtualKey { get; set; }
    }

    public class KeyGroup
    {
        public KeyAssignment KeyAssignment { get; set; }
    }

    public class TurboMode
    {
        public bool IsTurbo { get; set; }
    }

    public class MouseGroup
    {
        public MouseAssignment MouseAssignment { get; set; }
        public TurboMode TurboMode { get; set; }
    }

    public class SensitivityGroup
    {
        public SensitivityAssignment SensitivityAssignment { get; set; }
    }

    public class MultimediaGroup
    {
        public MultimediaAssignment MultimediaAssignment { get; set; }
    }

    public class Mapping
    {
        public InputType InputType { get; set; }
        public KeyInput KeyInput { get; set; }
        public string MouseInput { get; set; }
        public DKMInput DKMInput { get; set; }
        public string ControllerInput { get; set; }
        public string DPADInput { get; set; }
        public MappingGroup MappingGroup { get; set; }
        public KeyGroup KeyGroup { get; set; }
        public MouseGroup MouseGroup { get; set; }
        public SensitivityGroup SensitivityGroup { get; set; }
        public MultimediaGroup MultimediaGroup { get; set; }
    }

    public class Mappings
    {
        /// <summary>
        /// It starts as an empty list, so Items.Add works on a new Mappings.
        /// </summary>
        public List<Mapping> Items { get; set; } = new List<Mapping>();
    }
}
