/*
 * Registers and unregisters IMessageMonitor instances with the shared
 * MessageMonitorWindow.Default, rejecting null.
 */
using System;

namespace System.Native
{
    public static partial class Win32
    {
        public static void AddMessageMonitor(IMessageMonitor messageMonitor)
        {
            if (messageMonitor == null) throw new ArgumentNullException("messageMonitor");
            //---
            var messageMonitorWindow = MessageMonitorWindow.Default;
            //---
            messageMonitorWindow.Add(messageMonitor);
        }

        /// <summary>
        /// Returns the Boolean that the shared window's Remove gives back.
        /// </summary>
        public static Boolean RemoveMessageMonitor(IMessageMonitor messageMonitor)
        {
            if (messageMonitor == null) throw new ArgumentNullException("messageMonitor");
            //---
            return MessageMonitorWindow.Default.Remove(messageMonitor);
        }
    }
}
