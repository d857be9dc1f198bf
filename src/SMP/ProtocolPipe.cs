/*
 * Drives request and response exchange over one protocol socket: callers enqueue requests, socket
 * events move each query through its states, and blocking callers wait on that state. On a send,
 * the query takes the current counter and a deadline and joins the pending list. A receive marks
 * matching pending queries Success. A search discards all queued and pending work as Skip. The
 * queue and list are shared across threads and locked on change.
 */
using System;
using System.Threading;

using System.Collections;
using System.Collections.Generic;

using Selvinex.Common;


namespace Selvinex.SMP
{
	internal class ProtocolPipe : TaskThread, IListener
	{
		public class SocketErrorEvent : TimeEvent
		{
			public Exception Fault { get; private set; }
			
			public override String ToString()
			{
				return Strings.WordSequence(base.ToString(), this.Fault.Message);
			}
		}
		
		/// <summary>
		/// Latest module counter from CounterChangeEvent, starting at 0xFF; stamped on each query
		/// as it is sent.
		/// </summary>
		private Byte counter = 0xFF;
		private Boolean search = false;
		
		/// <summary>
		/// Requests waiting for the socket; plain commands and queries share it.
		/// </summary>
		private Queue<RequestMessage> outgoing = new Queue<RequestMessage>();
		/// <summary>
		/// Sent queries waiting for a response; entries are marked, not removed.
		/// </summary>
		private List<ProtocolPipeQueryData> pending = new List<ProtocolPipeQueryData>();
		
		public ProtocolSocket Socket { get; private set; }
		
		public ProtocolPipe(ProtocolSocket socket)
		{
			this.Socket = socket;
		}
		
		public event Action<SocketErrorEvent> OnSocketError = delegate {};


		public void OnEvent(TimeEvent e)
		{
			if(e is ProtocolSocket.SendEvent && (((ProtocolSocket.SendEvent)e).Request) is ProtocolPipeQueryData)
			{
				ProtocolPipeQueryData query = (((ProtocolSocket.SendEvent)e).Request) as ProtocolPipeQueryData;
				query.Counter = this.counter;
				// Allows the request's processing time plus one second, e.g. processing 500 gives
				// a deadline 1500 ms from now.
				query.Deadline = DateTime.Now.AddMilliseconds(query.Processing + 1000);
				query.State = ProtocolPipeQueryState.Pending;
				
				lock(this.pending)
				{
					// Keeps one live query per address: an older one still pending there becomes
					// Skip, so its caller throws QueryDropped.
					this.pending.FindAll(i => i.State == ProtocolPipeQueryState.Pending && i.Address == query.Address).ForEach(i => i.State = ProtocolPipeQueryState.Skip);
					this.pending.Add(query);
				}
			}
			else if(e is ProtocolSocket.ReceiveEvent)
			{
				if(this.pending.Count > 0)
				{
					lock(this.pending)
					{
						// One response may complete several pending queries, and each gets the
						// same response.
						foreach(var item in this.pending.FindAll(i => i.State == ProtocolPipeQueryState.Pending))
						{
							// A pending query also completes when its counter differs from the
							// current one, as a counter change marks the module's answer, but only
							// with a response from its own address.
							if(item.CanTrigger(((ProtocolSocket.ReceiveEvent)e).Response) || (item.Counter != this.counter && ((ProtocolSocket.ReceiveEvent)e).Response.Address == item.Address))
							{
								item.Response = (((ProtocolSocket.ReceiveEvent)e).Response);
								item.State = ProtocolPipeQueryState.Success;
							}
						}
					}
				}
			}
			else if(e is ProtocolSocket.SearchEvent)
			{
				// Queries among the dropped requests become Skip, so their waiting callers fail
				// instead of spinning.
				lock(this.outgoing)
				{
					while(this.outgoing.Count > 0)
					{
						RequestMessage request = this.outgoing.Dequeue();
						
						if(request is ProtocolPipeQueryData)
						{
							(request as ProtocolPipeQueryData).State = ProtocolPipeQueryState.Skip;
						}
					}
				}
				
				lock(this.pending)
				{
					this.pending.FindAll(i => i.State == ProtocolPipeQueryState.Pending).ForEach(i => i.State = ProtocolPipeQueryState.Skip);
				}
			}
			else if(e is ProfibusSocket.CounterChangeEvent)
			{
				this.counter = (e as ProfibusSocket.CounterChangeEvent).Counter;
			}
		}
		
		public void InvokeSearch()
		{
			this.search = true;
		}

		public void SendCommand(RequestMessage request)
		{
			lock(this.outgoing)
			{
				this.outgoing.Enqueue(request);
			}
		}
		
		public ResponseMessage QueryCommand(RequestMessage request, Byte repeat)
		{
			ProtocolPipeQueryData query = new ProtocolPipeQueryData(request);
			
			lock(this.outgoing)
			{
				this.outgoing.Enqueue(query);
			}
			
			// Yields with Sleep(0) while the state is at or before Pending in enum order; any
			// later state ends the wait.
			while(query.State <= ProtocolPipeQueryState.Pending)
			{
				if(this.Running)
				{
					Thread.Sleep(0);
				}
				else
				{
					// A stopped pipe can never move the query on, so waiting would never end.
					throw new ErrorInfo(Localizer.GetString(ProtocolPipeErrorCode.NoMessageExchange, request.Address));
				}
			}
			
			if(query.State == ProtocolPipeQueryState.Timeout)
			{
				if(repeat > 0)
				{
					// Each retry sends a fresh query; repeat 2 allows three attempts in all.
					return this.QueryCommand(request, --repeat);
				}
				else
				{
					throw new ErrorInfo(Localizer.GetString(ProtocolPipeErrorCode.NoResponse, request.Address, request.Command));
				}
			}
			else if(query.State == ProtocolPipeQueryState.Skip)
			{
				throw new ErrorInfo(Localizer.GetString(ProtocolPipeErrorCode.QueryDropped, request.Command, request.Address));
			}

			return query.Response;
		}
		
		public ResponseMessage QueryCommand(RequestMessage request)
		{
			return this.QueryCommand(request, 0);
		}
		
		
		public ResponseMessage ExecuteCommand(RequestMessage request, Byte repeat)
		{
			ResponseMessage response = this.QueryCommand(request, repeat);
			
			// Error notifications throw, except for CMD_FAST_STOP and for CMD_HWTEST with exactly
			// two data bytes reading 0xFFFF, which return it as the response.
			if(response is ErrorNotification)
			{
				if(request.Command != SmpCmdCode.CMD_FAST_STOP)
				{
					if(request.Command != SmpCmdCode.CMD_HWTEST || request.Data.Length != 2 || BitConverter.ToUInt16(request.Data, 0) != 0xFFFF)
					{
						throw new ErrorInfo(Localizer.GetString(ProtocolPipeErrorCode.ErrorResponse, request.Address, request.Command, (response as ErrorNotification).Error));
					}
				}
			}
			
			return response;
		}
		
		public ResponseMessage ExecuteCommand(RequestMessage request)
		{
			return this.ExecuteCommand(request, 0);
		}

		public override void Subscribe(IListener listener)
		{
			base.Subscribe(listener);
			// Listeners also receive this pipe's socket error events.
			this.OnSocketError += listener.OnEvent;
		}

		public override void Unsubscribe(IListener listener)
		{
			base.Unsubscribe(listener);
			this.OnSocketError -= listener.OnEvent;
		}
	}
}
