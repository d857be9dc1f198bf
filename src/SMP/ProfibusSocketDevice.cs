/*
 * Bundles one Profibus slave with the mutable exchange state kept for it: data buffers, collected
 * fragments, an expiration time, a counter and progress markers.
 */
using System;
using System.Collections.Generic;

namespace Selvinex.SMP
{
	internal class ProfibusSocketDevice
	{
		public IO.ProfibusPortSlave Slave { get; private set; }
		public List<Byte[]> Fragments { get; private set; }

		public DateTime Expiration { get; set; }

		public Byte[] Output { get; set; }
		public Byte[] Input { get; set; }
		public Byte Counter { get; set; }

		public Byte State { get; set; }
		public Int32 Position { get; set; }

		public ProfibusSocketDevice(IO.ProfibusPortSlave slave)
		{
			Slave = slave;
			Fragments = new List<Byte[]>();
		}
	}
}
