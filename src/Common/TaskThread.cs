/*
 * Runs a subclass's ExecuteTask body on its own named thread and reports its life cycle through
 * typed event objects. Execute raises OnStart, runs the task, then raises OnFinish, OnAbort or
 * OnFail depending on how it ended, while the task raises progress, message and dialog events as
 * it runs. Terminate sets a flag that the task and Idle poll, then aborts the thread if it
 * outlasts the timeout. Subscribe hooks one listener's OnEvent to all seven events, and every
 * handler runs on the worker thread.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using Selvinex.GUI;


namespace Selvinex.Common {

public abstract partial class TaskThread {

	public partial class StartEvent : TimeEvent { public StartEvent(object sender) : base(sender) { } }
	public partial class FinishEvent : TimeEvent { public FinishEvent(object sender) : base(sender) { } }
	public partial class AbortEvent : TimeEvent { public AbortEvent(object sender) : base(sender) { } }
	public partial class DialogEvent : TimeEvent { public SelvinexForm Form { get; private set; }
		public DialogEvent(object sender, SelvinexForm form) : base(sender) { Form = form; }
		public override string ToString() { return Strings.WordSequence(base.ToString(), Form.Text); }
	}
	public partial class FailEvent : TimeEvent { public Exception Fault { get; private set; }
		public FailEvent(object sender, Exception fault) : base(sender) { Fault = fault; }
		public override string ToString() { return Strings.WordSequence(base.ToString(), Fault.Message); }
	}
	public partial class MessageEvent : TimeEvent { public string Message { get; private set; } public object Tag { get; private set; }
		public MessageEvent(object sender, string message, object tag) : base(sender) { Message = message; Tag = tag; }
		public override string ToString() { return Strings.WordSequence(base.ToString(), Message, Tag); }
	} 
	public partial class ProgressEvent : TimeEvent { public int Progress { get; private set; }
		public ProgressEvent(object sender, int progress) : base(sender) { Progress = progress; }
		public override string ToString() { return Strings.WordSequence(base.ToString(), Progress); }
	}

	protected internal DebugLogger logger;	// log de posibles errores
	protected IListener listener;	// a quien reporta los eventos

	private Thread thread;

	/// <summary>
	/// Each handler starts as an empty delegate, so raising an event needs no null check even with
	/// no subscribers.
	/// </summary>
	private Action<StartEvent> onStart = delegate {};
	private Action<FinishEvent> onFinish = delegate {};
	private Action<AbortEvent> onAbort = delegate {};
	private Action<FailEvent> onFail = delegate {};
	private Action<ProgressEvent> onProgress = delegate {};
	private Action<MessageEvent> onMessage = delegate {};
	private Action<DialogEvent> onDialog = delegate {};

	private bool running;
	private bool terminating;

	private object tag;


	// metodo que se ejecuta en un thread individual
	protected abstract void ExecuteTask();

 // inicializa la tarea y suscribe el listener
	protected TaskThread(IListener listener) { 
		logger = new DebugLogger(this); // crea un log donde se guardan los errores
		// Assigns the field and subscribes in one step; with null, the field stays null and no
		// handlers are added.
		if (listener != null) 
			Subscribe(this.listener = listener);
		}
 // inicializa la tarea sin listener
	protected TaskThread() : this(null) { }
	// indica si el proceso esta ejecutandose
	public bool Running { get { return running; } private set { running = value; } }
 // indica si el proceso esta en proceso de cancelarse
	public bool Terminating { get { return terminating; } protected set { terminating = value; } }
	public object Tag { get { return tag; } set { tag = value; } }

 // inicia la ejecucion de la tarea
	public void Launch() { terminating = false;  
		// Each call creates a new thread named after the concrete subclass; terminating is reset
		// first so a relaunch after Terminate doesn't stop at once.
		thread = new Thread(Execute); thread.Name = GetType().Name; thread.Start();
		}
 // finaliza la tarea
	public void Terminate(int timeout) { Terminating = true;
		// Join waits up to timeout milliseconds and aborts the thread if it is still alive, which
		// Execute reports as OnAbort; before any Launch there is nothing to wait for.
		if (thread != null)
			if (!thread.Join(timeout)) thread.Abort(); 
		}
// espera un periodo
	public void Idle(int delay) {
		// Waits until the deadline passes or Terminating is set, sleeping a hundredth of the delay
		// per pass, capped at one second; e.g. 5000 ms sleeps 50 ms per check, and a delay under
		// 100 ms sleeps 0 ms and only yields.
		var now = DateTime.Now; var timespan = now.AddMilliseconds(delay);
		while (timespan > DateTime.Now && !Terminating)
			Thread.Sleep(Math.Min(delay / 100, 1000));
		}
 // gestor de la ejecucion de la tarea
	void Execute() {
		Exception fault ;
		// Set on the worker thread, so Running can still read false just after Launch returns.
		Running = true;
		try {
			onStart(new StartEvent(this));
			ExecuteTask();
			onFinish(new FinishEvent(this)); 
			}
		catch (ThreadAbortException) {
			// ResetAbort stops the abort from being rethrown at the end of this catch, letting the
			// thread report OnAbort and clear Running.
			Thread.ResetAbort();
			onAbort(new AbortEvent(this));
			}
		catch (Exception exception) { 
			// Any other exception, whether from a start handler, the task or a finish handler,
			// ends here as OnFail.
			onFail(new FailEvent(this, fault = exception)); 
			}
		Running = false;
		}
 // eventos
	public event Action<StartEvent> OnStart { add { onStart += value; } remove { onStart -= value; } }
	public event Action<FinishEvent> OnFinish { add { onFinish += value; } remove { onFinish -= value; } }
	public event Action<AbortEvent> OnAbort { add { onAbort += value; } remove { onAbort -= value; } }
	public event Action<FailEvent> OnFail { add { onFail += value; } remove { onFail -= value; } }

 // indica el porcentaje de progreso de la tarea 
	protected void Progress(int progress) {
		onProgress(new ProgressEvent(this, progress));
		}
	public event Action<ProgressEvent> OnProgress { add { onProgress += value; } remove { onProgress -= value; } }

 // lanza un mensaje informativo al listener
	protected void Message(string message, object tag) { 
		onMessage(new MessageEvent(this, message, tag)); 
		}
	protected void Message(string message) { Message(message, null); }
	public event Action<MessageEvent> OnMessage { add { onMessage += value; } remove { onMessage -= value; } }

	/// <summary>
	/// Blocks the task thread, polling every 100 ms, until something, normally an OnDialog handler,
	/// sets the form's DialogResult to a value other than None.
	/// </summary>
	protected DialogResult Dialog(SelvinexForm form) { 
		// Reset first so a result left from an earlier showing of the same form doesn't return at
		// once.
		form.DialogResult = DialogResult.None;
		onDialog(new DialogEvent(this, form)); 
		while (form.DialogResult == DialogResult.None) Thread.Sleep(100);
		return form.DialogResult;
		}
	public event Action<DialogEvent> OnDialog { add { onDialog += value; } remove { onDialog -= value; } }

	public virtual void Subscribe(IListener listener) {
		// Adds listener.OnEvent once per event kind; subscribing the same listener twice makes it
		// receive each event twice.
		OnStart += listener.OnEvent; OnFinish += listener.OnEvent; 
		OnAbort += listener.OnEvent; OnFail += listener.OnEvent; 
		OnProgress += listener.OnEvent; OnMessage += listener.OnEvent; 
		OnDialog += listener.OnEvent; 
		}

	public virtual void Unsubscribe(IListener listener) {
		// Removes one copy of each handler that Subscribe added; a listener never subscribed is
		// left unaffected.
		OnStart -= listener.OnEvent; OnFinish -= listener.OnEvent;
		OnAbort -= listener.OnEvent; OnFail -= listener.OnEvent; 
		OnProgress -= listener.OnEvent; OnMessage -= listener.OnEvent; 
		OnDialog -= listener.OnEvent; 
		}
	}
}
