namespace SerialPortReader
{
    partial class Main
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grpPorts = new System.Windows.Forms.GroupBox();
            this.lblSelectPort = new System.Windows.Forms.Label();
            this.lblPortOpen = new System.Windows.Forms.Label();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lstPorts = new System.Windows.Forms.ListBox();
            this.lblPorts = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBaudRate = new System.Windows.Forms.TextBox();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.grpCoordination = new System.Windows.Forms.GroupBox();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnSetDestination = new System.Windows.Forms.Button();
            this.btnResumeAll = new System.Windows.Forms.Button();
            this.btnHaltAll = new System.Windows.Forms.Button();
            this.btnResume = new System.Windows.Forms.Button();
            this.btnHalt = new System.Windows.Forms.Button();
            this.btnSetPosition = new System.Windows.Forms.Button();
            this.txtPosition = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtRobot = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.lblLog = new System.Windows.Forms.Label();
            this.tmrLogUpdater = new System.Windows.Forms.Timer(this.components);
            this.chkUpdateLog = new System.Windows.Forms.CheckBox();
            this.grpPorts.SuspendLayout();
            this.grpCoordination.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPorts
            // 
            this.grpPorts.Controls.Add(this.chkUpdateLog);
            this.grpPorts.Controls.Add(this.lblSelectPort);
            this.grpPorts.Controls.Add(this.lblPortOpen);
            this.grpPorts.Controls.Add(this.btnRefresh);
            this.grpPorts.Controls.Add(this.lstPorts);
            this.grpPorts.Controls.Add(this.lblPorts);
            this.grpPorts.Controls.Add(this.label2);
            this.grpPorts.Controls.Add(this.txtBaudRate);
            this.grpPorts.Controls.Add(this.btnOpen);
            this.grpPorts.Controls.Add(this.btnClose);
            this.grpPorts.Location = new System.Drawing.Point(12, 12);
            this.grpPorts.Name = "grpPorts";
            this.grpPorts.Size = new System.Drawing.Size(665, 230);
            this.grpPorts.TabIndex = 0;
            this.grpPorts.TabStop = false;
            this.grpPorts.Text = "Serial ports";
            // 
            // lblSelectPort
            // 
            this.lblSelectPort.AutoSize = true;
            this.lblSelectPort.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.lblSelectPort.Location = new System.Drawing.Point(291, 50);
            this.lblSelectPort.MaximumSize = new System.Drawing.Size(130, 0);
            this.lblSelectPort.Name = "lblSelectPort";
            this.lblSelectPort.Size = new System.Drawing.Size(108, 13);
            this.lblSelectPort.TabIndex = 7;
            this.lblSelectPort.Text = "Select a port to begin";
            // 
            // lblPortOpen
            // 
            this.lblPortOpen.AutoSize = true;
            this.lblPortOpen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(192)))), ((int)(((byte)(0)))));
            this.lblPortOpen.Location = new System.Drawing.Point(291, 79);
            this.lblPortOpen.MaximumSize = new System.Drawing.Size(130, 0);
            this.lblPortOpen.Name = "lblPortOpen";
            this.lblPortOpen.Size = new System.Drawing.Size(107, 13);
            this.lblPortOpen.TabIndex = 9;
            this.lblPortOpen.Text = "Port is open. Go wild!";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(6, 172);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(161, 23);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lstPorts
            // 
            this.lstPorts.FormattingEnabled = true;
            this.lstPorts.Location = new System.Drawing.Point(6, 45);
            this.lstPorts.Name = "lstPorts";
            this.lstPorts.Size = new System.Drawing.Size(161, 121);
            this.lstPorts.TabIndex = 1;
            this.lstPorts.SelectedIndexChanged += new System.EventHandler(this.lstPorts_SelectedIndexChanged);
            // 
            // lblPorts
            // 
            this.lblPorts.AutoSize = true;
            this.lblPorts.Location = new System.Drawing.Point(3, 29);
            this.lblPorts.Name = "lblPorts";
            this.lblPorts.Size = new System.Drawing.Size(79, 13);
            this.lblPorts.TabIndex = 0;
            this.lblPorts.Text = "Available ports:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 204);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Baud rate:";
            // 
            // txtBaudRate
            // 
            this.txtBaudRate.Location = new System.Drawing.Point(65, 201);
            this.txtBaudRate.Name = "txtBaudRate";
            this.txtBaudRate.Size = new System.Drawing.Size(102, 20);
            this.txtBaudRate.TabIndex = 4;
            this.txtBaudRate.Text = "9600";
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new System.Drawing.Point(173, 45);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(112, 23);
            this.btnOpen.TabIndex = 6;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(173, 74);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(112, 23);
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // grpCoordination
            // 
            this.grpCoordination.Controls.Add(this.txtLog);
            this.grpCoordination.Controls.Add(this.label1);
            this.grpCoordination.Controls.Add(this.btnSetDestination);
            this.grpCoordination.Controls.Add(this.btnResumeAll);
            this.grpCoordination.Controls.Add(this.btnHaltAll);
            this.grpCoordination.Controls.Add(this.btnResume);
            this.grpCoordination.Controls.Add(this.btnHalt);
            this.grpCoordination.Controls.Add(this.btnSetPosition);
            this.grpCoordination.Controls.Add(this.txtPosition);
            this.grpCoordination.Controls.Add(this.label14);
            this.grpCoordination.Controls.Add(this.txtRobot);
            this.grpCoordination.Controls.Add(this.label13);
            this.grpCoordination.Controls.Add(this.lblLog);
            this.grpCoordination.Location = new System.Drawing.Point(12, 248);
            this.grpCoordination.Name = "grpCoordination";
            this.grpCoordination.Size = new System.Drawing.Size(665, 246);
            this.grpCoordination.TabIndex = 1;
            this.grpCoordination.TabStop = false;
            this.grpCoordination.Text = "Agent control";
            // 
            // txtLog
            // 
            this.txtLog.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.txtLog.Location = new System.Drawing.Point(6, 47);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLog.Size = new System.Drawing.Size(339, 193);
            this.txtLog.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.label1.Location = new System.Drawing.Point(485, 118);
            this.label1.MaximumSize = new System.Drawing.Size(170, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(168, 39);
            this.label1.TabIndex = 10;
            this.label1.Text = "Setting the position assumes no change in orientation. The robot initially expect" +
                "s to be facing North.";
            // 
            // btnSetDestination
            // 
            this.btnSetDestination.Location = new System.Drawing.Point(488, 63);
            this.btnSetDestination.Name = "btnSetDestination";
            this.btnSetDestination.Size = new System.Drawing.Size(112, 23);
            this.btnSetDestination.TabIndex = 6;
            this.btnSetDestination.Text = "Set destination";
            this.btnSetDestination.UseVisualStyleBackColor = true;
            this.btnSetDestination.Click += new System.EventHandler(this.btnSetDestination_Click);
            // 
            // btnResumeAll
            // 
            this.btnResumeAll.Location = new System.Drawing.Point(547, 217);
            this.btnResumeAll.Name = "btnResumeAll";
            this.btnResumeAll.Size = new System.Drawing.Size(112, 23);
            this.btnResumeAll.TabIndex = 12;
            this.btnResumeAll.Text = "Resume all";
            this.btnResumeAll.UseVisualStyleBackColor = true;
            this.btnResumeAll.Click += new System.EventHandler(this.btnResumeAll_Click);
            // 
            // btnHaltAll
            // 
            this.btnHaltAll.Location = new System.Drawing.Point(547, 178);
            this.btnHaltAll.Name = "btnHaltAll";
            this.btnHaltAll.Size = new System.Drawing.Size(112, 33);
            this.btnHaltAll.TabIndex = 11;
            this.btnHaltAll.Text = "Halt all";
            this.btnHaltAll.UseVisualStyleBackColor = true;
            this.btnHaltAll.Click += new System.EventHandler(this.btnHaltAll_Click);
            // 
            // btnResume
            // 
            this.btnResume.Location = new System.Drawing.Point(354, 92);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new System.Drawing.Size(112, 23);
            this.btnResume.TabIndex = 9;
            this.btnResume.Text = "Resume";
            this.btnResume.UseVisualStyleBackColor = true;
            this.btnResume.Click += new System.EventHandler(this.btnResume_Click);
            // 
            // btnHalt
            // 
            this.btnHalt.Location = new System.Drawing.Point(354, 63);
            this.btnHalt.Name = "btnHalt";
            this.btnHalt.Size = new System.Drawing.Size(112, 23);
            this.btnHalt.TabIndex = 8;
            this.btnHalt.Text = "Halt";
            this.btnHalt.UseVisualStyleBackColor = true;
            this.btnHalt.Click += new System.EventHandler(this.btnHalt_Click);
            // 
            // btnSetPosition
            // 
            this.btnSetPosition.Location = new System.Drawing.Point(488, 92);
            this.btnSetPosition.Name = "btnSetPosition";
            this.btnSetPosition.Size = new System.Drawing.Size(112, 23);
            this.btnSetPosition.TabIndex = 7;
            this.btnSetPosition.Text = "Set position";
            this.btnSetPosition.UseVisualStyleBackColor = true;
            this.btnSetPosition.Click += new System.EventHandler(this.btnSetPosition_Click);
            // 
            // txtPosition
            // 
            this.txtPosition.Location = new System.Drawing.Point(538, 37);
            this.txtPosition.Name = "txtPosition";
            this.txtPosition.Size = new System.Drawing.Size(62, 20);
            this.txtPosition.TabIndex = 5;
            this.txtPosition.Text = "0, 0";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(485, 40);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(47, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "Position:";
            // 
            // txtRobot
            // 
            this.txtRobot.Location = new System.Drawing.Point(403, 37);
            this.txtRobot.Name = "txtRobot";
            this.txtRobot.Size = new System.Drawing.Size(63, 20);
            this.txtRobot.TabIndex = 3;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(351, 40);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(46, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "Robot #";
            // 
            // lblLog
            // 
            this.lblLog.AutoSize = true;
            this.lblLog.Location = new System.Drawing.Point(6, 31);
            this.lblLog.Name = "lblLog";
            this.lblLog.Size = new System.Drawing.Size(61, 13);
            this.lblLog.TabIndex = 0;
            this.lblLog.Text = "Activity log:";
            // 
            // tmrLogUpdater
            // 
            this.tmrLogUpdater.Enabled = true;
            this.tmrLogUpdater.Interval = 1;
            this.tmrLogUpdater.Tick += new System.EventHandler(this.tmrLogUpdater_Tick);
            // 
            // chkUpdateLog
            // 
            this.chkUpdateLog.AutoSize = true;
            this.chkUpdateLog.Checked = true;
            this.chkUpdateLog.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpdateLog.Location = new System.Drawing.Point(173, 203);
            this.chkUpdateLog.Name = "chkUpdateLog";
            this.chkUpdateLog.Size = new System.Drawing.Size(78, 17);
            this.chkUpdateLog.TabIndex = 5;
            this.chkUpdateLog.Text = "Update log";
            this.chkUpdateLog.UseVisualStyleBackColor = true;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(689, 503);
            this.Controls.Add(this.grpCoordination);
            this.Controls.Add(this.grpPorts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "3pi Multi-Agent Grid Navigation Coordinator";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.grpPorts.ResumeLayout(false);
            this.grpPorts.PerformLayout();
            this.grpCoordination.ResumeLayout(false);
            this.grpCoordination.PerformLayout();
            this.ResumeLayout(false);

        }
        
        #endregion

        private System.Windows.Forms.GroupBox grpPorts;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtBaudRate;
        private System.Windows.Forms.Button btnRefresh;
        private System.Windows.Forms.ListBox lstPorts;
        private System.Windows.Forms.Label lblPorts;
        private System.Windows.Forms.GroupBox grpCoordination;
        private System.Windows.Forms.Label lblLog;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox txtPosition;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtRobot;
        private System.Windows.Forms.Button btnHaltAll;
        private System.Windows.Forms.Button btnResumeAll;
        private System.Windows.Forms.Button btnResume;
        private System.Windows.Forms.Button btnHalt;
        private System.Windows.Forms.Button btnSetPosition;
        private System.Windows.Forms.Label lblSelectPort;
        private System.Windows.Forms.Label lblPortOpen;
        private System.Windows.Forms.Button btnSetDestination;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Timer tmrLogUpdater;
        private System.Windows.Forms.CheckBox chkUpdateLog;
    }
}
