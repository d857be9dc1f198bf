/*
 * Declares WriteBits, a void callback taking two ints, Bits and Count.
 */
namespace Selvinex.Foreign.PdfFileWriter {

	#region Delegates

	delegate void WriteBits(int Bits, int Count);

	#endregion

}
