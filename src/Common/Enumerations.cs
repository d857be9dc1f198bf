/*
 * Declares plain enumerations for two namespaces. Selvinex.Common gets the localizer caption keys,
 * the device watcher event codes and the numeric comparison operators. FirmwareManager gets the
 * caption and message keys of its flash, main, OTP and SMP forms, plus the kinds of text input.
 * The enums have no methods, only named values. Where no value is written, a member equals its
 * position counted from zero, so inserting or reordering members renumbers every member after it.
 */
namespace Selvinex.Common {
	#region Enumerations (Localizer)

	/// <summary>
	/// Forty implicit values run from 0 for ButtonOk to 39 for WordDefault. The Button, Label,
	/// ToolTip, Hint and Word prefixes only group the keys and add nothing to the numbers.
	/// </summary>
	enum LocalizerCaption {
		ButtonOk,
		ButtonCancel,
		ButtonYes,
		ButtonNo,
		ButtonAccept,
		ButtonStart,
		ButtonStop,
		ButtonUpdate,
		ButtonExecute,
		ButtonConnect,
		ButtonDisconnect,
		ButtonLoad,
		ButtonSave,
		ButtonEdit,
		ButtonRestore,
		ButtonBack,
		ButtonNext,
		ButtonClose,
		ButtonRestart,
		ButtonError,
		LabelPassword,
		LabelPleaseWait,
		LabelStepX,
		LabelStepOf,
		LabelCommunicationInterface,
		LabelBaudRate,
		LabelBaudX,
		LabelKBitX,
		ToolTipAcceptInput,
		ToolTipCancelInput,
		ToolTipExecuteTask,
		ToolTipCancelTask,
		HintEmpty,
		HintUnselected,
		HintSearching,
		HintNoneFound,
		WordYes,
		WordNo,
		WordWarning,
		WordDefault
	}

	#endregion

	#region Enumerations (DeviceWatcher)

	/// <summary>
	/// The values equal the Windows DBT_ device-change codes carried in the wParam of
	/// WM_DEVICECHANGE, from DBT_DEVNODES_CHANGED 0x0007 to DBT_USERDEFINED 0xffff. A received code
	/// therefore maps onto a member with a plain cast.
	/// </summary>
	enum DeviceWatcherEventCode {
		DeviceNodesChanged               = 0x0007,
		QueryChangeConfiguration         = 0x0017,
		ConfigurationChanged             = 0x0018,
		ConfigurationChangeCanceled      = 0x0019,
		DeviceArrival                    = 0x8000,
		DeviceQueryRemove                = 0x8001,
		DeviceQueryRemoveFailed          = 0x8002,
		DeviceRemovePending              = 0x8003,
		DeviceRemoveComplete             = 0x8004,
		DeviceTypeSpecific               = 0x8005,
		CustomEvent                      = 0x8006,
		UserDefined                      = 0xffff
	}

	#endregion

	#region Enumerations (NumericalCondition)

	/// <summary>
	/// Six operators numbered 0 (Equal) to 5 (GreaterOrEqual). The Or variants differ from Less and
	/// Greater only in also accepting equality.
	/// </summary>
	enum NumericalConditionComparisonType {
		Equal,
		NotEqual,
		Less,
		LessOrEqual,
		Greater,
		GreaterOrEqual
	}

	#endregion
}

namespace FirmwareManager {

	#region Enumerations (Flash)

	/// <summary>
	/// The four Label members take 0 to 3 and the six Step members take 4 to 9.
	/// </summary>
	enum FlashFormCaption {
		LabelProtocol,
		LabelFlow,
		LabelPort,
		LabelBaudRate,
		StepLoadBootloader,
		StepGetInformation,
		StepEraseFirmware,
		StepWriteFirmware,
		StepReadSettings,
		StepWriteSettings
	}

	enum FlashFormMessage {
		TaskStarted,
		TaskFinished,
		PortOpened
	}

