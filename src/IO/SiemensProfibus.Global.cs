/*
 * Fields shared by the port's methods: the legacy flag, the card number, the exchange buffer, the
 * handle and the mapped pointer.
 */
using System;

namespace Selvinex.IO
{
  internal partial class SiemensProfibus
  {
    private bool legacy; private Byte card;
    private Selvinex.Wrapping.DplibExchangeBuffer buffer; private IntPtr handle; private IntPtr pointer;
  }
}
