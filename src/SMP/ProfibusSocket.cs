/*
 * Carries SMP request and response messages over the cyclic input and output buffers of Profibus
 * slaves, reassembling long replies fragment by fragment for each device. InitializeSocket builds
 * the device list and the response queue, so it must run before the other socket calls.
 * SendRequest writes packets into a slave's output; long data is split into fragments, and each
 * fragment except the last waits for an acknowledgement. ReceiveResponse serves queued responses
 * first, then polls devices in rotation. Per-device state (last output and input, stored
 * fragments, counter, state, position, expiration) is shared between sending and receiving, and
 * changes to it raise the events declared here.
 */
namespace Selvinex.SMP {
	using System;
	using System.Collections.Generic;
	using Selvinex.Common;
	using Selvinex.IO;
	
	internal class ProfibusSocket:FragmentationSocket {
		/// <summary>
		/// Devices accepted by InitializeSocket, looked up by slave address when sending or
		/// querying.
		/// </summary>
		private List<ProfibusSocketDevice> devices;
		/// <summary>
		/// Responses that arrived while a fragment acknowledgement was awaited; ReceiveResponse
		/// returns these before it polls any device.
		/// </summary>
		private Queue<ResponseMessage> responses;
		/// <summary>
		/// Rotation index; taken modulo the device count, it makes each poll start at the device
		/// after the last one polled.
		/// </summary>
		private UInt16 access;
		
		public ProfibusSocket(ProfibusPort port):base(port) {
			// Empty handlers let the events be raised without null checks when no listener is
			// subscribed.
			this.OnCounterChange+=delegate(ProfibusSocket.CounterChangeEvent e) {};
			OnStateChange+=delegate(ProfibusSocket.StateChangeEvent e) {};
			OnPositionChange+=delegate(ProfibusSocket.PositionChangeEvent e) {};
			OnDataTrash+=delegate(ProfibusSocket.DataTrashEvent e) {};
			OnFragmentationTrash+=delegate(ProfibusSocket.FragmentationTrashEvent e) {};
		}
		
		protected override void InitializeSocket() {
			if(!Port.Active) {
				Port.Open();
			}
			this.devices=new List<ProfibusSocketDevice>();
			this.responses=new Queue<ResponseMessage>();
			foreach(ProfibusPortSlave slave in((ProfibusPort)Port).Slaves) {
				// A slave is used only if it has exactly 8 output bytes and 16 input bytes and its
				// vendor is in the list below.
				if(slave.OutputLength==8&&slave.InputLength==16) {
					if(Array.Exists<UInt16>(new UInt16[]{
						0x0b11,0x0d05,0x0d93,0x0ec0}, delegate(UInt16 i) {
						return i==slave.Vendor; })) {
						devices.Add(new ProfibusSocketDevice(slave));
					}
				}
			}
			if(devices.Count==0) {
				throw new ErrorInfo(Localizer.GetString(ProfibusSocketErrorCode.NoSlaves));
			}
		}
		
		/// <summary>
		/// Drops partial reassemblies and queued responses without raising FragmentationTrash.
		/// </summary>
		protected override void ResetSocket() {
			this.Port.Flush();
			foreach(ProfibusSocketDevice device in devices) {
				device.Fragments.Clear();
			}
			this.responses.Clear();
		}
		
