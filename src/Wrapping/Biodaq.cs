using System;
using System.Runtime.InteropServices;
using Selvinex.Common;

namespace Selvinex.Wrapping {

	#region Enumerations

	/// <summary>
	/// DAQNavi ErrorCode: 0 is success, 0xA... values are warnings, 0xE... values are errors.
	/// </summary>
	enum BiodaqReturnCode : uint {
		ErrorFunctionNotSupported = 0xE0000008
	}

	/// <summary>
	/// AccessMode of AdxDeviceOpen.
	/// </summary>
	enum BiodaqAccessMode : int {
		Write = 1,
		WriteWithReset = 2
	}

	/// <summary>
	/// ModuleType of AdxDeviceGetModuleHandle.
	/// </summary>
	enum BiodaqModuleType : int {
		Ai = 3,
		Ao = 4,
		Dio = 5
	}

	/// <summary>
	/// PropertyId values of AdxPropertyRead and AdxPropertyWrite.
	/// </summary>
	enum BiodaqDeviceProperty : int {
		FeatureChannelNumberMax = 26,
		VrgTypeOfChannels = 52
	}

	#endregion

	/// <summary>
	/// P/Invoke declarations for Advantech's DAQNavi C API, with small helpers for single
	/// property values and single analog samples.
	/// </summary>
	internal static class Biodaq {
		public const string DLL_NAME = "biodaq.dll";

		#region Procedures

		[DllImport(DLL_NAME, EntryPoint = "AdxDeviceOpen")]
		public static extern BiodaqReturnCode AdxDeviceOpen(int number, BiodaqAccessMode mode, out IntPtr device);

		[DllImport(DLL_NAME, EntryPoint = "AdxDeviceClose")]
		public static extern BiodaqReturnCode AdxDeviceClose(IntPtr device);

		[DllImport(DLL_NAME, EntryPoint = "AdxDeviceReset")]
		public static extern BiodaqReturnCode AdxDeviceReset(IntPtr device, int state);

		[DllImport(DLL_NAME, EntryPoint = "AdxDeviceGetModuleHandle")]
		public static extern BiodaqReturnCode AdxDeviceGetModuleHandle(IntPtr device, BiodaqModuleType type, int index, out IntPtr module);

		[DllImport(DLL_NAME, EntryPoint = "AdxPropertyRead")]
		public static extern BiodaqReturnCode AdxPropertyRead(IntPtr handle, BiodaqDeviceProperty property, int size, out int value, IntPtr length, IntPtr attribute);

		[DllImport(DLL_NAME, EntryPoint = "AdxPropertyWrite")]
		public static extern BiodaqReturnCode AdxPropertyWrite(IntPtr handle, BiodaqDeviceProperty property, int size, int[] values, int notify);

		[DllImport(DLL_NAME, EntryPoint = "AdxDoWritePorts")]
		public static extern BiodaqReturnCode AdxDoWritePorts(IntPtr dio, int start, uint count, byte[] data);

		[DllImport(DLL_NAME, EntryPoint = "AdxDiReadPorts")]
		public static extern BiodaqReturnCode AdxDiReadPorts(IntPtr dio, int start, int count, [Out] byte[] data);

		/// <summary>
		/// Raw data is left out with IntPtr.Zero; the scaled values are read.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "AdxAiReadSamples")]
		public static extern BiodaqReturnCode AdxAiReadSamples(IntPtr ai, int start, int count, IntPtr raw, [Out] double[] scaled);

		/// <summary>
		/// Raw data is left out with IntPtr.Zero; the scaled values are written.
		/// </summary>
		[DllImport(DLL_NAME, EntryPoint = "AdxAoWriteSamples")]
		public static extern BiodaqReturnCode AdxAoWriteSamples(IntPtr ao, int start, int count, IntPtr raw, double[] scaled);

		#endregion

		/// <summary>
		/// Reads a property that holds one 32-bit value.
		/// </summary>
		public static BiodaqReturnCode GetProperty(IntPtr handle, BiodaqDeviceProperty property, out int value) {
			return AdxPropertyRead(handle, property, sizeof(int), out value, IntPtr.Zero, IntPtr.Zero);
		}

		/// <summary>
		/// Writes count 32-bit values to a property and applies them at once.
		/// </summary>
		public static BiodaqReturnCode SetProperty(IntPtr handle, BiodaqDeviceProperty property, int count, int[] values) {
			return AdxPropertyWrite(handle, property, count * sizeof(int), values, 1);
		}

		/// <summary>
		/// Writes one scaled sample to an analog output channel.
		/// </summary>
		public static BiodaqReturnCode WriteAnalogPort(IntPtr ao, uint channel, double value) {
			return AdxAoWriteSamples(ao, (int)channel, 1, IntPtr.Zero, new double[] { value });
		}

		/// <summary>
		/// Reads one scaled sample from an analog input channel.
		/// </summary>
		public static BiodaqReturnCode ReadAnalogPort(IntPtr ai, uint channel, out double value) {
			double[] scaled = new double[1];
			BiodaqReturnCode code = AdxAiReadSamples(ai, (int)channel, 1, IntPtr.Zero, scaled);
			value = scaled[0];
			return code;
		}

		/// <summary>
		/// Error codes become an ErrorInfo carrying the localized text for that code; warnings pass.
		/// </summary>
		public static void Assert(BiodaqReturnCode code) {
			if((uint)code >= 0xE0000000) throw new ErrorInfo(Localizer.GetString(code));
		}
	}
}
