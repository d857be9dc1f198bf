/*
 * Shows a small dialog that runs an SmpTask and mirrors its progress until the task ends. The
 * constructor registers the window as the task's listener, and the Shown handler starts the task.
 * Events from the task thread arrive through OnEvent and wait in a locked queue. On each tick, a
 * Windows Forms timer on the window's thread empties that queue and updates the pie and the label.
 * It sets Message and DialogResult when the task finishes or fails. Closing the window for any
 * reason ends the task if it is still running.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Selvinex.Common;
using Selvinex.GUI;

namespace FirmwareManager
{
    /// <summary>
    /// This window shows the progress of a protocol command task.
    /// </summary>
    public class SmpProgress : SelvinexForm, IListener
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private SelvinexButton selvinexButton;
        private SelvinexToolTip selvinexToolTip;
        private SelvinexProgressPie selvinexProgressPie;
        private SelvinexLabel selvinexLabel;
        private System.Windows.Forms.Timer timer;

        /// <summary>
        /// Events posted by the task thread, handled on the window's thread.
        /// </summary>
        private Queue<TimeEvent> events = new Queue<TimeEvent>();

        /// <summary>
        /// The smp task.
        /// </summary>
        private SmpTask task;

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="title">Title.</param>
        /// <param name="task">Task.</param>
        public SmpProgress(string title, SmpTask task)
        {
            InitializeComponent();
            this.Text = title;
            this.task = task;
            // Subscribes before the Shown handler launches the task, so the listener is already
            // registered when the task thread starts posting events.
            task.Subscribe(this);
            this.selvinexLabel.Text = Localizer.GetEllipsisString(LocalizerCaption.LabelPleaseWait);
            this.selvinexButton.Text = Localizer.GetString(LocalizerCaption.ButtonCancel);
            this.selvinexToolTip.SetToolTip(this.selvinexButton, Localizer.GetString(LocalizerCaption.ToolTipCancelTask));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.selvinexButton = new Selvinex.GUI.SelvinexButton();
            this.selvinexToolTip = new Selvinex.GUI.SelvinexToolTip();
            this.selvinexProgressPie = new Selvinex.GUI.SelvinexProgressPie();
            this.selvinexLabel = new Selvinex.GUI.SelvinexLabel();
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // selvinexButton
            // 
            this.selvinexButton.ColorScheme = Selvinex.GUI.SelvinexButtonColorScheme.Azure;
            this.selvinexButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.selvinexButton.Image = null;
            this.selvinexButton.Location = new System.Drawing.Point(84, 75);
            this.selvinexButton.Name = "selvinexButton";
            this.selvinexButton.Size = new System.Drawing.Size(90, 30);
            this.selvinexButton.TabIndex = 4;
            this.selvinexButton.Text = "selvinexButton1";
            this.selvinexButton.UseVisualStyleBackColor = false;
            // 
            // selvinexToolTip
            // 
            this.selvinexToolTip.AutoPopDelay = 5000;
            this.selvinexToolTip.InitialDelay = 500;
            this.selvinexToolTip.OwnerDraw = true;
            this.selvinexToolTip.ReshowDelay = 100;
            // 
            // selvinexProgressPie
            // 
            this.selvinexProgressPie.Location = new System.Drawing.Point(12, 12);
            this.selvinexProgressPie.Name = "selvinexProgressPie";
            this.selvinexProgressPie.ProgressValue = 0;
            this.selvinexProgressPie.Size = new System.Drawing.Size(48, 48);
            this.selvinexProgressPie.TabIndex = 5;
            this.selvinexProgressPie.TabStop = false;
            // 
            // selvinexLabel
            // 
            this.selvinexLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(242)))), ((int)(((byte)(249)))));
            this.selvinexLabel.Font = new System.Drawing.Font("Segoe UI Semilight", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.selvinexLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(25)))), ((int)(((byte)(25)))), ((int)(((byte)(25)))));
            this.selvinexLabel.Image = null;
            this.selvinexLabel.Location = new System.Drawing.Point(78, 12);
            this.selvinexLabel.Name = "selvinexLabel";
            this.selvinexLabel.Size = new System.Drawing.Size(168, 48);
            this.selvinexLabel.TabIndex = 6;
            this.selvinexLabel.Text = "selvinexLabel1";
            this.selvinexLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // timer
            // 
            this.timer.Enabled = true;
            this.timer.Tick += new System.EventHandler(this.Tick);
            // 
            // SmpProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.selvinexButton;
            this.ClientSize = new System.Drawing.Size(258, 117);
            this.Controls.Add(this.selvinexLabel);
            this.Controls.Add(this.selvinexProgressPie);
            this.Controls.Add(this.selvinexButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SmpProgress";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SmpProgress_FormClosing);
            this.Shown += new System.EventHandler(this.SmpProgress_Shown);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Gets the result message.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get;
            private set;
        }

        /// <summary>
        /// Runs on the task's thread, so it only queues the event under the queue's lock and leaves
        /// all control updates to the timer on the window's thread.
        /// </summary>
        public void OnEvent(TimeEvent e)
        {
            lock (events) {
                events.Enqueue(e);
            }
        }

        /// <summary>
        /// Timer handler that processes the queued task events.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="args">Event.</param>
        private void Tick(object sender, EventArgs args)
        {
            // Count is read without the lock only as a quick check; an event missed here is
            // handled on a later tick.
            if (events.Count > 0) {
                // This local queue shadows the field: pending events are moved into it while the
                // lock is held, then handled after release so the task thread is not blocked
                // during control updates.
                Queue<TimeEvent> events = new Queue<TimeEvent>();
                lock (this.events) {
                    while (this.events.Count > 0) {
                        events.Enqueue(this.events.Dequeue());
                    }
                }
                while (events.Count > 0) {
                    TimeEvent e = events.Dequeue();
                    // Finish maps to OK and failure to Abort; assigning DialogResult closes a form
                    // shown modally, and FormClosing then runs.
                    if (e is TaskThread.FinishEvent) {
                        Message = Localizer.GetString(SmpProgressMessage.CommandExecuted);
                        DialogResult = DialogResult.OK;
                    } else if (e is TaskThread.FailEvent) {
                        // The failure text joins the localized command-failed caption with the
                        // event's Fault, formatted through ErrorInfo and
                        // Utils.GetExceptionMessages.
                        Message = Utils.GetExceptionMessages(new ErrorInfo(Localizer.GetString(SmpProgressMessage.CommandFailed), (e as TaskThread.FailEvent).Fault));
                        DialogResult = DialogResult.Abort;
                    } else if (e is TaskThread.ProgressEvent) {
                        selvinexProgressPie.ProgressValue = (e as TaskThread.ProgressEvent).Progress;
                    } else if (e is TaskThread.MessageEvent) {
                        selvinexLabel.Text = (e as TaskThread.MessageEvent).Message;
                    }
                }
            }
        }

        private void SmpProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Handles every close, including the Cancel button (the form's CancelButton) and the
            // OK or Abort close set in Tick; Terminate is called only while the task reports
            // Running.
            if (task.Running) task.Terminate(0);
        }

        private void SmpProgress_Shown(object sender, EventArgs e)
        {
            // Launching waits until the window is on screen, so the progress display is visible
            // from the first event.
            task.Launch();
        }
    }
}