		protected override void SendRequest(RequestMessage request) {
			ProfibusSocketDevice device=devices.Find(delegate (ProfibusSocketDevice i) {
				return i.Slave.Address==request.Address; });
			if(device==null) {
				throw new ErrorInfo(Localizer.GetString(ProfibusSocketErrorCode.UnknownSlave, new Object[]{
					request.Address}));
			}
			// Packet layout: byte 0 is the data length plus one (command plus data), byte 1 the
			// command, and data from byte 2.
			byte[] packet=new byte[device.Slave.OutputLength];
			// Fits in a single packet when data leaves room for the two header bytes, e.g. up to 6
			// data bytes for an 8-byte output.
			if(request.Data.Length<=packet.Length-2) {
				packet[0]=(byte)(request.Data.Length+1);
				packet[1]=(byte)request.Command;
				Buffer.BlockCopy(request.Data, 0, packet, 2, request.Data.Length);
				// If the last byte is free, it becomes the previous output's last byte plus one,
				// wrapping at 255. Consecutive outputs therefore differ even with equal content.
				// On the first send it stays 0.
				if(request.Data.Length<(packet.Length-2)) {
					if(device.Output != null) {
						unchecked {
							packet[packet.Length-1]=++device.Output[packet.Length-1];
						}
					}
				}
				((ProfibusPort)this.Port).Send(device.Slave, packet);
				// Kept as the base for the next increment of the last byte.
				device.Output = packet;
			} else {
				// Byte 0 counts the bytes still to send. For 15 data bytes and an 8-byte output:
				// FRAG_FIRST with byte 0 = 16 carries bytes 0-4, FRAG_MORE with byte 0 = 10
				// carries bytes 5-10, and FRAG_LAST with byte 0 = 4 carries bytes 11-14.
				for(UInt16 length=0;length<request.Data.Length;) {
					if(length==0) {
						packet[0]=(byte)(request.Data.Length+1);
						packet[1]=(byte)SmpCmdCode.FRAG_FIRST;
						packet[2]=(byte)request.Command;
						Buffer.BlockCopy(request.Data, length, packet, 3, packet.Length-3);
						length+=(UInt16)(packet.Length-3);
					} else if(request.Data.Length-length>(packet.Length-2)) {
						packet[0]=(byte)(request.Data.Length-length);
						packet[1]=(byte)SmpCmdCode.FRAG_MORE;
						Buffer.BlockCopy(request.Data, length, packet, 2, packet.Length-2);
						length+=(UInt16)(packet.Length-2);
					} else {
						packet[0]=(byte)(request.Data.Length-length);
						packet[1]=(byte)SmpCmdCode.FRAG_LAST;
						Buffer.BlockCopy(request.Data, length, packet, 2, request.Data.Length-length);
						length=(UInt16)request.Data.Length;
					}
					((ProfibusPort)this.Port).Send(device.Slave, packet);
					device.Output = packet;
					// Waits up to 500 ms for a FRAG_ACK from this slave whose one data byte echoes
					// packet[0]. Other responses received meanwhile are set aside.
					if(packet[1]!=(byte)SmpCmdCode.FRAG_LAST) {
						DateTime timeout=DateTime.Now.AddMilliseconds(500);
						ResponseMessage acknowledge;
						List<ResponseMessage> deferred=new List<ResponseMessage>();
						do {
							if(timeout>DateTime.Now) {
								System.Threading.Thread.Sleep(1);
								ReceiveResponse(out acknowledge);
								if(acknowledge!=null&&(acknowledge.Address!=device.Slave.Address||acknowledge.Command!=SmpCmdCode.FRAG_ACK)) {
									deferred.Add(acknowledge);
									acknowledge=null;
								}
							} else {
								// Deferred responses are requeued before throwing so they are not
								// lost.
								deferred.ForEach(responses.Enqueue);
								throw new ErrorInfo(Localizer.GetString(ProfibusSocketErrorCode.NoAcknowledge));
							}
						} while(acknowledge==null||acknowledge.Data.Length!=1||acknowledge.Command!=SmpCmdCode.FRAG_ACK||acknowledge.Data[0]!=packet[0]);
						deferred.ForEach(responses.Enqueue);
					}
				}
			}
		}
		
