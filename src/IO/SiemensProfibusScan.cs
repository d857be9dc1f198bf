/*
 * Lists usable card numbers. When a WMI query finds a system driver with the queried description,
 * cards 1 and 2 are each probed with dpn_init and recorded on success. Run as a TaskThread, the
 * scan leaves its list in Result for reading after the thread ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using Selvinex.Common;
using Selvinex.Wrapping;


namespace Selvinex.IO
{
  using System;
  using System.Collections.Generic;
  using System.Management;
  

  internal class SiemensProfibusScan : TaskThread
  {
    public byte[] Result = new byte[0]; // to read data after thread has been terminated


    public SiemensProfibusScan()
      : base() { }


    protected override void ExecuteTask()
    {
      this.Result = GetAvailable();
    }


    public static byte[] GetAvailable()
    {
      List<Byte> found = new List<byte>();

      if ((new ManagementObjectSearcher(new SelectQuery("SELECT * FROM   Win32_SystemDriver       WHERE  Description = 'Siemens CP5611 / CP5613'"))).Get().Count > 0)
      {
        for (byte card = 1; card <= 2; card++)
        {
          DplibExchangeBuffer buffer = new DplibExchangeBuffer();
          buffer.Reference = card;
          buffer.Rights = DplibAccessRights.SystemNotCentral | DplibAccessRights.RoleNotCentral;

          Dplib.dpn_get_mode(ref buffer);

          // Only dpn_init's status decides; the dpn_get_mode result is not used, and a found card
          // is reset again.
          if (Dplib.dpn_init(ref buffer) == DplibStatus.Ok)
          {
            found.Add(card);

            Dplib.dpn_reset(ref buffer);
          }
        }
      }

      return found.ToArray();
    }
  }
}
