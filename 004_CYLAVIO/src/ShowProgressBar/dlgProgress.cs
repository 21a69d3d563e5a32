using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SP;
using CYLAVIO.ProgressBar;

namespace ShowProgressBar
{
    /// <summary>
    /// Modal dialog that runs an ILongProcessingObject once it is shown and closes itself when that
    /// object raises Finished.
    /// </summary>
    public class dlgProgress : Form
    {
        #region fields
        
        private ILongProcessingObject m_executingObj;
        private bool m_enableClose;
        private bool m_enablePause;
        private int m_progress;
        private System.ComponentModel.IContainer components;

        #endregion fields

        #region constructors

        /// <summary>Initializes a new instance of the <see cref="dlgProgress"/> class.</summary>
        public dlgProgress()
            : base()
        {
            this.m_executingObj = null;
            this.m_enableClose = false;
            this.m_enablePause = false;
            this.m_progress = 0;
            this.components = null;
            this.InitializeComponent();
        }

        /// <summary>Initializes a new instance of the <see cref="dlgProgress"/> class.</summary>
        /// <param name="executingObj">The executing object.</param>
        public dlgProgress(ILongProcessingObject executingObj)
            : this()
        {
            this.m_executingObj = executingObj;
            // executingObj must not be null, because its events are subscribed here.
            this.m_executingObj.LongProcessStarted += this.m_executingObj_LongProcessStarted;
            this.m_executingObj.LongProcessingProgressed += this.m_executingObj_LongProcessingProgressed;
            this.m_executingObj.Completed += this.m_executingObj_Completed;
            this.m_executingObj.Finished += this.m_executingObj_Finished;
        }
        /// <summary>Closes the dialog when the executing object has finished.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void m_executingObj_Finished(object sender, EventArgs e)
        {
            // Setting DialogResult closes a modal form.
            this.DialogResult = DialogResult.OK;
        }
        
        /// <summary>The m_executing obj_ completed.</summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void m_executingObj_Completed(object sender, EventArgs e)
        {
            // A finished stage clears the bar and both labels for the next stage but leaves the
            // bar style unchanged.
            this.progressBar1.Value = 0;
            this.lblStatus1.Text = "";
            this.lblStatus2.Text = "";
            this.Refresh();
        }

        /// <summary>Handles the LongProcessStarted event of the m_executingObj control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CYLAVIO.ProgressBar.LongProcessStartedEventArgs"/> instance containing the event data.</param>
        private void m_executingObj_LongProcessStarted(object sender, CYLAVIO.ProgressBar.LongProcessStartedEventArgs e)
        {
            // UNKNOWNSTEP means no step count is known, so the bar shows an indefinite marquee
            // instead.
            if (e.ProgressValue == LongProcessStartedEventArgs.UNKNOWNSTEP) 
            {
                this.progressBar1.Style = ProgressBarStyle.Marquee;
                this.lblStatus2.Text = SPLanguage.getMessage(StringAlias.WaitingInitializationOperations);
            }
            else
            {
                this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                this.progressBar1.Minimum = 0;
                this.progressBar1.Maximum = e.ProgressValue;
                this.progressBar1.Value = 0;
                this.lblStatus2.Text = "";
                this.m_progress = e.ProgressValue;
            }
            
            this.m_enablePause = e.ProgressValue != LongProcessStartedEventArgs.UNKNOWNSTEP;
			// The abort button is usable only when the job allows aborting.
			this.btnOk.Enabled = e.ShowAbort;
			
			this.lblStatus1.Text = e.OperationDetails;
			Application.DoEvents();
			this.Refresh();
		}

        /// <summary>Handles the LongProcessingProgressed event of the m_executingObj control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="CYLAVIO.ProgressBar.LongProcessingProgressEventArgs"/> instance containing the event data.</param>
        private void m_executingObj_LongProcessingProgressed(object sender, CYLAVIO.ProgressBar.LongProcessingProgressEventArgs e)
        {
			// True only when the job announced a step count; in marquee mode the bar has no
			// position to advance.
			if (this.m_enablePause)
			{
				System.Windows.Forms.ProgressBar progressBar1 = this.progressBar1;
				int num = progressBar1.Value;
				// Stepwise mode advances the bar by exactly one per progress event, so a stage
				// should raise no more progress events than the ProgressValue it announced at
				// start.
				progressBar1.Value = num + 1;
			}
			this.lblStatus2.Text = e.OperationDetails;
			this.lblStatus2.Refresh();
			// Pumps pending messages so the label repaints and a click on btnOk is handled before
			// the job continues.
			Application.DoEvents();
			// Abort is cooperative: a click only sets m_enableClose, and the job learns of it
			// through e.Cancel on its next progress event.
			if (this.m_enableClose)
			{
				e.Cancel = true;
			}
		}

        /// <summary>Handles the Shown event of the dialog and starts the executing object.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void dlgProgress_Shown(object sender, EventArgs e)
        {
			// Lets the form finish painting before the job takes over.
			Application.DoEvents();
			if (this.m_executingObj == null)
			{
				// With no job to run, the dialog closes at once with Cancel.
				this.DialogResult = DialogResult.Cancel;
				return;
			}
			// Starting here rather than in the constructor means the dialog is already visible
			// when the first events arrive.
			this.m_executingObj.Start();
		}

        /// <summary>Handles the Click event of the btnOk control and requests the abort.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
			this.m_enableClose = true;
		}

        /// <summary>Cleans up any resources being used.</summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>Required method for Designer support - do not modify
        /// the contents of this method with the code editor.</summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.lblStatus2 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblStatus1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(82, 60);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(111, 26);
            this.btnOk.TabIndex = 24;
            this.btnOk.Text = ((SP.SPLanguage.getMessage(1857)));
            this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // lblStatus2
            // 
            this.lblStatus2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus2.Location = new System.Drawing.Point(7, 44);
            this.lblStatus2.Name = "lblStatus2";
            this.lblStatus2.Size = new System.Drawing.Size(39, 13);
            this.lblStatus2.TabIndex = 27;
            this.lblStatus2.Text = ((SP.SPLanguage.getMessage(1857)));
            // 
            // progressBar
            // 
            this.progressBar1.Location = new System.Drawing.Point(7, 24);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(227, 18);
            this.progressBar1.TabIndex = 26;
            // 
            // lblStatus1
            // 
            this.lblStatus1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus1.Location = new System.Drawing.Point(7, 8);
            this.lblStatus1.Name = "lblStatus1";
            this.lblStatus1.Size = new System.Drawing.Size(39, 13);
            this.lblStatus1.TabIndex = 25;
            this.lblStatus1.Text = ((SP.SPLanguage.getMessage(1857)));
			// 
			// dlgProgress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(276, 91);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblStatus2);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblStatus1);
            this.Name = "dlgProgress";
            this.Text = ((SP.SPLanguage.getMessage(1857)));
			this.Shown += new System.EventHandler(this.dlgProgress_Shown);
            this.ResumeLayout(false);
		}

        #endregion

        #endregion constructors

        #region privateMethods
        private Button btnOk;
		private System.Windows.Forms.Label lblStatus1;
		private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>The lbl status 2.</summary>
        private System.Windows.Forms.Label lblStatus2;

        #endregion privateMethods
    }
}
