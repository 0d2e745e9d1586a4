/*
 * Describes a USB hub as an openable element that is itself a child, with capability flags,
 * characteristic flags, descriptor values and its ports. IUsbHub declares a same-named member for
 * each member of the four internal interfaces, which group them as capabilities, characteristics,
 * descriptor and information. Because IUsbHub uses the non-generic IUsbChild, its UsbParent is
 * typed only as IUsbDeviceInterfaceElement, unlike IUsbDevice, whose parent is an IUsbHub.
 */
using System.Native.DeviceManagement.Usb.Headers;

namespace System.Native.DeviceManagement.Usb
{
    public interface IUsbHub : IUsbDeviceInterfaceElement, IUsbChild
    {
        bool HasOcpm { get; }

        bool IsArmedWakeOnConnect { get; }

        bool IsBusPowered { get; }

        bool IsHighSpeed { get; }

        bool IsHighSpeedCapable { get; }

        bool IsLpsmGanged { get; }

        bool IsLpsmIndividual { get; }

        bool IsMultiTransactionTranslation { get; }

        bool IsMultiTransactionTranslationCapable { get; }

        bool IsOcpmGlobal { get; }

        bool IsOcpmIndividual { get; }

        bool IsPartOfCompoundDevice { get; }

        bool IsRoot { get; }

        byte MaxControllerCurrentRequirement { get; }

        ushort MaxThinkTime { get; }

        byte NumberOfPorts { get; }

        bool PortIndicatorSupported { get; }

        /// <summary>
        /// Holds interface-typed elements, whereas IUsbHubDescriptor.Ports is a
        /// UsbDeviceInterfaceElement array. A class implementing both needs a member for each type.
        /// </summary>
        IUsbDeviceInterfaceElement[] Ports { get; }

        TimeSpan PowerOnToPowerGood { get; }

        byte[] RemoveAndPowerMask { get; }
    }

    internal interface IUsbHubCapabilities
    {
        bool IsHighSpeedCapable { get; }

        bool IsHighSpeed { get; }

        bool IsMultiTransactionTranslationCapable { get; }

        bool IsMultiTransactionTranslation { get; }

        bool IsRoot { get; }

        bool IsArmedWakeOnConnect { get; }

        bool IsBusPowered { get; }
    }

    internal interface IUsbHubCharacteristics
    {
        bool IsLpsmGanged { get; }

        bool IsLpsmIndividual { get; }

        bool IsPartOfCompoundDevice { get; }

        bool HasOcpm { get; }

        bool IsOcpmGlobal { get; }

        bool IsOcpmIndividual { get; }

        ushort MaxThinkTime { get; }

        bool PortIndicatorSupported { get; }
    }

    internal interface IUsbHubDescriptor
    {
        byte NumberOfPorts { get; }

        byte MaxControllerCurrentRequirement { get; }

        byte[] RemoveAndPowerMask { get; }

        TimeSpan PowerOnToPowerGood { get; }

        UsbDeviceInterfaceElement[] Ports { get; }
    }

    internal interface IUsbHubInformation
    {
        /// <summary>
        /// Also appears in IUsbHubCapabilities, so a class implementing both interfaces satisfies
        /// both with one public property.
        /// </summary>
        bool IsBusPowered { get; }
    }
}
