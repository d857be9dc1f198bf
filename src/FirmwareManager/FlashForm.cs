using System.Collections.Generic;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.GUI;
using Selvinex.IO;

namespace FirmwareManager
{
    public partial class FlashForm
        : SelvinexForm, IListener
    {
        private readonly List<SerialPort> ports = new List<SerialPort>();
        private readonly DebugLogger logger;
        private readonly FlashTask task;
        private readonly Settings settings;
        private readonly Queue<TimeEvent> events1 = new Queue<TimeEvent>();
        private readonly Queue<TimeEvent> events2 = new Queue<TimeEvent>();
        private System.DateTime start;
        private System.DateTime finish;

        public FlashForm(string title, FlashTask task, Settings settings)
        {
            InitializeComponent();

            Text = title;
            logger = new DebugLogger(this);
            (this.task = task).Subscribe(this);
            this.settings = settings;
            foreach (byte port in GenericSerial.Find())
                foreach (SerialPortBaudRate rate in new SerialPortBaudRate[] { SerialPortBaudRate.Baud9600, SerialPortBaudRate.Baud19200, SerialPortBaudRate.Baud38400 })
                    ports.Add(new GenericSerial(port, rate));
            foreach (byte port in SelvinexSerial.Find())
                foreach (SerialPortBaudRate rate in new SerialPortBaudRate[] { SerialPortBaudRate.Baud9600, SerialPortBaudRate.Baud19200, SerialPortBaudRate.Baud38400 })
                    ports.Add(new SelvinexSerial(port, rate));
            ports.ForEach(delegate(SerialPort i) { i.Subscribe(this); });
        }
        
        private void FlashForm_Load(object sender, System.EventArgs e)
        {
            if (SystemInformation.VirtualScreen.Contains(settings.FlashBounds))
                Bounds = settings.FlashBounds;
            selvinexGroupBoxProtocol.Text = Localizer.GetString(FlashFormCaption.LabelProtocol);
            selvinexGroupBoxFlow.Text = Localizer.GetString(FlashFormCaption.LabelFlow);
            selvinexGroupBoxPort.Text = Localizer.GetString(FlashFormCaption.LabelPort);
            selvinexGroupBoxBaudRate.Text = Localizer.GetString(FlashFormCaption.LabelBaudRate);
            selvinexButtonExecute.Text = Localizer.GetString(LocalizerCaption.ButtonExecute);
            selvinexToolTip.SetToolTip(selvinexButtonExecute, Localizer.GetString(LocalizerCaption.ToolTipExecuteTask));
            selvinexButtonCancel.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            selvinexToolTip.SetToolTip(selvinexButtonCancel, Localizer.GetString(LocalizerCaption.ToolTipCancelTask));
            if (0 < ports.Count)
            {
                int selected = 0;
                foreach (SerialPort port in ports)
                {
                    if (selvinexDropDownListPort.Items.Contains(port.Name))
                        continue;
                    selvinexDropDownListPort.Items.Add(port.Name);
                    if (port.Name == settings.FlashPort.Name)
                        selected = selvinexDropDownListPort.Items.Count - 1;
                }
                selvinexDropDownListPort.SelectedIndex = selected;
            }
            else
                selvinexButtonExecute.Enabled = false;
            if (task is WriteFirmware)
                selvinexFlow.FlowSteps = new string[4] { Localizer.GetString(FlashFormCaption.StepLoadBootloader), Localizer.GetString(FlashFormCaption.StepGetInformation), Localizer.GetString(FlashFormCaption.StepEraseFirmware), Localizer.GetString(FlashFormCaption.StepWriteFirmware) };
            else if (task is ReadInfo)
                selvinexFlow.FlowSteps = new string[3] { Localizer.GetString(FlashFormCaption.StepLoadBootloader), Localizer.GetString(FlashFormCaption.StepGetInformation), Localizer.GetString(FlashFormCaption.StepReadSettings) };
            else if (task is WriteInfo)
                selvinexFlow.FlowSteps = new string[3] { Localizer.GetString(FlashFormCaption.StepLoadBootloader), Localizer.GetString(FlashFormCaption.StepGetInformation), Localizer.GetString(FlashFormCaption.StepWriteSettings) };
        }

        private void selvinexButtonExecute_Click(object sender, System.EventArgs e)
        {
            SerialPort chosen = null;
            foreach (SerialPort port in ports)
                if ((selvinexDropDownListPort.Text == port.Name) && (selvinexDropDownListBaudRate.SelectedItem.Equals((int)port.Rate)))
                {
                    settings.FlashPort = chosen = port;
                    break;
                }
            start = System.DateTime.Now;
            finish = start.AddSeconds(task.Launch(chosen));
            selvinexRichTextBox.Clear();
            selvinexButtonExecute.Enabled = false;
        }

        private void selvinexDropDownListPort_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            selvinexDropDownListBaudRate.Items.Clear();
            int selected = 0;
            foreach (SerialPort port in ports)
            {
                if (selvinexDropDownListPort.Text != port.Name)
                    continue;
                selvinexDropDownListBaudRate.Items.Add((int)port.Rate);
                if (port.Rate == settings.FlashPort.Rate)
                    selected = selvinexDropDownListBaudRate.Items.Count - 1;
            }
            selvinexDropDownListBaudRate.SelectedIndex = selected;
        }

