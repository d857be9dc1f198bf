/*
 * Reads a module's flash sectors one by one until it finds a settings block, which it exposes as
 * Info. ExecuteFlash builds the sector order, reads each sector over the flash port and asks
 * InfoView.FindOffset whether the block is in the data. It throws ErrorInfo if a read fails or no
 * sector holds the block. GetDuration gives a time estimate that depends on the serial baud rate
 * and the processor.
 */
namespace FirmwareManager
{
	using System;
	using System.Collections.Generic;
	using Selvinex.Common;
	using Selvinex.Flash;

	/// <summary>
	/// Read flash task.
	/// </summary>
	public class ReadInfo : FlashTask
	{
		#region Methods
		private InfoView info;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="processor">The processor of the module to read.</param>
		public ReadInfo(FlashProgramTargetProcessor processor)
			: base(processor)
		{
		}
		
		/// <summary>
		/// The info view.
		/// </summary>
		public InfoView Info
		{
			get
			{
				return info;
			}
			private set
			{
				info = value;
			}
		}

		/// <summary>
		/// The duration of the task.
		/// </summary>
		protected override int GetDuration()
		{
			// The port must be a Selvinex serial port, and rates other than the three listed throw
			// NotSupportedException; F28035 gets the shorter estimate at each rate.
			switch (((Selvinex.IO.SerialPort)flash.Port).Rate)
			{
				case Selvinex.IO.SerialPortBaudRate.Baud9600:		return processor == FlashProgramTargetProcessor.F28035 ? 30 : 55;
				case Selvinex.IO.SerialPortBaudRate.Baud19200:	return processor == FlashProgramTargetProcessor.F28035 ? 15 : 30;
				case Selvinex.IO.SerialPortBaudRate.Baud38400:	return processor == FlashProgramTargetProcessor.F28035 ? 10 : 15;
				default:										throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Execute flash process.
		/// </summary>
		/// <param name="raw">Raw mode.</param>
		/// <param name="board">Board version.</param>
		protected override void ExecuteFlash(bool raw, ushort board)
		{
			Progress(2);

			// Capacity is set to the sector count and then drives the loop that fills the list
			// with indices 0 to count-1.
			List<int> sectors = new List<int>(FlashProgram.GetSectorCount(processor));

			for (int i = 0; i < sectors.Capacity; i++)
			{
				sectors.Add(i);
			}

			// For processors other than F28035, the first and last entries are swapped so the last
			// sector is read first, e.g. 4 sectors are read in the order 3, 1, 2, 0.
			if (processor != FlashProgramTargetProcessor.F28035)
			{
				sectors[0] = sectors.Count - 1;
				sectors[sectors.Count - 1] = 0;
			}

			for (int i = 0; i < sectors.Count; i++)
			{
				uint address = FlashProgram.GetSectorAddress(processor, sectors[i]);
				uint length = FlashProgram.GetSectorLength(processor, sectors[i]);

				// The message reports twice the sector length.
				Message(Localizer.GetString(FlashTaskMessage.ReadProgram, length * 2, address));
				byte[] data;

				// Success is tested by masking the result with the RequestSuccess flag, and a
				// failed read aborts the whole task.
				if ((flash.GetMemory(address, (ushort)length, out data) & FlashProtocolCommandResult.RequestSuccess) != FlashProtocolCommandResult.RequestSuccess)
				{
					ErrorInfo error = new ErrorInfo(Localizer.GetString(FlashTaskMessage.ReadProgramFailed));
					error.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
					throw error;
				}

				int offset;

				if (InfoView.FindOffset(data, 0, data.Length, out offset))
				{
					// The first sector that holds the block wins, and the loop stops there.
					Info = new InfoView(data, offset, sectors[i]);
					break;
				}
			}

			// Info is still null only when every sector was read without finding the block.
			if (null == Info)
			{
				throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.NoSettings));
			}
		}
		#endregion
	}
}
