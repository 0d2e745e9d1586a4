/*
 * Declares a scan preprocessor that takes raw byte input, can send device commands through a
 * callback, and exposes its state and result.
 */
using System;

namespace Vellalor.digiTICKET.Controls.Hardware.Scanning.Preprocessing
{
    public interface IScanPreprocessor
    {
        bool IsActive { get; }
        bool IsComplete { get; }
        bool IsVerifying { get; set; }
        IScanResult Result { get; }
        void Reset();
        bool TryProcess(byte[] value, Action<byte[], object> sendCommandCallback);
    }
}
