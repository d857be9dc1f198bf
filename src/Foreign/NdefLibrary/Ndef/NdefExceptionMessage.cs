/*
 * Holds the NDEF code's exception message keys as one enum of 32 members, numbered implicitly 0 to
 * 31.
 */
namespace Selvinex.Foreign.NdefLibrary.Ndef {

	#region Enumerations

	/// <summary>
	/// Members are in alphabetical order, so adding one in its place renumbers every key after it.
	/// </summary>
	enum NdefExceptionMessage {
		ExInvalidCopy,
		ExLaunchAppArgumentsEmpty,
		ExLaunchAppPlatformLength,
		ExLaunchAppPlatformMissing,
		ExLaunchAppPlatformsEmpty,
		ExLaunchAppWpId,
		ExMailtoAddressEmpty,
		ExMailtoAddressNotValid,
		ExMessageBeginLate,
		ExMessageBeginMissing,
		ExMessageEndLate,
		ExMessageInvalidChunkedId,
		ExMessageInvalidChunkedType,
		ExMessageNoBeginOrEnd,
		ExMessagePartialChunk,
		ExMessageUnexpectedEnd,
		ExNearSpeakLanguageWrongLength,
		ExNearSpeakNoCloudId,
		ExNearSpeakNoLanguage,
		ExNearSpeakNoText,
		ExNokiaAccessoriesProductEmpty,
		ExNokiaAccessoriesSerialEmpty,
		ExNokiaAccessoriesSerialFormat,
		ExRawUriNoAbbreviation,
		ExRecordNoType,
		ExRecordUnchangedId,
		ExRecordUnchangedTypeName,
		ExSmsBodyEmpty,
		ExSmsNumberEmpty,
		ExSocialNoUser,
		ExSpUriEmpty,
		ExTelNumberEmpty
	}

	#endregion
}
