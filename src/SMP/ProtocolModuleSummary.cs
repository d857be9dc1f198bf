using System;
using Selvinex.SMP.Communication.ModuleValues;

namespace Selvinex.SMP
{
    /// <summary>
    ///     A summary of a protocol module, containing module information values received from a datagram response telegram.
    /// </summary>
    /// <remarks>
    ///     This structure is used to clone module information values only, but not to generate datagram command telegrams.
    ///     Therefore it is seal to allow faster instantiation.
    /// </remarks>
    internal struct ProtocolModuleSummary
    {
        /// <summary>
        /// Every field is copied from info, so the summary stays unchanged if info is reused for a
        /// later response. A null info throws a NullReferenceException.
        /// </summary>
        public ProtocolModuleSummary(ModuleInfo info) : this()
        {
            // The string fields are copied as references, while the numeric fields are copied by
            // value.
            TypeName = info.TypeName;
            OrderNumber = info.OrderNumber;
            ProtocolVersion = info.ProtocolVersion;
            HardwareVersion = info.HardwareVersion;
            FirmwareVersion = info.FirmwareVersion;
            FirmwareTimestamp = info.FirmwareTimestamp;
            // All seven fields are assigned here. A field added to the struct must also be copied
            // here, or it keeps its default value.
            FirmwareIdentifier = info.FirmwareIdentifier;
        }

        /// <summary>
        ///     Gets the type name received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        /// <remarks>
        ///     This item is a type string where Type and Board number are separated by a slash (for example, motor module "PG70/0").
        /// </remarks>
        public string TypeName;

        /// <summary>
        ///     Gets the order number received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        /// <remarks>
        ///     The order number is unique and identifies article number and serial number.
        /// </remarks>
        public uint OrderNumber;

        /// <summary>
        ///     Gets the protocol version received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        /// <remarks>
        ///     The protocol version describes the implemented version of the SMP telegram protocol.
        /// </remarks>
        public ushort ProtocolVersion;

        /// <summary>
        ///     Gets the hardware version received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        public ushort HardwareVersion;

        /// <summary>
        ///     Gets the firmware version received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        public ushort FirmwareVersion;

        /// <summary>
        ///     Gets the firmware timestamp received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        public string FirmwareTimestamp;

        /// <summary>
        ///     Gets the firmware identifier received from a <see cref="IModuleValueDatagram{SmpAdiSpecialParameterValues}.ProtocolInfoRequest" />.
        /// </summary>
        /// <remarks>
        ///     This item is a string where Type and Index are separated by a + (plus) or - (minus) sign.
        /// </remarks>
        public string FirmwareIdentifier;
    }
}