		/// <summary>
		/// Sets response to null when the queue is empty and no device yields a message. Each
		/// device is polled at most once per call, stopping at the first response.
		/// </summary>
		protected override void ReceiveResponse(out ResponseMessage response) {
			response=(responses.Count>0)?responses.Dequeue():null;
			for(Int32 i=0;i<devices.Count&&response==null;i++) {
				ProfibusSocketDevice device=devices[(access++)%devices.Count];
				Byte[] input=null;
				if(((ProfibusPort)this.Port).Receive(device.Slave, out input)) {
					if(ValidFragment(input, device.Slave.InputLength)) {
						// A new first fragment discards any unfinished reply, then is stored, gets
						// a 1-second expiration and is acknowledged with its byte 0.
						if(input[1]==(byte)SmpCmdCode.FRAG_FIRST) {
							FlushFragmentation(device);
							device.Fragments.Add((Byte[])input.Clone());
							device.Expiration=DateTime.Now.AddSeconds(1);
							SendRequest(new RequestMessage(device.Slave.Address, SmpCmdCode.FRAG_ACK, new Byte[]{
								input[0]
							}));
						} else if(input[1]==(byte)SmpCmdCode.FRAG_MORE) {
							// Continuity check: the previous fragment's byte 0 minus this one must
							// equal the previous length minus 2. For 30 bytes over 16-byte inputs:
							// FRAG_FIRST 31, FRAG_MORE 17 (31-17 = 14), FRAG_LAST 3 (17-3 = 14).
							if(device.Fragments.Count>0&&(device.Fragments[device.Fragments.Count-1][0]-input[0]==(device.Fragments[device.Fragments.Count-1].Length-2))) {
								device.Fragments.Add((Byte[])input.Clone());
								device.Expiration=DateTime.Now.AddSeconds(1);
								SendRequest(new RequestMessage(device.Slave.Address, SmpCmdCode.FRAG_ACK, new Byte[]{
									input[0]
								}));
							} else {
								// An out-of-sequence fragment is stored and then discarded with
								// the rest as trash.
								device.Fragments.Add((Byte[])input.Clone());
								FlushFragmentation(device);
							}
						} else if(input[1]==(byte)SmpCmdCode.FRAG_LAST) {
							if(device.Fragments.Count>0&&(device.Fragments[device.Fragments.Count-1][0]-input[0]==(device.Fragments[device.Fragments.Count-1].Length-2))) {
								// The first fragment's byte 0 minus one is the total data length.
								// In the 30-byte example, the first fragment gives 13 bytes, the
								// middle one 14 and the last 3.
								Byte[] fragment=new Byte[device.Fragments[0][0]-1];
								UInt16 length=(UInt16)(device.Fragments[0].Length-3);
								Buffer.BlockCopy(device.Fragments[0], 3, fragment, 0, length);
								for(Int16 j=1;j<device.Fragments.Count;j++) {
									Buffer.BlockCopy(device.Fragments[j], 2, fragment, length, device.Fragments[j].Length-2);
									length=(UInt16)(length+device.Fragments[j].Length-2);
								}
								Buffer.BlockCopy(input, 2, fragment, length, input[0]);
								// The command travels in byte 2 of the first fragment.
								response=ResponseMessage.Interpret(device.Slave.Address, (SmpCmdCode)device.Fragments[0][2], fragment);
								device.Fragments.Clear();
							} else {
								device.Fragments.Add((Byte[])input.Clone());
								FlushFragmentation(device);
							}
						} else {
							// An unfragmented message. It is reported only if the counter (last
							// byte) changed or the first input[0]+1 bytes differ from the previous
							// input, so an unchanged buffer is not reported twice.
							FlushFragmentation(device);
							if(device.Counter!=input[input.Length-1]
							   ||device.Input==null
							   ||!Bytes.Identical(device.Input, input, input[0]+1)) {
								response=ResponseMessage.Interpret(device.Slave.Address, (SmpCmdCode)input[1], input, 2, input[0]-1);
							}
							if(device.Counter!=input[input.Length-1]) {
								OnCounterChange(new ProfibusSocket.CounterChangeEvent(this, device.Slave, device.Counter=input[input.Length-1]));
							}
							// The second-to-last byte holds the state.
							if(device.State!=input[input.Length-2]) {
								OnStateChange(new ProfibusSocket.StateChangeEvent(this, device.Slave, device.State=input[input.Length-2]));
							}
							// Position is an Int32 in machine byte order at input.Length-6. It is
							// read only when byte 0 leaves more than 6 bytes beyond it, e.g. byte
							// 0 below 10 for a 16-byte input.
							if(input.Length-input[0]>6&&device.Position!=BitConverter.ToInt32(input, input.Length-6)) {
								OnPositionChange(new ProfibusSocket.PositionChangeEvent(this, device.Slave, device.Position=BitConverter.ToInt32(input, (input.Length-6))));
							}
						}
					} else if(Array.Exists<Byte>(input, delegate(byte value) {
						return value!=0;
					})) {
						OnDataTrash(new ProfibusSocket.DataTrashEvent(this, device.Slave, input));
					}
					// Every received input is remembered for the next comparison, valid or not.
					device.Input=(Byte[])input.Clone();
				} else if(device.Expiration<DateTime.Now) {
					FlushFragmentation(device);
					device.Expiration=DateTime.MaxValue;
				}
			}
		}
		
