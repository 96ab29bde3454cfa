using System;
using System.Collections.Generic;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// Names of keyboard keys on the US layout, from HID keyboard-page usages and from set 1 scan codes.
    /// </summary>
    public class KeyboardKeysClient : IDisposable
    {
        /// <summary>
        /// HID usage page for keyboard/keypad keys. Usages on any other page get no name.
        /// </summary>
        private const ushort HID_KEYBOARD_PAGE = 0x07;

        /// <summary>
        /// Static and shared by all instances. The static constructor adds the generated ranges to
        /// it.
        /// </summary>
        private static readonly Dictionary<ushort, string> HidUsageNames = new Dictionary<ushort, string>
        {
            { 0x28, "Enter" }, { 0x29, "Esc" }, { 0x2A, "Backspace" }, { 0x2B, "Tab" }, { 0x2C, "Space" },
            { 0x2D, "-" }, { 0x2E, "=" }, { 0x2F, "[" }, { 0x30, "]" }, { 0x31, "\\" }, { 0x32, "#" }, { 0x33, ";" },
            { 0x34, "'" }, { 0x35, "`" }, { 0x36, "," }, { 0x37, "." }, { 0x38, "/" }, { 0x39, "Caps Lock" },
            { 0x46, "Print Screen" }, { 0x47, "Scroll Lock" }, { 0x48, "Pause" }, { 0x49, "Insert" }, { 0x4A, "Home" },
            { 0x4B, "Page Up" }, { 0x4C, "Delete" }, { 0x4D, "End" }, { 0x4E, "Page Down" }, { 0x4F, "Right" },
            { 0x50, "Left" }, { 0x51, "Down" }, { 0x52, "Up" }, { 0x53, "Num Lock" }, { 0x54, "Num /" },
            { 0x55, "Num *" }, { 0x56, "Num -" }, { 0x57, "Num +" }, { 0x58, "Num Enter" }, { 0x62, "Num 0" },
            { 0x63, "Num ." }, { 0x64, "\\" }, { 0x65, "Menu" }, { 0xE0, "Left Ctrl" }, { 0xE1, "Left Shift" },
            { 0xE2, "Left Alt" }, { 0xE3, "Left Win" }, { 0xE4, "Right Ctrl" }, { 0xE5, "Right Shift" },
            { 0xE6, "Right Alt" }, { 0xE7, "Right Win" },
        };

        // Set 1 scan code -> { character or name, shifted character or name }
        private static readonly Dictionary<ushort, string[]> ScanCodeNames = new Dictionary<ushort, string[]>
        {
            { 0x01, new[] { "Esc", "Esc" } }, { 0x0C, new[] { "-", "_" } }, { 0x0D, new[] { "=", "+" } },
            { 0x0E, new[] { "Backspace", "Backspace" } }, { 0x0F, new[] { "Tab", "Tab" } }, { 0x1A, new[] { "[", "{" } },
            { 0x1B, new[] { "]", "}" } }, { 0x1C, new[] { "Enter", "Enter" } }, { 0x1D, new[] { "Ctrl", "Ctrl" } },
            { 0x27, new[] { ";", ":" } }, { 0x28, new[] { "'", "\"" } }, { 0x29, new[] { "`", "~" } },
            { 0x2A, new[] { "Left Shift", "Left Shift" } }, { 0x2B, new[] { "\\", "|" } }, { 0x33, new[] { ",", "<" } },
            { 0x34, new[] { ".", ">" } }, { 0x35, new[] { "/", "?" } }, { 0x36, new[] { "Right Shift", "Right Shift" } },
            { 0x37, new[] { "Num *", "Num *" } }, { 0x38, new[] { "Alt", "Alt" } }, { 0x39, new[] { "Space", "Space" } },
            { 0x3A, new[] { "Caps Lock", "Caps Lock" } }, { 0x45, new[] { "Num Lock", "Num Lock" } },
            { 0x46, new[] { "Scroll Lock", "Scroll Lock" } }, { 0x4A, new[] { "Num -", "Num -" } },
            { 0x4E, new[] { "Num +", "Num +" } }, { 0x53, new[] { "Num .", "Num ." } },
            { 0x57, new[] { "F11", "F11" } }, { 0x58, new[] { "F12", "F12" } },
        };

        /// <summary>
        /// Assignment goes through the indexer, so a code already present is overwritten rather
        /// than throwing. For example, 0x4A "Num -" is set again by the keypad loop.
        /// </summary>
        static KeyboardKeysClient()
        {
            // HID: A-Z, 1-9 0, F1-F12, keypad 1-9, F13-F24
            for (ushort i = 0; i < 26; i++)
                HidUsageNames[(ushort)(0x04 + i)] = ((char)('A' + i)).ToString();
            for (ushort i = 0; i < 10; i++)
                HidUsageNames[(ushort)(0x1E + i)] = ((i + 1) % 10).ToString();
            for (ushort i = 0; i < 12; i++)
            {
                HidUsageNames[(ushort)(0x3A + i)] = "F" + (i + 1);
                // F13 to F24 start at 0x68, separate from F1 to F12 at 0x3A to 0x45.
                HidUsageNames[(ushort)(0x68 + i)] = "F" + (i + 13);
            }
            for (ushort i = 0; i < 9; i++)
                HidUsageNames[(ushort)(0x59 + i)] = "Num " + (i + 1);

            // Scan codes: the digit row, the three letter rows, F1-F10 and the keypad digits
            AddScanCodeRow(0x02, "1234567890", "!@#$%^&*()");
            // Letters are lower case unshifted and upper case shifted.
            AddScanCodeRow(0x10, "qwertyuiop", "QWERTYUIOP");
            AddScanCodeRow(0x1E, "asdfghjkl", "ASDFGHJKL");
            AddScanCodeRow(0x2C, "zxcvbnm", "ZXCVBNM");
            for (ushort i = 0; i < 10; i++)
                ScanCodeNames[(ushort)(0x3B + i)] = new[] { "F" + (i + 1), "F" + (i + 1) };
            // The keypad is listed in scan code order from 0x47: "7" at 0x47, "-" at 0x4A, "0" at
            // 0x52.
            string keypad = "789-456+1230";
            for (ushort i = 0; i < keypad.Length; i++)
                ScanCodeNames[(ushort)(0x47 + i)] = new[] { "Num " + keypad[i], "Num " + keypad[i] };
        }

        /// <summary>
        /// Consecutive codes from first take one character each. shiftedKeys must be at least as
        /// long as keys, or indexing throws.
        /// </summary>
        private static void AddScanCodeRow(ushort first, string keys, string shiftedKeys)
        {
            for (ushort i = 0; i < keys.Length; i++)
                ScanCodeNames[(ushort)(first + i)] = new[] { keys[i].ToString(), shiftedKeys[i].ToString() };
        }

        /// <summary>
        /// Name of a HID usage on the keyboard page; empty for other pages and unknown usages.
        /// </summary>
        public string HIDValuesToString(ushort hidPage, ushort hidId)
        {
            string name;
            // The page is checked first, so usage 0x04 on a page other than 0x07 returns empty.
            if (hidPage == HID_KEYBOARD_PAGE && HidUsageNames.TryGetValue(hidId, out name))
                return name;
            return string.Empty;
        }

        /// <summary>
        /// The character or name a scan code gives (the shifted one when shiftModifier is set); a scan code that is
        /// not known falls back to the name of the virtual key, or empty when there is none.
        /// </summary>
        public string GetKeyName(ushort scanCode, bool shiftModifier, ushort virtualKey)
        {
            string[] names;
            if (ScanCodeNames.TryGetValue(scanCode, out names))
                return shiftModifier ? names[1] : names[0];
            // The code is read as a Windows Forms Keys value, so 0x41 gives "A". A value Keys does
            // not define prints as its number.
            return virtualKey != 0 ? ((System.Windows.Forms.Keys)virtualKey).ToString() : string.Empty;
        }

        /// <summary>
        /// Nothing is held, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