        private void FlashForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (task.Running)
                task.Terminate(0);
            settings.FlashBounds = Bounds;
        }

        public void OnEvent(TimeEvent e)
        {
            lock (events1)
                events1.Enqueue(e);
        }

        private void timer_Tick(object sender, System.EventArgs e)
        {
            if (0 < events1.Count)
                lock (events1)
                    while (0 < events1.Count)
                        events2.Enqueue(events1.Dequeue());
            while (0 < events2.Count)
            {
                TimeEvent timer = events2.Dequeue();
                if (timer is TaskThread.FinishEvent)
                {
                    selvinexFlow.ActualStep = -1;
                    selvinexProgressBar.ProgressValue = 100;
                    selvinexButtonExecute.Enabled = true;
                    SelvinexDialog.ShowOkInfo(Localizer.GetString(FlashFormMessage.TaskFinished), Text, selvinexGroupBoxProtocol);
                    DialogResult = DialogResult.OK;
                }
                else if (timer is TaskThread.FailEvent)
                {
                    selvinexProgressBar.ProgressValue = 0;
                    selvinexButtonExecute.Enabled = true;
                    System.Exception exception = (timer as TaskThread.FailEvent).Fault;
                    ShowLine(exception.Message, SelvinexColorBrandDye.SecondaryDarkOrange, timer.Time);
                    while (exception.InnerException is ErrorInfo)
                    {
                        System.Exception inner = exception.InnerException;
                        ShowLine(inner.Message, SelvinexColorBrandDye.SecondaryMaroon, timer.Time);
                        exception = inner;
                    }
                    if ((timer as TaskThread.FailEvent).Fault is ErrorInfo)
                        foreach (string notice in ((timer as TaskThread.FailEvent).Fault as ErrorInfo).Notices)
                            ShowLine(notice, SelvinexColorBrandDye.SecondaryPurple, timer.Time);
                }
                else if (timer is TaskThread.ProgressEvent)
                {
                    selvinexFlow.ActualStep = (timer as TaskThread.ProgressEvent).Progress;
                    ShowLine(selvinexFlow.FlowSteps[selvinexFlow.ActualStep] + string.Empty, SelvinexColorBrandDye.PrimaryCyan100, timer.Time);
                }
                else if (timer is TaskThread.MessageEvent)
                    ShowLine((timer as TaskThread.MessageEvent).Message, SelvinexColorBrandDye.PrimaryDarkBlue, timer.Time);
                else if (timer is WriteFirmware.OtpEvent)
                {
                    this.timer.Stop();
                    System.DateTime pause = System.DateTime.Now;
                    (timer as WriteFirmware.OtpEvent).Dialog.ShowCenteredDialog(selvinexGroupBoxProtocol);
                    System.DateTime resume = System.DateTime.Now;
                    double difference = resume.Subtract(pause).TotalMilliseconds;
                    start = start.AddMilliseconds(difference);
                    finish = finish.AddMilliseconds(difference);
                    this.timer.Start();
                }
                else if (timer is CommunicationPort.OpenEvent)
                    ShowLine(Localizer.GetString(FlashFormMessage.PortOpened, (timer as CommunicationPort.OpenEvent).Port), SelvinexColorBrandDye.PrimaryDarkBlue, timer.Time);
            }
            selvinexFlow.BlinkingHighlight = task.Running;
            if (task.Running)
                selvinexProgressBar.ProgressValue = (int)(System.DateTime.Now.Subtract(start).TotalMilliseconds / finish.Subtract(start).TotalMilliseconds * 100);
        }

        private void ShowLine(string line, SelvinexColorBrandDye dye, System.DateTime time)
        {
            selvinexRichTextBox.AppendLine("[" + time.ToString("ss.fff") + "] " + line, dye);
        }
    }
}
