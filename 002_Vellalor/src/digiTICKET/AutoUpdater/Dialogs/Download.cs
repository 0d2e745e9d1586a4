/*
 * Shows a borderless progress dialog while a pool thread copies the resource at MobileCab into
 * TargetStream. OnLoad queues StartDownload, which hands the dialog itself to
 * WebHelper.DownloadToStream as its IProgressTracking target. Changes to TotalSize and
 * CurrentPosition are marshalled to the UI thread to resize the bar and refresh the caption. The
 * dialog is closed either by the UI thread, when the position equals the total, or by the worker's
 * finally block, with _Closed stopping a second close. Once it has closed, the caller reads Error
 * to tell success from failure.
 */
using System;
using System.Windows.Forms;
using Vellalor.digiTICKET.AutoUpdater.Communications;
using Vellalor.digiTICKET.AutoUpdater.Controls;
using Vellalor.digiTICKET.AutoUpdater.Utils;

namespace Vellalor.digiTICKET.AutoUpdater.Dialogs
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Threading;

    /// <summary>
    /// Modal progress dialog. It downloads MobileCab into TargetStream on a pool thread and closes
    /// itself when the reported position reaches the total size, or when the download ends
    /// otherwise (see Error).
    /// </summary>
    public class Download : NonFullscreenForm, IProgressTracking
    {
        private MainMenu mainMenu1;
        private ProgressBar DownloadProgressBar;
        private Label ProgressCaption;

        // required designer variable
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.DownloadProgressBar = new System.Windows.Forms.ProgressBar();
            this.ProgressCaption = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // DownloadProgressBar
            // 
            this.DownloadProgressBar.Location = new System.Drawing.Point(6, 59);
            this.DownloadProgressBar.Name = "DownloadProgressBar";
            this.DownloadProgressBar.Size = new System.Drawing.Size(234, 20);
            // 
            // ProgressCaption
            // 
            this.ProgressCaption.Location = new System.Drawing.Point(20, 18);
            this.ProgressCaption.Name = "ProgressCaption";
            this.ProgressCaption.Size = new System.Drawing.Size(195, 38);
            // 
            // Download
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(240, 150);
            this.ControlBox = false;
            this.Controls.Add(this.ProgressCaption);
            this.Controls.Add(this.DownloadProgressBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.Menu = this.mainMenu1;
            this.MinimizeBox = false;
            this.Name = "Download";
            this.Text = "Downloading Updates";
            this.ResumeLayout(false);

        }
        #endregion

        #region public members

        public Uri MobileCab { get; private set; }
        public System.IO.Stream TargetStream { get; private set; }

        /// <summary>
        /// Set by the worker when the download failed or ended short of TotalSize; null once the
        /// whole resource was copied.
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// These backing values are written through the setters and read by the worker after the
        /// copy to decide whether the download ended short.
        /// </summary>
        private long _TotalSize;
        private long _CurrentPosition;
        /// <summary>
        /// Volatile so the worker sees the flag the UI thread sets just before closing the form.
        /// </summary>
        private volatile bool _Closed;

        /// <summary>
        /// Initializes a new instance of the <see cref="Download"/> class.
        /// </summary>
        /// <param name="mobileCab">The MOBILE.CAB <see cref="Uri"/>.</param>
        public Download(Uri mobileCab, System.IO.Stream targetStream)
        {
            this.MobileCab = mobileCab;
            this.TargetStream = targetStream;
            this.InitializeComponent();
        }

        public long TotalSize
        {
            get { return _TotalSize; }
            set
            {
                // Unchanged values are ignored, so the bar bounds are only reset when the size
                // actually changes.
                if (_TotalSize != value)
                {
                    _TotalSize = value;
                    OnTotalSizeChanged(value);
                }
            }
        }

        public long CurrentPosition
        {
            get { return _CurrentPosition; }
            set
            {
                // Repeating the same position neither redraws nor re-checks completion.
                if (_CurrentPosition != value)
                {
                    _CurrentPosition = value;
                    OnCurrentPositionChanged(value);
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // Queued after base.OnLoad so the form and its handle exist before the worker can
            // Invoke back onto it.
            ThreadPool.QueueUserWorkItem(StartDownload, this);
        }

        #endregion

        private void OnTotalSizeChanged(long value)
        {
            UpdateProgressBarBounds(value);
        }

        private void OnCurrentPositionChanged(long value)
        {
            UpdateProgressCaption();
        }

        private void UpdateProgressBarBounds(long value)
        {
            if (this.InvokeRequired)
            {
                // Invoke blocks the reporting thread until the UI thread has applied the new
                // bound.
                Invoke(new Action<long>(UpdateProgressBarBounds), value);
            }
            else
            {
                // ProgressBar bounds are Int32, so the long size is cast.
                DownloadProgressBar.Maximum = (int)value;
            }
        }

        private void UpdateProgressCaption()
        {
            if (this.InvokeRequired)
            {
                Invoke(new Action(UpdateProgressCaption));
            }
            else
            {
                // For example, 51200 bytes of 102400 shows "50.0KB of 100.0KB".
                DownloadProgressBar.Value = (int)_CurrentPosition;
                ProgressCaption.Text = string.Format(" Downloading Mobile.CAB {0:#.0}KB of {1:#.0}KB", GetSizeInKB(_CurrentPosition), GetSizeInKB(_TotalSize));

                // Closing here depends on exact equality; otherwise the worker closes the dialog
                // once the download ends.
                if (_CurrentPosition == _TotalSize)
                {
                    // Set before Close so StartDownload's finally block sees it and does not close
                    // the form again.
                    _Closed = true;
                    this.Close();
                }
            }
        }

        private static void StartDownload(object value)
        {
            Log.Add("Download Mobile.Cab.", LogMessageType.Debug);
            var download = (Download)value;
            try
            {
                WebHelper.DownloadToStream(download.MobileCab, download.TargetStream, download);
                // A copy that returns without throwing but stops short of the total is reported as
                // a not-connected error.
                if (download._CurrentPosition != download._TotalSize)
                    throw ExceptionHandler.GetNotConnectedError();
            }
            catch (Exception exception)
            {
                // Every failure, including the short-copy error just above, is stored for the
                // caller instead of escaping the pool thread.
                download.Error = exception;
            }
            finally
            {
                // Close has to run on the UI thread, so the worker goes through Invoke.
                if (!download._Closed)
                    download.Invoke(new Action(download.Close));
            }
        }

        private static float GetSizeInKB(long size)
        {
            // For example, 1536 bytes gives 1.5.
            return size / 1024.0F;
        }
    }
}
