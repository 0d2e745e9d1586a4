/*
 * Holds one attribute as an integer id, a single-character data type code and a string value, set
 * by the constructor and read-only outside the class.
 */
using Vellalor.digiTICKET.Utilities;
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Motorola.Scanning.Commands
{
    internal class ScannerAttribute
    {
        public Char DataType { get; private set; }
        public int Id { get; private set; }
        public String Value { get; private set; }
        public ScannerAttribute(Int32 id, Char dataType, String value)
        {
            Id = id;
            DataType = dataType;
            Value = value;
        }
    }
}
