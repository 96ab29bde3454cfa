/*
 * Turns key mapping records and raw key codes into display text. The constructor creates one
 * KeyboardKeysClient, and every lookup shares it. Keyboard keys are named from a HID page and id,
 * or from a scan code, shift flag and virtual key. Other input kinds return the ToString of their
 * input field. Dispose releases that client, and lookups cannot run after it.
 */
using Contract.MappingsLib;
using System;

namespace Ixtelin.Synapse3.Common
{
    public class KeyHelper : IDisposable
    {
        /// <summary>
        /// Owned by this instance: it is created in the constructor, then disposed and cleared in
        /// Dispose.
        /// </summary>
        private KeyboardKeysClient _keyLib = null;
        public KeyHelper()
        {
            _keyLib = new KeyboardKeysClient();
        }
        public string GetKeyText(Mapping item)
        {
            var result = string.Empty;
            // A null mapping yields an empty string rather than throwing.
            if (item == null)
            {
                return result;
            }
            // Only the Key branch calls the key library; the others return ToString of the input
            // field that matches the kind.
            switch (item.InputType)
            {
                case InputType.Undefined:
                    result = "Invalid Input";
                    break;
                case InputType.DKM:
                    result = item.DKMInput.ToString();
                    break;
                case InputType.Mouse:
                    result = item.MouseInput.ToString();
                    break;
                case InputType.Key:
                    result = _keyLib.HIDValuesToString(item.KeyInput.HID_Page, item.KeyInput.HID_Id);
                    break;
                case InputType.Controller:
                    result = item.ControllerInput.ToString();
                    break;
                case InputType.DPAD:
                    result = item.DPADInput.ToString();
                    break;
                // InputType values outside the listed cases give an empty string, the same as a
                // null mapping.
                default:
                    result = string.Empty;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Passes the HID usage page first and the usage id second, straight to the key library.
        /// </summary>
        public string GetKeyByPageIDHID(ushort PID, ushort HID)
        {
            return _keyLib.HIDValuesToString(PID, HID);
        }

        /// <summary>
        /// Always asks for the name with shift set and virtual key 0. The Mapping overload reads
        /// both of these from the assignment instead.
        /// </summary>
        public string GetAssignmentText(ushort scanCode)
        {
            return _keyLib.GetKeyName(scanCode: scanCode,
                                      shiftModifier: true,
                                      virtualKey: 0);
        }

        /// <summary>
        /// item, its KeyGroup and KeyAssignment must be non-null, because nothing here checks them.
        /// The library name is computed first and then replaced by M1 to M5 when DKMInput is D_M1
        /// to D_M5, so for those inputs the scan code does not affect the result.
        /// </summary>
        public string GetAssignmentText(Mapping item)
        {
            // Shift is passed only when the Modifier flags include Shift, and no other modifier
            // bit reaches the lookup.
            var result = _keyLib.GetKeyName(scanCode: item.KeyGroup.KeyAssignment.Scancode,
                                            shiftModifier: item.KeyGroup.KeyAssignment.Modifier.HasFlag(Modifier.Shift),
                                            virtualKey: item.KeyGroup.KeyAssignment.VirtualKey);

            switch (item.DKMInput)
            {
                case DKMInput.D_M1:
                    result = "M1";
                    break;
                case DKMInput.D_M2:
                    result = "M2";
                    break;
                case DKMInput.D_M3:
                    result = "M3";
                    break;
                case DKMInput.D_M4:
                    result = "M4";
                    break;
                case DKMInput.D_M5:
                    result = "M5";
                    break;
                default:
                    break;
            }

            return result;
        }

        /// <summary>
        /// The parse ignores case, so ParseEnum&lt;InputType&gt;("key") returns InputType.Key. T
        /// must be an enum, and an unknown name makes Enum.Parse throw ArgumentException.
        /// </summary>
        public T ParseEnum<T>(string value)
        {
            return (T)Enum.Parse(typeof(T), value, true);
        }

        /// <summary>
        /// Uses the same lookup and M1 to M5 override as GetAssignmentText(Mapping), with the same
        /// non-null requirements on item.
        /// </summary>
        public string GetAssignmentTextForCharlotte(Mapping item)
        {
            var result = _keyLib.GetKeyName(scanCode: item.KeyGroup.KeyAssignment.Scancode,
                                            shiftModifier: item.KeyGroup.KeyAssignment.Modifier.HasFlag(Modifier.Shift),
                                            virtualKey: item.KeyGroup.KeyAssignment.VirtualKey);

            switch (item.DKMInput)
            {
                case DKMInput.D_M1:
                    result = "M1";
                    break;
                case DKMInput.D_M2:
                    result = "M2";
                    break;
                case DKMInput.D_M3:
                    result = "M3";
                    break;
                case DKMInput.D_M4:
                    result = "M4";
                    break;
                case DKMInput.D_M5:
                    result = "M5";
                    break;
                default:
                    break;
            }

            return result;
        }

        public void Dispose()
        {
            // Clearing the field makes a second Dispose do nothing.
            _keyLib?.Dispose();
            _keyLib = null;
        }
    }
}
