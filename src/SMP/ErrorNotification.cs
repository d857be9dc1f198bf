/*
 * Wraps a response whose payload is a single byte as an error notification, and exposes that byte
 * as an error code.
 */
namespace Selvinex.SMP
{
    using Common;

    internal partial class ErrorNotification : ResponseMessage
    {
        public ErrorNotification(byte address, SmpCmdCode command, byte[] data, int offset, int length)
            : base(address, command, data, offset, length)
        {
        }
        public SmpErrorCode Error
        {
            get
            {
                return (SmpErrorCode)Data[0];
            }
        }
        public override string ToString()
        {
            return Strings.WordSequence(
                GetType().Name,
                Address,
                Command,
                Error);
        }
        public static bool TryCreate(byte address, SmpCmdCode command, byte[] data, int offset, int length, out ResponseMessage response)
        {
            response = null;
            // Only the shape of the payload decides. Any command except FRAG_ACK that carries
            // exactly one byte becomes an error notification; otherwise the out value stays null
            // and the method returns false.
            if (command != SmpCmdCode.FRAG_ACK && length == 1) response = new ErrorNotification(address, command, data, offset, length);                 
            return response != null;
        }
    }
}
