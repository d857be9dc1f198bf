namespace Selvinex.IO
{
    /// <summary>
    /// A CAN remote request frame: identifier and DLC, no data.
    /// </summary>
    internal class RemoteFrame : CanFrame
    {
        public RemoteFrame(uint identifier, int dlc)
            : base(identifier, 0, dlc)
        {
        }
    }
}
