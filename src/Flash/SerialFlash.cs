/*
 * Drives the serial side of the flash protocol. LockAutobaud sends one sync byte and inspects the
 * reply to learn whether the device answered. TransmitBootloader streams a bootloader in chunks
 * and waits after each one for the same number of bytes to come back.
 */
using System;
using System.Threading;

using Selvinex.Common;
using Selvinex.IO;

namespace Selvinex.Flash
{
	public class SerialFlash : FlashProtocol
	{
		public SerialFlash(SerialPort port) : base(port)
		{
		}

		protected override void SendData(byte[] data)
		{
			(Port as SerialPort).Send(data);
		}

		protected override bool ReceiveData(out byte[] data)
		{
			return (Port as SerialPort).Receive(0xFF, out data);
		}

		public bool LockAutobaud(out bool raw)
		{
			byte[] send = new byte[] { (byte)"SELVINEX"[0] };

			SendData(send);
			// Gives the device 100 ms to answer before a single receive call.
			Thread.Sleep(100);

			byte[] receive;
			if (!ReceiveData(out receive))
			{
				raw = false;
				return false;
			}

			// An echo of the sync byte as the last byte counts as locked with raw false, while a
			// reply whose text contains SELVINEX counts as locked with raw true.
			if (receive[receive.Length - 1] == (byte)"SELVINEX"[0])
			{
				raw = false;
				return true;
			}

			if (Strings.FromNullTerminated(receive).Contains("SELVINEX"))
			{
				raw = true;
				return true;
			}

			raw = false;
			return false;
		}

		public bool TransmitBootloader(byte[] bootloader)
		{
			int offset = bootloader.Length;
			do
			{
				// For example, a 250-byte image goes out as 100, 100 and 50 bytes.
				int size = Math.Min(offset, 100);
				byte[] data = Bytes.Extract(bootloader, bootloader.Length - offset, size);

				this.SendData(data);
				offset -= size;

				// Each chunk gets its own deadline: its transfer time plus one second.
				DateTime ReceiveTimeout = DateTime.Now.AddMilliseconds((Port as SerialPort).TransferTime(data.Length) + 1000);
				do
				{
					if (this.ReceiveData(out data))
					{
						// Counts down the received bytes until the chunk's full size has come
						// back.
						size -= data.Length;
					}
					else
					{
						if (ReceiveTimeout < DateTime.Now)
						{
							return false;
						}
						Thread.Sleep(1);
					}
				} while (size > 0);
			} while (offset > 0);

			return true;
		}
	}
}
