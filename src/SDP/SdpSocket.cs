/*
 * Wraps a CyclicPort as the access point to the SDP bus. Initialize opens the port and keeps as
 * Members only the slaves whose data lengths and vendor code match. Deinitialize closes the port,
 * and the Set/Get methods exchange cyclic process data and acyclic parameters with one member's
 * slave. Every port access runs inside a lock on the logger object, so calls from different
 * threads are serialized. Each operation wraps port failures in an SdpSocketError with its own
 * error code and, on success, raises its own event after the lock is released.
 */
using System;
using System.Collections.Generic;
using Selvinex.Common;
using Selvinex.IO;
using Selvinex.SMP;

namespace Selvinex.SDP
{
   /// <summary>
   /// Klasse als Schnittstelle zum SDP-Bus
   /// </summary>
   internal partial class SdpSocket
   {
      /// <summary>
      /// Also serves as the lock object for every port access in this class, so replacing this
      /// instance would break the mutual exclusion between the methods.
      /// </summary>
      internal DebugLogger logger;

      public SdpSocket(CyclicPort port)
      {
         logger  = new DebugLogger(this);
         Port    = port;
         // Starts as an empty array rather than null, so Search and callers can iterate before
         // Initialize has run.
         Members = new SdpMember[0];
      }

      public CyclicPort Port { get; private set; }
      public SdpMember[] Members { get; private set; }

      /// <summary>
      /// Members is replaced only after the whole scan succeeds; if opening or scanning throws, the
      /// previous array stays and OnInitialize is not raised.
      /// </summary>
      public void Initialize()
      {
         try
         {
            lock (logger)
            {
               if (!Port.Active)
                  Port.Open();

               var members = new List<SdpMember>();
               foreach (var slave in Port.Slaves)
               {
                  // A slave is accepted only if its output length is 24, its input length is 18
                  // and its vendor is one of the two listed codes; any other slave is skipped
                  // silently.
                  if (slave.OutputLength != 24) continue;
                  if (slave.InputLength != 18)  continue;

                  if (Array.Exists(new [] { (ushort)3776, (ushort)707 },
                     vendor => vendor == slave.Vendor))
                     members.Add(new SdpMember(this, slave));
               }

               Members = members.ToArray();
            }
         }
         catch (Exception ex)
         {
            throw new SdpSocketError(SdpSocketErrorCode.InitializeFailed, this, ex);
         }

         // The event is raised outside the try block, so an exception thrown by a handler reaches
         // the caller unwrapped rather than as an SdpSocketError.
         OnInitialize.Invoke(new InitializeEvent(this)); // Eventbearbeiter
      }
      /// <summary>
      /// The empty default delegate lets the Invoke call run even when no listener has subscribed.
      /// </summary>
      public event Action<InitializeEvent> OnInitialize = delegate { };

      public void Deinitialize()
      {
         try
         {
            lock (logger)
            {
               if (Port.Active)
                  Port.Close();
            }
         }
         catch (Exception ex)
         {
            throw new SdpSocketError(SdpSocketErrorCode.DeinitializeFailed, this, ex);
         }

         OnDeinitialize.Invoke(new DeinitializeEvent(this)); // Eventbearbeiter
      }
      public event Action<DeinitializeEvent> OnDeinitialize = delegate { };

      public void SetCyclic(SdpMember member, CyclicOutput output)
      {
         try
         {
            lock (logger)
            {
               // ToBytes runs inside the try block, so a failure while building the bytes is also
               // reported as SetCyclicFailed.
               Port.Send(member.Slave, output.ToBytes());
            }
         }
         catch (Exception ex)
         {
            throw new SdpSocketError(SdpSocketErrorCode.SetCyclicFailed, this, ex);
         }

         OnSetCyclic.Invoke(new SetCyclicEvent(this, member, output)); // Eventbearbeiter
      }
      public event Action<SetCyclicEvent> OnSetCyclic = delegate { };

      /// <summary>
      /// Returns false with input left null when Receive reports no data, and in that case
      /// OnGetCyclic is not raised.
      /// </summary>
      public bool GetCyclic(SdpMember member, out CyclicInput input)
      {
         input = null;

         try
         {
            lock (logger)
            {
               byte[] data;
               if (Port.Receive(member.Slave, out data))
                  input = new CyclicInput(data);
            }
         }
         catch (Exception ex)
         {
            throw new SdpSocketError(SdpSocketErrorCode.GetCyclicFailed, this, ex);
         }

         if (input != null)
            OnGetCyclic.Invoke(new GetCyclicEvent(this, member, input)); // Eventbearbeiter

         return input != null;
      }
      public event Action<GetCyclicEvent> OnGetCyclic = delegate { };

      public void SetAcyclic(SdpMember member, SmpAdiParamCode code, AcyclicOutput output)
      {
         try
         {
            lock (logger)
            {
               // The parameter address is 0x100 plus the code's byte value, so a code of 5 maps to
               // 0x105; GetAcyclic uses the same mapping.
               Port.Write(member.Slave, (ushort)(0x100 + (byte)code), output.ToBytes());
            }
         }
         catch (Exception ex)
         {
            throw new SdpSocketError(SdpSocketErrorCode.SetAcyclicFailed, this, ex);
         }

         OnSetAcyclic.Invoke(new SetAcyclicEvent(this, member, code, output)); // Eventbearbeiter
      }
      public event Action<SetAcyclicEvent> OnSetAcyclic = delegate { };

