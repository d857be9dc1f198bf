/*
 * Lists the names of the CAN channels reported by the Canl2 library, either directly through
 * GetAvailable or on a task thread whose ExecuteTask stores them in Result. GetAvailable calls the
 * channel listing three times: twice with no buffer to learn the count, then once with one
 * unmanaged buffer per channel. Those buffers are copied back into managed structures and then
 * freed. A failed call, a count outside 1 to 254, or a changed count yields an empty array.
 */
using Selvinex.Common;
using Selvinex.Wrapping;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Selvinex.IO
{
    internal class SoftingCanScan : TaskThread
    {
        /// <summary>
        /// Communication port addresses of connected devices.
        /// </summary>
        public string[] Result = new string[0];

        public SoftingCanScan()
        {
        }

        protected override void ExecuteTask()
        {
            // Query available interfaces.
            Result = GetAvailable();
        }

        public static string[] GetAvailable()
        {
			List<string> texts = new List<string>();
			uint length = 0;

            if (Canl2.CANL2_get_all_CAN_channels_dot_net(ref length, null) == Canl2ReturnCode.NoError)
            {
                if (length > 0 && length < 255)
                {
                    uint infoLength = 0;
                    if (Canl2.CANL2_get_all_CAN_channels_dot_net(ref infoLength, null) == Canl2ReturnCode.NoError)
                    {
                        // The two counts must agree, so a channel appearing or vanishing between
                        // the calls skips the listing.
                        if (length == infoLength)
                        {
                            Canl2ChannelInfo[] infos = new Canl2ChannelInfo[infoLength];
                            IntPtr[] pointers = new IntPtr[infoLength];

                            for (uint i = 0; i < infoLength; ++i)
                            {
                                infos[i] = new Canl2ChannelInfo();
                                // Each buffer is sized for one Canl2ChannelInfo and is seeded from
                                // a blank structure.
                                pointers[i] = Marshal.AllocCoTaskMem(Marshal.SizeOf(infos[i]));
                                Marshal.StructureToPtr(infos[i], pointers[i], false);
                            }

                            if (Canl2.CANL2_get_all_CAN_channels_dot_net(ref length, pointers) == Canl2ReturnCode.NoError && length == infoLength)
                            {
                                for (uint i = 0; i < length; ++i)
                                {
                                    Marshal.PtrToStructure(pointers[i], infos[i]);
                                    texts.Add(infos[i].Name);
                                }

                            }

                            // All buffers are freed here, whether or not the third call succeeded.
                            for (uint i = 0; i < infoLength; ++i)
                            {
                                Marshal.FreeCoTaskMem(pointers[i]);
                            }
                        }
                    }
                }
            }

            // Convert texts to array.
            return texts.ToArray();
        }
    }
}
