/*
 * Runs one serial-port flashing session for a given target processor. Launch builds the serial
 * flash wrapper, starts the task and returns the subclass's duration estimate. ExecuteTask then
 * opens the port, enters flash mode, uploads a bootloader, confirms it answers, and reads its
 * version, CPU count, CPU type and hardware id. It stops on a processor type mismatch and shows
 * the OTP timestamp when the device is locked. It then hands off to the subclass's ExecuteFlash
 * and leaves flash mode, raising every failure as ErrorInfo with hints and closing the port once
 * it was opened.
 */
using System;
using Selvinex.Common;
using Selvinex.Flash;
using Selvinex.IO;
using System.Threading;

namespace FirmwareManager
{
  public abstract class FlashTask : TaskThread
  {
    /// <summary>
    /// Target processor from the constructor; it selects the bootloader and OTP address and must
    /// match the CPU type the device reports.
    /// </summary>
    protected FlashProgramTargetProcessor processor;
    protected SerialFlash flash;

    protected FlashTask(FlashProgramTargetProcessor processor)
    {
      this.processor = processor;
    }

    public int Launch(SerialPort port)
    {
      // flash is assigned before the inherited Launch is called, because ExecuteTask reads it and
      // would find it null otherwise.
      flash = new SerialFlash(port);
      Launch();
      return GetDuration();
    }

    protected abstract int GetDuration();
    /// <summary>
    /// raw is the unlocked flag from the autobaud lock made after the bootloader starts; board is
    /// the hardware id, which may be 0xFFFF.
    /// </summary>
    protected abstract void ExecuteFlash(bool raw, ushort board);

