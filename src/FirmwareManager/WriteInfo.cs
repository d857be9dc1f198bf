/*
 * Rewrites the settings held in one flash sector of the connected drive. It reads the whole
 * sector, finds the settings block in the read bytes and copies the given settings into a view
 * over that buffer. It then erases the sector and programs the buffer back at the same address. A
 * failed read, erase or program step, or a sector with no settings block, ends the task with an
 * ErrorInfo.
 */
using System;
using System.Text;
using Selvinex.Common;
using Selvinex.Flash;

namespace FirmwareManager
{
	public class WriteInfo : FlashTask
	{
		InfoView info;

		public WriteInfo(InfoView info)
			: base(info.GuessedProcessor)
		{
			this.info = info;
		}
		/// <summary>
		/// Returns a fixed figure for each supported serial baud rate, smaller at higher rates. Any
		/// other rate throws NotSupportedException.
		/// </summary>
		protected override int GetDuration()
		{
			switch ((flash.Port as Selvinex.IO.SerialPort).Rate)
			{
				case Selvinex.IO.SerialPortBaudRate.Baud9600:
					return processor == FlashProgramTargetProcessor.F28035 ? 50 : 50;
				case Selvinex.IO.SerialPortBaudRate.Baud19200:
					return processor == FlashProgramTargetProcessor.F28035 ? 25 : 30;
				case Selvinex.IO.SerialPortBaudRate.Baud38400:
					return processor == FlashProgramTargetProcessor.F28035 ? 15 : 15;
			}
			throw new NotSupportedException();
		}
		protected override void ExecuteFlash(bool raw, ushort board)
		{
			Progress(2);

			uint offset = FlashProgram.GetSectorAddress(processor, info.SectorIndex);
			uint length = FlashProgram.GetSectorLength(processor, info.SectorIndex);
			Message(Localizer.GetString(FlashTaskMessage.ReadProgram, length * 2, offset));
			byte[] data;
			// Results are flag sets, so success is tested by masking the RequestSuccess bit rather
			// than comparing the whole value.
			if ((flash.GetMemory(offset, (ushort)length, out data) & FlashProtocolCommandResult.RequestSuccess) != FlashProtocolCommandResult.RequestSuccess)
			{
				ErrorInfo error = new ErrorInfo(Localizer.GetString(FlashTaskMessage.ReadProgramFailed));
				error.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
				throw error;
			}
			int pos;
			if (!InfoView.FindOffset(data, 0, data.Length, out pos))
			{
				throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.NoSettings));
			}
			// The view is built over data, the same buffer that is programmed below.
			new InfoView(data, pos, info.SectorIndex).CopySettingsFrom(info);
			Message(Localizer.GetString(FlashTaskMessage.EraseSectors, (char)('A' + info.SectorIndex)));
			// The erase mask has one bit per sector. For example, index 2 gives 0x4, which matches
			// sector letter C in the message above.
			if ((flash.Erase(1u << info.SectorIndex) & FlashProtocolCommandResult.FlashSuccess) != FlashProtocolCommandResult.FlashSuccess)
			{
				ErrorInfo error = new ErrorInfo(Localizer.GetString(FlashTaskMessage.EraseFailed));
				error.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
				throw error;
			}
			Message(Localizer.GetString(FlashTaskMessage.WriteProgram, data.Length, offset));
			ushort pl = 1;
			if ((flash.Program(offset, data, 0, data.Length, ref pl) & FlashProtocolCommandResult.FlashSuccess) != FlashProtocolCommandResult.FlashSuccess)
			{
				ErrorInfo error = new ErrorInfo(Localizer.GetString(FlashTaskMessage.WriteProgramFailed));
				error.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
				throw error;
			}
		}
	}
}
