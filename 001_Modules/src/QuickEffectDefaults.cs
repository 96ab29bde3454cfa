/*
 * Stores the starting settings for each quick lighting effect: static, breathing, ripple,
 * reactive, starlight and wave. Each property is a plain get and set over its own private field,
 * with no validation. Colors that are never set keep default(Color), in which every channel, alpha
 * included, is zero.
 */
using System;
using System.Windows.Media;

namespace Ixtelin.Synapse3.Common
{
    /// <summary>
    /// With [Serializable], formatters that work on fields, such as BinaryFormatter, store these
    /// private fields by name, so renaming any of them changes the serialized form.
    /// </summary>
    [Serializable]
    public class QuickEffectDefaults
    {
        private Color _staic_Color;
        private Color _breathing_Color1;
        private Color _breathing_Color2;
        private bool _breathing_IsRandom;
        private Color _ripple_Color;
        private Color _reactive_Color;
        /// <summary>
        /// Unsigned, so a negative duration cannot be stored; the unit is not fixed by this class.
        /// </summary>
        private uint _reactive_Duration;
        private Color _starlight_Color1;
        private Color _starlight_Color2;
        private bool _starlight_IsRandom;
        private uint _starlight_Duration;
        /// <summary>
        /// Nullable, so "never set" (null) can be told apart from an explicit false.
        /// </summary>
        private bool? _wave_check;

        public Color Static_Color
        {
            get { return _staic_Color; }
            set { _staic_Color = value; }
        }

        public Color Breathing_Color1
        {
            get { return _breathing_Color1; }
            set { _breathing_Color1 = value; }
        }

        public Color Breathing_Color2
        {
            get { return _breathing_Color2; }
            set { _breathing_Color2 = value; }
        }

        public bool Breathing_IsRandom
        {
            get { return _breathing_IsRandom; }
            set { _breathing_IsRandom = value; }
        }

        public Color Ripple_Color
        {
            get { return _ripple_Color; }
            set { _ripple_Color = value; }
        }

        public Color Reactive_Color
        {
            get { return _reactive_Color; }
            set { _reactive_Color = value; }
        }

        public uint Reactive_Duration
        {
            get { return _reactive_Duration; }
            set { _reactive_Duration = value; }
        }

        public Color Starlight_Color1
        {
            get { return _starlight_Color1; }
            set { _starlight_Color1 = value; }
        }

        public Color Starlight_Color2
        {
            get { return _starlight_Color2; }
            set { _starlight_Color2 = value; }
        }

        public bool Starlight_IsRandom
        {
            get { return _starlight_IsRandom; }
            set { _starlight_IsRandom = value; }
        }

        public uint Starlight_Duration
        {
            get { return _starlight_Duration; }
            set { _starlight_Duration = value; }
        }

        public bool? Wave_check
        {
            get { return _wave_check; }
            set { _wave_check = value; }
        }
    }
}
