namespace Selvinex.GUI
{
    /// <summary>
    /// The available captions of the SelectPortDialog
    /// </summary>
    internal enum SelectPortDialogCaption
    {
        /// <summary>
        /// The members are numbered implicitly from 0, so inserting one renumbers those that
        /// follow.
        /// </summary>
        InputCommunicationInterface,
        InputBaudRate,
        CommunicationSearching,
        CommunicationNone
    }
}
