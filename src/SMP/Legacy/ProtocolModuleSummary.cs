using Selvinex.SMP;

namespace Selvinex.SMP.Legacy
{
    /// <summary>
    /// Identity of a board as reported by GET_CONFIG. The default value, as Initialize uses for a
    /// RobustModule, has null strings and zero numbers until RefreshSummary fills it.
    /// </summary>
    internal struct ProtocolModuleSummary
    {
        public string TypeName;
        public uint OrderNumber;
        public ushort ProtocolVersion;
        public ushort HardwareVersion;
        public ushort FirmwareVersion;
        public string FirmwareTimestamp;
        public string FirmwareIdentifier;

        /// <summary>
        /// The call to this() assigns every field a default first, and the body then copies each
        /// ModuleInfo field.
        /// </summary>
        public ProtocolModuleSummary(ModuleInfo info) :
            this()
        {
            TypeName = info.TypeName;
            OrderNumber = info.OrderNumber;
            ProtocolVersion = info.ProtocolVersion;
            HardwareVersion = info.HardwareVersion;
            FirmwareVersion = info.FirmwareVersion;
            FirmwareTimestamp = info.FirmwareTimestamp;
            FirmwareIdentifier = info.FirmwareIdentifier;
        }
    }
}
