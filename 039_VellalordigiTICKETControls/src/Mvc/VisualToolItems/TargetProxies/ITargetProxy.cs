/*
 * Shared contract over an untyped Target object. It covers alignment, width, text, tooltip,
 * visibility, enabled state with its change event, interaction statuses and an IsAlive flag.
 * ISynchronizeInvoke lets callers run work on the target's thread.
 */
namespace Vellalor.digiTICKET.Controls.Mvc.VisualToolItems.TargetProxies
{
    using System;
    using System.ComponentModel;
    using System.Drawing;

    internal interface ITargetProxy : ISynchronizeInvoke
    {
        event EventHandler EnabledChanged;

        ContentAlignment Alignment { get; set; }
        bool Enabled { get; set; }
        bool IsAlive { get; }
        InteractionStatuses Statuses { get; set; }
        object Target { get; }
        string Text { get; set; }
        string ToolTipText { get; set; }
        bool Visible { get; set; }
        int Width { get; set; }
    }
}