    protected override void ExecuteTask()
    {
      try // Open port
      {
        flash.Port.Open();
      }
      catch (ErrorInfo e)
      {
        // The open failure happens before the try/finally below, so the port is not closed here;
        // the caught error is rethrown with port hints added.
        ErrorInfo openFailed = e;
        openFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckPortAvailability));
        openFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckPortUse));
        throw openFailed;
      }

      try // Close port
      {
        // Start flash mode:
        Progress(0);
        bool unlocked;
        // A failed first lock means flash mode never started, so the hints point at wiring,
        // jumper, port number and baud rate.
        if (flash.LockAutobaud(out unlocked))
          Message(Localizer.GetString(FlashTaskMessage.FlashModeSuccess));
        else
        {
          ErrorInfo flashModeFailed = new ErrorInfo(Localizer.GetString(FlashTaskMessage.FlashModeFailed1));
          flashModeFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckJumper));
          flashModeFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckModule));
          flashModeFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckPortNumber));
          flashModeFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckPortOpen));
          flashModeFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckBaudRate));
          throw flashModeFailed;
        }

        // Start bootloader:
        byte[] bootloader = FlashProgram.CreateBootloader(processor);
        Message(Localizer.GetString(FlashTaskMessage.TransferBootloader, bootloader.Length));
        if (!flash.TransmitBootloader(bootloader))
          throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.BootloaderFailed));
        // Waits 100 ms after the upload before the second autobaud lock, which checks that the
        // bootloader answers.
        System.Threading.Thread.Sleep(100);

        // Check port communication:
        if (!flash.LockAutobaud(out unlocked))
        {
          ErrorInfo communicationFailed = new ErrorInfo(Localizer.GetString(FlashTaskMessage.FlashModeFailed2));
          communicationFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckFirmware));
          communicationFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckBaudRate));
          throw communicationFailed;
        }
        Progress(1);

        // Get bootloader info:
        uint version;
        // Results are flag sets, so success needs the RequestSuccess bit; the version shows as
        // version >> 8 and its low byte, e.g. 0x0203 gives 2 and 3.
        if ((flash.GetVersionSelvinex(out version) & FlashProtocolCommandResult.RequestSuccess) == FlashProtocolCommandResult.RequestSuccess)
          Message(Localizer.GetString(FlashTaskMessage.BootloaderVersion, version >> 8, (byte)version));
        else if (flash.LockAutobaud(out unlocked))
        {
          // The version request failed, yet the autobaud lock still works, which this code reports
          // as a loopback.
          ErrorInfo loopbackDetected = new ErrorInfo(Localizer.GetString(FlashTaskMessage.LoopbackDetected));
          loopbackDetected.AddNotice(Localizer.GetString(FlashTaskMessage.CheckBoard));
          throw loopbackDetected;
        }
        else
        {
          ErrorInfo bootloaderInfoFailed = new ErrorInfo(Localizer.GetString(FlashTaskMessage.BootloaderInfoFailed));
          bootloaderInfoFailed.AddNotice(Localizer.GetString(FlashTaskMessage.CheckFirmware));
          throw bootloaderInfoFailed;
        }

        ushort processors;
        if ((flash.GetCpuCount(out processors) & FlashProtocolCommandResult.RequestSuccess) == FlashProtocolCommandResult.RequestSuccess)
          Message(Localizer.GetString(FlashTaskMessage.ProcessorCount, processors));
        else
          throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.ProcessorCountFailed));

        ushort processorType, processorSubType;
        if ((flash.GetCpuType(out processorType, out processorSubType) & FlashProtocolCommandResult.RequestSuccess) == FlashProtocolCommandResult.RequestSuccess)
        {
          string processorInfo = ((FlashProgramTargetProcessor)processorType).ToString();
          // Subtype 1 gives "Rev.A" and 2 gives "Rev.B"; subtype 0 adds no suffix.
          if (processorSubType > 0)
            processorInfo += String.Format(" Rev.{0}", (char)('A' - 1 + processorSubType));
          Message(Localizer.GetString(FlashTaskMessage.ProcessorType, processorInfo));
        }
        else
          throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.ProcessorTypeFailed));

        // Stops before any memory access when the reported type differs from the processor the
        // task was built for.
        if (processorType != (ushort)processor)
          throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.UnsuitableProcessor));

        ushort hardwareVersion;
        if ((flash.GetHardwareId(out hardwareVersion) & FlashProtocolCommandResult.RequestSuccess) == FlashProtocolCommandResult.RequestSuccess)
        {
          // 0xFFFF suppresses the message; otherwise 205 shows as 2 and 5.
          if (hardwareVersion != 0xFFFF)
            Message(Localizer.GetString(FlashTaskMessage.HardwareVersion, hardwareVersion / 100, hardwareVersion % 100));
        }
        else
          throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.HardwareInfoFailed));

        // unlocked holds the result of the lock made after the bootloader started, since the
        // earlier value is overwritten there.
        if (unlocked)
          Message(Localizer.GetString(FlashTaskMessage.OtpNotSet));
        else
        {
          byte[] oldOtp;
          // Reads 50 words (100 bytes) at the processor's OTP address to show the stored flash timestamp.
          if ((flash.GetMemory(FlashProgram.GetOtpAddress(processor), 50, out oldOtp) & FlashProtocolCommandResult.RequestSuccess)
            != FlashProtocolCommandResult.RequestSuccess)
            throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.ReadOtpFailed));
          Message(Localizer.GetString(FlashTaskMessage.OtpTimestamp, new OtpArea(oldOtp).FlashTimestamp));
        }

        // Runs only after every check above has passed.
        ExecuteFlash(unlocked, hardwareVersion);

        // Stop flash mode:
        if ((flash.Abort() & FlashProtocolCommandResult.HeaderFailure) != FlashProtocolCommandResult.HeaderFailure)
          throw new ErrorInfo(Localizer.GetString(FlashTaskMessage.LeaveFailed));
      }
      finally // Close port
      {
        // Runs on normal completion and on every exception after a successful open.
        flash.Port.Close();
      }
    }
  }
}
