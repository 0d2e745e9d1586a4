/*
 * Builds a modifier for an enum type whose accepted integers are exactly the enum's defined
 * values, converting each one by boxing the int and casting it to the enum.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Honeywell.Scanning.Preprocessing.Commands {
    internal class HoneywellEnumCommandModifier<TEnum> : HoneywellCommandModifier<TEnum> {
        public HoneywellEnumCommandModifier(TEnum defaultValue) : base(defaultValue, IsValueValid, ToEnumValue) { }

        private static bool IsValueValid(int value) {
            return Enum.IsDefined(typeof(TEnum), value);
        }

        private static TEnum ToEnumValue(int value) {
            return (TEnum)(Object)value;
        }
    }
}