		public event
		Action<ProfibusSocket.CounterChangeEvent> OnCounterChange;
		public class CounterChangeEvent:TimeEvent {
			public CounterChangeEvent(Object sender, ProfibusPortSlave slave, Byte counter):base(sender) {
				Slave=slave;
				Counter=counter;
			}
			
			private ProfibusPortSlave slave;
			private Byte counter;
			
			public ProfibusPortSlave Slave {
				get { return this.slave; }
				private set { this.slave=value; }
			}
			
			public Byte Counter {
				get { return this.counter; }
				private set { this.counter=value; }
			}
			
			public override String ToString() {
				return Strings.WordSequence(base.ToString(), Slave.Address, Counter.ToString("X2"));
			}
		}
		public event
		Action<ProfibusSocket.StateChangeEvent> OnStateChange;
		public class StateChangeEvent:TimeEvent {
			public StateChangeEvent(Object sender, ProfibusPortSlave slave, Byte state):base(sender) {
				Slave=slave;
				State=state;
			}
			
			private ProfibusPortSlave slave;
			private Byte state;
			
			public ProfibusPortSlave Slave {
				get { return this.slave; }
				private set { this.slave=value; }
			}
			
			public Byte State {
				get { return this.state; }
				private set {
					this.state=value;
				}
			}
			
			public override String ToString() {
				return Strings.WordSequence(base.ToString(), Slave.Address, State.ToString("X2"));
			}
		}
		public event
		Action<ProfibusSocket.PositionChangeEvent> OnPositionChange;
		public class PositionChangeEvent:TimeEvent {
			public PositionChangeEvent(Object sender, ProfibusPortSlave slave, Int32 position):base(sender) {
				Slave=slave;
				// Stored as BitConverter bytes in machine order; ToString prints them
				// hex-hyphenated.
				Position=BitConverter.GetBytes(position);
			}
			
			private ProfibusPortSlave slave;
			private Byte[] position;
			
			public ProfibusPortSlave Slave {
				get { return this.slave; }
				private set { this.slave=value; }
			}
			
			public Byte[] Position {
				get { return this.position; }
				private set { this.position=value; }
			}
			
			public override String ToString() {
				return Strings.WordSequence(base.ToString(), Slave.Address, BitConverter.ToString(Position));
			}
		}
		public event
		Action<ProfibusSocket.DataTrashEvent> OnDataTrash;
		public class DataTrashEvent:TimeEvent {
			public DataTrashEvent(Object sender, ProfibusPortSlave slave, Byte[] data):base(sender) {
				Slave=slave;
				Data=data;
			}
			
			private ProfibusPortSlave slave;
			private Byte[] data;
			
			public ProfibusPortSlave Slave {
				get { return this.slave; }
				private set { this.slave=value; }
			}
			
			public Byte[] Data {
				get { return this.data; }
				private set { this.data=value; }
			}
			
			public override String ToString() {
				return Strings.WordSequence(base.ToString(), Slave.Address, BitConverter.ToString(Data));
			}
		}
		