      public AcyclicInput GetAcyclic(SdpMember member, SmpAdiParamCode code)
      {
         byte[] rawData;
         AcyclicInput input;

         // The first read asks for 255 bytes. If byte 3 of the reply is above 4, a second read
         // asks for exactly 12 plus that value, so 0x10 gives 28 bytes. The sum is cast to byte,
         // so byte-3 values above 243 wrap around. A reply shorter than 4 bytes makes the index
         // throw, which is reported as GetAcyclicFailed.
         try
         {
            lock (logger)
            {
               // 255 ist der Maximalwert
               rawData = Port.Read(member.Slave, (ushort)(0x100 + (byte)code), 255);

               // Genaue Daten anfordern
               if (rawData[3] > 0x4)
                  rawData = Port.Read(member.Slave, (ushort)(0x100 + (byte)code), (byte)(0xc + rawData[3]));
            }

            // Parsing runs outside the lock but inside the try block, so a reply that cannot be
            // parsed is still reported as GetAcyclicFailed.
            input = new AcyclicInput(rawData);
         }
         catch (Exception ex)
         {
            throw new SdpSocketError(SdpSocketErrorCode.GetAcyclicFailed, this, ex);
         }

         OnGetAcyclic.Invoke(new GetAcyclicEvent(this, member, code, input)); // Eventbearbeiter

         return input;
      }
      public event Action<GetAcyclicEvent> OnGetAcyclic = delegate { };

      /// <summary>
      /// Probes each current member by reading 0x10 bytes at address 0x109, and any exception drops
      /// that member from the result. Members itself is left unchanged, and Search never throws an
      /// SdpSocketError.
      /// </summary>
      public SdpMember[] Search()
      {
         var members = new List<SdpMember>();

         lock (logger)
         {
            foreach (var member in Members)
            {
               try
               {
                  Port.Read(member.Slave, 0x109, 0x10);
                  members.Add(member);
               }
               catch
               {
                  // Modul nicht vorhanden oder antwortet nicht
               }
            }
         }

         OnSearch.Invoke(new SearchEvent(this, members.ToArray())); // Eventbearbeiter

         // Creates a second array separate from the one handed to the event, so a handler that
         // changes its array does not alter the return value.
         return members.ToArray();
      }
      public event Action<SearchEvent> OnSearch = delegate { };

      /// <summary>
      /// Attaches the same handler to all seven events; subscribing the same listener twice
      /// delivers each event twice, and one Unsubscribe call removes only one of those
      /// subscriptions.
      /// </summary>
      public void Subscribe(IListener listener)
      {
         OnInitialize   += listener.OnEvent;
         OnDeinitialize += listener.OnEvent;
         OnSetCyclic    += listener.OnEvent;
         OnGetCyclic    += listener.OnEvent;
         OnSetAcyclic   += listener.OnEvent;
         OnGetAcyclic   += listener.OnEvent;
         OnSearch       += listener.OnEvent;
      }

      public void Unsubscribe(IListener listener)
      {
         OnInitialize   -= listener.OnEvent;
         OnDeinitialize -= listener.OnEvent;
         OnSetCyclic    -= listener.OnEvent;
         OnGetCyclic    -= listener.OnEvent;
         OnSetAcyclic   -= listener.OnEvent;
         OnGetAcyclic   -= listener.OnEvent;
         OnSearch       -= listener.OnEvent;
      }

      public partial class GetAcyclicEvent : TimeEvent
      {
         public SdpMember Member { get; private set; }
         public SmpAdiParamCode Code { get; private set; }
         public AcyclicInput Input { get; private set; }

         public override string ToString()
         {
            // Builds the text from the base event text followed by the member, the parameter code
            // and the parsed input, joined by Strings.WordSequence.
            return Strings.WordSequence(base.ToString(), Member, Code, Input);
         }
      }
      public partial class GetCyclicEvent : TimeEvent
      {
         public SdpMember Member { get; private set; }
         public CyclicInput Input { get; private set; }

         public override string ToString()
         {
            return Strings.WordSequence(base.ToString(), Member, Input);
         }
      }
      public partial class SearchEvent : TimeEvent
      {
         public SdpMember[] Members { get; private set; }

         public override string ToString()
         {
            // The members are first joined into one string separated by "; ", so the whole list
            // becomes a single word in the sequence.
            return Strings.WordSequence(base.ToString(), string.Join("; ", Members));
         }
      }
      public partial class SetAcyclicEvent : TimeEvent
      {
         public SdpMember Member { get; private set; }
         public SmpAdiParamCode Code { get; private set; }
         public AcyclicOutput Output { get; private set; }

         public override string ToString()
         {
            return Strings.WordSequence(base.ToString(), Member, Code, Output);
         }
      }
      public partial class SetCyclicEvent : TimeEvent
      {
         public SdpMember Member { get; private set; }
         public CyclicOutput Output { get; private set; }

         public override string ToString()
         {
            return Strings.WordSequence(base.ToString(), Member, Output);
         }
      }
   }
}
