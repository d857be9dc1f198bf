/*
 * Declares the flash and information enums: command codes, error codes, processor identifiers,
 * protocol result flags and 32-bit masks. The masks are built from one another. Each
 * InfoViewFirmwareType value is the OR of InfoViewSoftwareCode bits, and each InfoViewBoardType
 * value is the OR of firmware type masks. 0x80000000 marks Unknown in all three.
 */
namespace Selvinex.Flash {

	#region Enumerations (Flash)

	/// <summary>
	/// Codes 0x0000 to 0x000a, one per command. C# allows the trailing comma after GetCpuCount.
	/// </summary>
	enum CommandHeaderFlashCode {
		None                             = 0x0000,
		Erase                            = 0x0001,
		Program                          = 0x0002,
		Abort                            = 0x0003,
		GetMemory                        = 0x0004,
		GetCpuType                       = 0x0005,
		GetVersionSelvinex                 = 0x0006,
		GetVersionTi                     = 0x0007,
		GetErrorInfo                     = 0x0008,
		GetHardwareId                    = 0x0009,
		GetCpuCount                      = 0x000a,
	}

	enum FlashProgramErrorCode {
		NoEntryPoint,
		WrongTargetProcessor,
		NoFlashableData,
		UnknownTargetProcessor
	}

	/// <summary>
	/// Names are case-sensitive, so F281X (1) and F281x (2) are distinct members. F281x (2) and
	/// F28035 (191) have the same values as TiProcessorType's F281X and F28035.
	/// </summary>
	public enum FlashProgramTargetProcessor {
		Unknown                          = 0,
		F281X                            = 1,
		F281x                            = 2,
		F28035                           = 191
	}

	/// <summary>
	/// Single-bit values that combine, e.g. HeaderSuccess | DataSuccess | FlashSuccess = 42.
	/// NoResult is 0, the empty set, so test for a member with &amp; rather than ==.
	/// </summary>
	[System.Flags]
	public enum FlashProtocolCommandResult {
		NoResult                         = 0,
		FeedbackReceipt                  = 1,
		HeaderSuccess                    = 2,
		HeaderFailure                    = 4,
		DataSuccess                      = 8,
		DataFailure                      = 16,
		FlashSuccess                     = 32,
		FlashFailure                     = 64,
		RequestSuccess                   = 128
	}

	/// <summary>
	/// Pta 0x07e001ff is the firmware masks Pta, Ers, Evg and Wintertechnik (0x1ff) plus CanOpen.
	/// Eamv 0x001ffe00 is Eamv + Mag + Ddfi (0x1fe00 + 0x60000 + 0x180000), so the Ddfi board mask
	/// lies inside it.
	/// </summary>
	public enum InfoViewBoardType : uint {
		Pta                              = 0x07e001ff,
		Eamv                             = 0x001ffe00,
		Ddfi                             = 0x00180000,
		Unknown                          = 0x80000000
	}

	enum InfoViewErrorCode {
		NotSupported,
		IncompatibleSettings
	}

	public enum InfoViewFirmwareType : uint {
		Pta                              = 0x00000007,
		Ers                              = 0x00000018,
		Evg                              = 0x00000060,
		Wintertechnik                    = 0x00000180,
		Eamv                             = 0x0001fe00,
		Mag                              = 0x00060000,
		Ddfi                             = 0x00180000,
		CanOpen                          = 0x07e00000,
		Unknown                          = 0x80000000
	}

	/// <summary>
	/// Each debug bit sits directly above its release bit, e.g. Ers 0x8 and ErsDebug 0x10.
	/// </summary>
	[System.Flags]
	public enum InfoViewSoftwareCode : uint {
		Pta                              = 0x00000001,
		PtaDebug                         = 0x00000002,
		PtaObsolete                      = 0x00000004,
		Ers                              = 0x00000008,
		ErsDebug                         = 0x00000010,
		Evg                              = 0x00000020,
		EvgDebug                         = 0x00000040,
		Wintertechnik                    = 0x00000080,
		WintertechnikDebug               = 0x00000100,
		Eamv                             = 0x00000200,
		EamvDebug                        = 0x00000400,
		Vcu                              = 0x00000800,
		VcuDebug                         = 0x00001000,
		Ppu                              = 0x00002000,
		PpuDebug                         = 0x00004000,
		Sru                              = 0x00008000,
		SruDebug                         = 0x00010000,
		Mag                              = 0x00020000,
		MagDebug                         = 0x00040000,
		Ddfi                             = 0x00080000,
		DdfiDebug                        = 0x00100000,
		PtaCanOpen                       = 0x00200000,
		PtaCanOpenDebug                  = 0x00400000,
		ErbCanOpen                       = 0x00800000,
		ErbCanOpenDebug                  = 0x01000000,
		LwaCanOpen                       = 0x02000000,
		LwaCanOpenDebug                  = 0x04000000,
		Unknown                          = 0x80000000
	}

	enum TiFirmwareErrorCode {
		MissingEntryPoint,
		UnsupportedTarget,
		MissingFlashableData,
		UnknownTarget
	}

	enum TiProcessorErrorCode {
		UnsupportedProcessor,
		MissingBootloader,
		WrongSectorIndex
	}

	/// <summary>
	/// Values are not ascending: F28069 is 159, between F281X (2) and F28035 (191).
	/// </summary>
	enum TiProcessorType {
		F281X                            = 2,
		F28035                           = 191,
		F28069                           = 159
	}

	#endregion
}