		/// <summary>
		/// Waits the request's Processing time in milliseconds, at least 1000 ms, for a response
		/// that CanTrigger accepts. A change of the target device's counter also ends the wait and
		/// returns the last response received. Gives null on timeout.
		/// </summary>
		protected override void QueryCommand(RequestMessage request, out ResponseMessage response) {
			Send(request);
			ProfibusSocketDevice device=devices.Find(delegate (ProfibusSocketDevice i) {
				return i.Slave.Address==request.Address; });
			Byte counter=device.Counter;
			DateTime timeout=DateTime.Now.AddMilliseconds(Math.Max(request.Processing, 1000));
			while(timeout>DateTime.Now) {
				if(Receive(out response)) {
					if(request.CanTrigger(response)||device.Counter!=counter) {
						return;
					}
				}
				System.Threading.Thread.Sleep(0);
			}
			response=null;
		}

		/// <summary>
		/// Sends the command with byte 0 = 1 and no data to every device, waits 50 ms and reads
		/// once. It returns the addresses whose input passes ValidFragment. Any exception skips
		/// that device.
		/// </summary>
		protected override Byte[] SearchMembers(SmpCmdCode command) {
			List<Byte> addresses=new List<Byte>();
			responses.Clear();
			foreach(ProfibusSocketDevice device in devices) {
				device.Fragments.Clear();
				try {
					Byte[] outputs=new Byte[device.Slave.OutputLength];
					outputs[0]=(Byte)(1);
					outputs[1]=(Byte)command;
					if(device.Output!=null) {
						unchecked {outputs[outputs.Length-1]=++device.Output[outputs.Length-1];}
					}
					((ProfibusPort)this.Port).Send(device.Slave, outputs);
					device.Output=outputs;
					System.Threading.Thread.Sleep(50);
					Byte[] input=null;
					if(((ProfibusPort)this.Port).Receive(device.Slave, out input)) {
						if(ValidFragment(input, device.Slave.InputLength)) {
							addresses.Add(device.Slave.Address);
						}
					}
				} catch {
					continue;
				}
			}
			return addresses.ToArray();
		}

		/// <summary>
		/// Raises FragmentationTrash for each stored fragment in arrival order, leaving the list
		/// empty.
		/// </summary>
		private void FlushFragmentation(ProfibusSocketDevice device) {
			while(device.Fragments.Count>0) {
				this.OnFragmentationTrash(new FragmentationTrashEvent(this, device.Slave, device.Fragments[0]));
				device.Fragments.RemoveAt(0);
			}
		}
		public event
		Action<ProfibusSocket.FragmentationTrashEvent> OnFragmentationTrash;
		public class FragmentationTrashEvent:TimeEvent {
			public FragmentationTrashEvent(Object sender, ProfibusPortSlave slave, Byte[] data):base(sender) {
				Slave=slave;
				Data=data;
			}
			
			private ProfibusPortSlave slave;
			private Byte[] data;
			
			public ProfibusPortSlave Slave {
				get { return this.slave; }
				private set { this.slave=value; }
			}
			
			public Byte[] Data {
				get { return this.data; }
				private set { this.data=value; }
			}
			
			public override String ToString() {
				return Strings.WordSequence(base.ToString(), Slave.Address, BitConverter.ToString(Data));
			}
		}
		
		/// <summary>
		/// Connects the listener to the five events of this class in addition to the base class
		/// events.
		/// </summary>
		public override void Subscribe(IListener listener) {
			base.Subscribe(listener);
			OnCounterChange+=listener.OnEvent;
			OnStateChange+=listener.OnEvent;
			OnPositionChange+=listener.OnEvent;
			OnDataTrash+=listener.OnEvent;
			OnFragmentationTrash+=listener.OnEvent;
		}
		
		public override void Unsubscribe(IListener listener) {
			base.Unsubscribe(listener);
			OnCounterChange-=listener.OnEvent;
			OnStateChange-=listener.OnEvent;
			OnPositionChange-=listener.OnEvent;
			OnDataTrash-=listener.OnEvent;
			OnFragmentationTrash-=listener.OnEvent;
		}
	}
}
