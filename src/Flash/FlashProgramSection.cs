/*
 * Holds a named program section as a name, an unsigned 32-bit address, and a signed offset and
 * length, all set once by the constructor because every setter is private.
 */
using System;

namespace Selvinex.Flash {
	public partial class FlashProgramSection {
		// name property
		private String name;
		public String Name { get { return name; } private set { name = value; } }

		// address property
		private UInt32 address;
		public UInt32 Address { get { return address; } private set { address = value; } }

		// offset property
		private Int32 offset;
		public Int32 Offset { get { return offset; } private set { offset = value; } }

		// length property
		private Int32 length;
		public Int32 Length { get { return length; } private set { this.length = value; } }

		/// <summary>
		/// Values are stored as given, without range checks.
		/// </summary>
		public FlashProgramSection(String name, UInt32 address, Int32 offset, Int32 length) {
			this.Name = name;
			this.Address = address;
			this.Offset = offset;
			this.Length = length;
		}
	}
}