	/// <summary>
	/// There are 39 keys, numbered 0 to 38. FlashModeFailed1 (3) and FlashModeFailed2 (11) are
	/// separate members with their own values.
	/// </summary>
	enum FlashTaskMessage {
		CheckPortAvailability,
		CheckPortUse,
		FlashModeSuccess,
		FlashModeFailed1,
		CheckJumper,
		CheckModule,
		CheckPortNumber,
		CheckPortOpen,
		CheckBaudRate,
		TransferBootloader,
		BootloaderFailed,
		FlashModeFailed2,
		LoopbackDetected,
		CheckBoard,
		CheckFirmware,
		BootloaderVersion,
		BootloaderInfoFailed,
		ProcessorCount,
		ProcessorCountFailed,
		ProcessorType,
		ProcessorTypeFailed,
		UnsuitableProcessor,
		HardwareVersion,
		HardwareInfoFailed,
		OtpNotSet,
		ReadOtpFailed,
		OtpTimestamp,
		ExecutionAborted,
		EraseSectors,
		EraseFailed,
		EntryPoint,
		WriteProgram,
		WriteProgramFailed,
		WriteOtp,
		WriteOtpFailed,
		ReadProgram,
		ReadProgramFailed,
		NoSettings,
		LeaveFailed
	}

	#endregion

	#region Enumerations (Main)

	/// <summary>
	/// There are 61 keys, numbered 0 to 60. Each button key is followed directly by its ToolTip
	/// key.
	/// </summary>
	enum MainFormCaption {
		HeaderText,
		GroupBoxFirmware,
		GroupBoxSettings,
		ButtonLoad,
		ButtonLoadToolTip,
		ButtonSave,
		ButtonSaveToolTip,
		ButtonFlash,
		ButtonFlashToolTip,
		ButtonEdit,
		ButtonEditToolTip,
		ButtonRead,
		ButtonReadToolTip,
		ButtonWrite,
		ButtonWriteToolTip,
		ButtonSmp,
		ButtonSmpToolTip,
		ColumnHeaderAttribute,
		ColumnHeaderParameter,
		ColumnHeaderValue,
		LoadFirmwareFile,
		SaveFirmwareFile,
		ProgramSize,
		ByteAmount,
		EntryPoint,
		OccupiedSectors,
		TargetProcessor,
		ParameterStructure,
		TypeIdentification,
		BoardType,
		LoadFirmware,
		SaveFirmware,
		FlashFirmware,
		EditParameter,
		ReadSettings,
		WriteSettings,
		ParameterModuleName,
		ParameterOrderNumber,
		ParameterModuleId,
		ParameterGroupNumber,
		ParameterCommunicationMode,
		ParameterBaudRateSerial,
		ParameterBaudRateCan,
		ParameterDefaultJerk,
		ParameterDefaultVelocity,
		ParameterDefaultAcceleration,
		ParameterMaxMotorVoltage,
		ParameterMinMotorVoltage,
		ParameterMaxLogicVoltage,
		ParameterMinLogicVoltage,
		ParameterPasswordDiagnostics,
		ParameterPasswordProfi,
		ParameterPasswordFlash,
		ParameterPasswordAdvanced,
		ParameterPasswordRoot,
		ParameterCustomerOption,
		ParameterLifeSignTime,
		ParameterLifeSignId,
		ParameterMaxTemperature,
		ParameterMinTemperature,
		ParameterWriteAccessCount
	}

	#endregion

	#region Enumerations (OTP)

	enum OtpEditCaption {
		FormTitle,
		LabelBoardVersion,
		LabelBuildYear,
		LabelBuildWeek
	}

	#endregion

	#region Enumerations (SMP)

	enum SmpCommandCaption {
		LabelCommand,
		LabelIdentifier,
		LabelPassword
	}

	enum SmpProgressMessage {
		CommandExecuted,
		CommandFailed
	}

	#endregion

	#region Enumerations (TextEdit)

	/// <summary>
	/// Public, unlike the other enums here, so it may appear in the signatures of public members.
	/// </summary>
	public enum TextEditInputType {
		String4,
		NonEmptyString8,
		NonEmptyString14,
		NonEmptyPassword14,
		ValueByte,
		ValueFloat,
		ValueUInt16,
		HexValueUInt16,
		ValueUInt32
	}

	#endregion
}
