/*
 * Lists the machine's serial ports, lets the user pick one and open it at the baud rate typed into
 * the form, and closes it again on Shut down or when the window closes. Every path that opens,
 * closes or refreshes ends in EnableButtons, which keys the port list, Start towers and Refresh to
 * portOpen, so the controls always show whether a connection is live. OpenPort and ClosePort catch
 * any failure, show a dialog, drop the port reference and rebuild the list, so the form falls back
 * to its closed state instead of stopping.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.IO.Ports;
using System.Windows.Forms;

namespace SerialPortReader
{
    public class Main : Form
    {
        // Create a component container
        private System.ComponentModel.IContainer components = null;

        private GroupBox grpPorts;
        private Button btnShutDown;
        private Button btnStartTowers;
        private Label label2;
        private TextBox txtBaudRate;
        private Button btnRefresh;
        private ListBox lstPorts;
        private Label lblPorts;
        private GroupBox grpTowers;
        private TextBox txtTower3Pos;
        private Label label7;
        private TextBox txtTower3Port;
        private Label label8;
        private TextBox txtTower1PosY;
        private TextBox txtTower1PosX;
        private Label label5;
        private TextBox txtTower2Port;
        private Label label6;
        private TextBox txtTower1Pos;
        private Label label4;
        private TextBox txtTower1Port;
        private Label label3;
        private Label label11;
        private Label label10;
        private Label label9;
        private GroupBox grpMaster;
        private Label lblPositions;
        private ListBox lstPositions;
        private Label label13;
        private Button btnResume;
        private Button btnHalt;
        private Button btnSend;
        private Label label15;
        private TextBox txtDestination;
        private Label label14;
        private TextBox txtRobot;
        private Button btnHaltAll;
        private Button btnResumeAll;
        private Label lblTowersActive;
        private Label lblHaltRobotsFirst;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpPorts = new System.Windows.Forms.GroupBox();
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lstPorts = new System.Windows.Forms.ListBox();
            this.lblPorts = new System.Windows.Forms.Label();
            this.btnShutDown = new System.Windows.Forms.Button();
            this.btnStartTowers = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtBaudRate = new System.Windows.Forms.TextBox();
            this.grpTowers = new System.Windows.Forms.GroupBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtTower3Pos = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtTower3Port = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtTower1PosY = new System.Windows.Forms.TextBox();
            this.txtTower1PosX = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.txtTower2Port = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtTower1Pos = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtTower1Port = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.grpMaster = new System.Windows.Forms.GroupBox();
            this.btnResumeAll = new System.Windows.Forms.Button();
            this.btnHaltAll = new System.Windows.Forms.Button();
            this.btnResume = new System.Windows.Forms.Button();
            this.btnHalt = new System.Windows.Forms.Button();
            this.btnSend = new System.Windows.Forms.Button();
            this.label15 = new System.Windows.Forms.Label();
            this.txtDestination = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.txtRobot = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.lblPositions = new System.Windows.Forms.Label();
            this.lstPositions = new System.Windows.Forms.ListBox();
            this.lblTowersActive = new System.Windows.Forms.Label();
            this.lblHaltRobotsFirst = new System.Windows.Forms.Label();
            this.grpPorts.SuspendLayout();
            this.grpTowers.SuspendLayout();
            this.grpMaster.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpPorts
            // 
            this.grpPorts.Controls.Add(this.btnRefresh);
            this.grpPorts.Controls.Add(this.lstPorts);
            this.grpPorts.Controls.Add(this.lblPorts);
            this.grpPorts.Location = new System.Drawing.Point(12, 12);
            this.grpPorts.Name = "grpPorts";
            this.grpPorts.Size = new System.Drawing.Size(173, 230);
            this.grpPorts.TabIndex = 0;
            this.grpPorts.TabStop = false;
            this.grpPorts.Text = "Serial ports";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(6, 201);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(161, 23);
            this.btnRefresh.TabIndex = 2;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lstPorts
            // 
            this.lstPorts.Enabled = false;
            this.lstPorts.FormattingEnabled = true;
            this.lstPorts.Location = new System.Drawing.Point(6, 45);
            this.lstPorts.Name = "lstPorts";
            this.lstPorts.Size = new System.Drawing.Size(161, 147);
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
            // btnShutDown
            // 
            this.btnShutDown.Location = new System.Drawing.Point(202, 200);
            this.btnShutDown.Name = "btnShutDown";
            this.btnShutDown.Size = new System.Drawing.Size(112, 23);
            this.btnShutDown.TabIndex = 19;
            this.btnShutDown.Text = "Shut down";
            this.btnShutDown.UseVisualStyleBackColor = true;
            this.btnShutDown.Click += new System.EventHandler(this.btnShutDown_Click);
            // 
            // btnStartTowers
            // 
            this.btnStartTowers.Location = new System.Drawing.Point(202, 171);
            this.btnStartTowers.Name = "btnStartTowers";
            this.btnStartTowers.Size = new System.Drawing.Size(112, 23);
            this.btnStartTowers.TabIndex = 18;
            this.btnStartTowers.Text = "Start towers";
            this.btnStartTowers.UseVisualStyleBackColor = true;
            this.btnStartTowers.Click += new System.EventHandler(this.btnStartTowers_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 122);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(56, 13);
            this.label2.TabIndex = 16;
            this.label2.Text = "Baud rate:";
            // 
            // txtBaudRate
            // 
            this.txtBaudRate.Location = new System.Drawing.Point(65, 119);
            this.txtBaudRate.Name = "txtBaudRate";
            this.txtBaudRate.Size = new System.Drawing.Size(66, 20);
            this.txtBaudRate.TabIndex = 17;
            this.txtBaudRate.Text = "9600";
            // 
            // grpTowers
            // 
            this.grpTowers.Controls.Add(this.lblTowersActive);
            this.grpTowers.Controls.Add(this.label11);
            this.grpTowers.Controls.Add(this.label10);
            this.grpTowers.Controls.Add(this.label9);
            this.grpTowers.Controls.Add(this.label2);
            this.grpTowers.Controls.Add(this.txtTower3Pos);
            this.grpTowers.Controls.Add(this.txtBaudRate);
            this.grpTowers.Controls.Add(this.label7);
            this.grpTowers.Controls.Add(this.txtTower3Port);
            this.grpTowers.Controls.Add(this.label8);
            this.grpTowers.Controls.Add(this.txtTower1PosY);
            this.grpTowers.Controls.Add(this.txtTower1PosX);
            this.grpTowers.Controls.Add(this.label5);
            this.grpTowers.Controls.Add(this.txtTower2Port);
            this.grpTowers.Controls.Add(this.label6);
            this.grpTowers.Controls.Add(this.txtTower1Pos);
            this.grpTowers.Controls.Add(this.label4);
            this.grpTowers.Controls.Add(this.txtTower1Port);
            this.grpTowers.Controls.Add(this.label3);
            this.grpTowers.Controls.Add(this.btnShutDown);
            this.grpTowers.Controls.Add(this.btnStartTowers);
            this.grpTowers.Location = new System.Drawing.Point(191, 13);
            this.grpTowers.Name = "grpTowers";
            this.grpTowers.Size = new System.Drawing.Size(320, 229);
            this.grpTowers.TabIndex = 1;
            this.grpTowers.TabStop = false;
            this.grpTowers.Text = "Tower configuration";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(276, 99);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(21, 13);
            this.label11.TabIndex = 15;
            this.label11.Text = "cm";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(276, 73);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(21, 13);
            this.label10.TabIndex = 10;
            this.label10.Text = "cm";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(276, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(21, 13);
            this.label9.TabIndex = 4;
            this.label9.Text = "cm";
            // 
            // txtTower3Pos
            // 
            this.txtTower3Pos.Location = new System.Drawing.Point(207, 92);
            this.txtTower3Pos.Name = "txtTower3Pos";
            this.txtTower3Pos.Size = new System.Drawing.Size(63, 20);
            this.txtTower3Pos.TabIndex = 14;
            this.txtTower3Pos.Text = "5, 10";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(156, 96);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(44, 13);
            this.label7.TabIndex = 13;
            this.label7.Text = "Position";
            // 
            // txtTower3Port
            // 
            this.txtTower3Port.Location = new System.Drawing.Point(65, 93);
            this.txtTower3Port.Name = "txtTower3Port";
            this.txtTower3Port.Size = new System.Drawing.Size(66, 20);
            this.txtTower3Port.TabIndex = 12;
            this.txtTower3Port.Text = "COM";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 96);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(53, 13);
            this.label8.TabIndex = 11;
            this.label8.Text = "Tower #3";
            // 
            // txtTower1PosY
            // 
            this.txtTower1PosY.Location = new System.Drawing.Point(229, 66);
            this.txtTower1PosY.Name = "txtTower1PosY";
            this.txtTower1PosY.Size = new System.Drawing.Size(41, 20);
            this.txtTower1PosY.TabIndex = 9;
            this.txtTower1PosY.Text = "10";
            // 
            // txtTower1PosX
            // 
            this.txtTower1PosX.Location = new System.Drawing.Point(207, 66);
            this.txtTower1PosX.Name = "txtTower1PosX";
            this.txtTower1PosX.ReadOnly = true;
            this.txtTower1PosX.Size = new System.Drawing.Size(16, 20);
            this.txtTower1PosX.TabIndex = 8;
            this.txtTower1PosX.Text = "0,";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(156, 70);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(44, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Position";
            // 
            // txtTower2Port
            // 
            this.txtTower2Port.Location = new System.Drawing.Point(65, 67);
            this.txtTower2Port.Name = "txtTower2Port";
            this.txtTower2Port.Size = new System.Drawing.Size(66, 20);
            this.txtTower2Port.TabIndex = 6;
            this.txtTower2Port.Text = "COM";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 70);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Tower #2";
            // 
            // txtTower1Pos
            // 
            this.txtTower1Pos.Location = new System.Drawing.Point(207, 40);
            this.txtTower1Pos.Name = "txtTower1Pos";
            this.txtTower1Pos.ReadOnly = true;
            this.txtTower1Pos.Size = new System.Drawing.Size(63, 20);
            this.txtTower1Pos.TabIndex = 3;
            this.txtTower1Pos.Text = "0, 0";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(156, 44);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Position";
            // 
            // txtTower1Port
            // 
            this.txtTower1Port.Location = new System.Drawing.Point(65, 41);
            this.txtTower1Port.Name = "txtTower1Port";
            this.txtTower1Port.Size = new System.Drawing.Size(66, 20);
            this.txtTower1Port.TabIndex = 1;
            this.txtTower1Port.Text = "COM";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 44);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Tower #1";
            // 
            // grpMaster
            // 
            this.grpMaster.Controls.Add(this.lblHaltRobotsFirst);
            this.grpMaster.Controls.Add(this.btnResumeAll);
            this.grpMaster.Controls.Add(this.btnHaltAll);
            this.grpMaster.Controls.Add(this.btnResume);
            this.grpMaster.Controls.Add(this.btnHalt);
            this.grpMaster.Controls.Add(this.btnSend);
            this.grpMaster.Controls.Add(this.label15);
            this.grpMaster.Controls.Add(this.txtDestination);
            this.grpMaster.Controls.Add(this.label14);
            this.grpMaster.Controls.Add(this.txtRobot);
            this.grpMaster.Controls.Add(this.label13);
            this.grpMaster.Controls.Add(this.lblPositions);
            this.grpMaster.Controls.Add(this.lstPositions);
            this.grpMaster.Location = new System.Drawing.Point(12, 248);
            this.grpMaster.Name = "grpMaster";
            this.grpMaster.Size = new System.Drawing.Size(499, 246);
            this.grpMaster.TabIndex = 2;
            this.grpMaster.TabStop = false;
            this.grpMaster.Text = "Master";
            // 
            // btnResumeAll
            // 
            this.btnResumeAll.Location = new System.Drawing.Point(381, 217);
            this.btnResumeAll.Name = "btnResumeAll";
            this.btnResumeAll.Size = new System.Drawing.Size(112, 23);
            this.btnResumeAll.TabIndex = 11;
            this.btnResumeAll.Text = "Resume all";
            this.btnResumeAll.UseVisualStyleBackColor = true;
            // 
            // btnHaltAll
            // 
            this.btnHaltAll.Location = new System.Drawing.Point(381, 178);
            this.btnHaltAll.Name = "btnHaltAll";
            this.btnHaltAll.Size = new System.Drawing.Size(112, 33);
            this.btnHaltAll.TabIndex = 10;
            this.btnHaltAll.Text = "Halt all";
            this.btnHaltAll.UseVisualStyleBackColor = true;
            // 
            // btnResume
            // 
            this.btnResume.Location = new System.Drawing.Point(188, 99);
            this.btnResume.Name = "btnResume";
            this.btnResume.Size = new System.Drawing.Size(112, 23);
            this.btnResume.TabIndex = 9;
            this.btnResume.Text = "Resume";
            this.btnResume.UseVisualStyleBackColor = true;
            // 
            // btnHalt
            // 
            this.btnHalt.Location = new System.Drawing.Point(188, 70);
            this.btnHalt.Name = "btnHalt";
            this.btnHalt.Size = new System.Drawing.Size(112, 23);
            this.btnHalt.TabIndex = 8;
            this.btnHalt.Text = "Halt";
            this.btnHalt.UseVisualStyleBackColor = true;
            // 
            // btnSend
            // 
            this.btnSend.Location = new System.Drawing.Point(322, 70);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(112, 23);
            this.btnSend.TabIndex = 7;
            this.btnSend.Text = "Send destination";
            this.btnSend.UseVisualStyleBackColor = true;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(457, 51);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(21, 13);
            this.label15.TabIndex = 6;
            this.label15.Text = "cm";
            // 
            // txtDestination
            // 
            this.txtDestination.Location = new System.Drawing.Point(388, 44);
            this.txtDestination.Name = "txtDestination";
            this.txtDestination.Size = new System.Drawing.Size(63, 20);
            this.txtDestination.TabIndex = 5;
            this.txtDestination.Text = "5, 10";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(319, 47);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(60, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "Destination";
            // 
            // txtRobot
            // 
            this.txtRobot.Location = new System.Drawing.Point(254, 44);
            this.txtRobot.Name = "txtRobot";
            this.txtRobot.Size = new System.Drawing.Size(46, 20);
            this.txtRobot.TabIndex = 3;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(185, 47);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(46, 13);
            this.label13.TabIndex = 2;
            this.label13.Text = "Robot #";
            // 
            // lblPositions
            // 
            this.lblPositions.AutoSize = true;
            this.lblPositions.Location = new System.Drawing.Point(3, 31);
            this.lblPositions.Name = "lblPositions";
            this.lblPositions.Size = new System.Drawing.Size(83, 13);
            this.lblPositions.TabIndex = 0;
            this.lblPositions.Text = "Robot positions:";
            // 
            // lstPositions
            // 
            this.lstPositions.FormattingEnabled = true;
            this.lstPositions.Location = new System.Drawing.Point(6, 47);
            this.lstPositions.Name = "lstPositions";
            this.lstPositions.Size = new System.Drawing.Size(159, 186);
            this.lstPositions.TabIndex = 1;
            // 
            // lblTowersActive
            // 
            this.lblTowersActive.AutoSize = true;
            this.lblTowersActive.ForeColor = System.Drawing.Color.Green;
            this.lblTowersActive.Location = new System.Drawing.Point(9, 180);
            this.lblTowersActive.MaximumSize = new System.Drawing.Size(185, 0);
            this.lblTowersActive.Name = "lblTowersActive";
            this.lblTowersActive.Size = new System.Drawing.Size(176, 26);
            this.lblTowersActive.TabIndex = 20;
            this.lblTowersActive.Text = "Towers are now active. You may power up your robots, one at a time.";
            // 
            // lblHaltRobotsFirst
            // 
            this.lblHaltRobotsFirst.AutoSize = true;
            this.lblHaltRobotsFirst.ForeColor = System.Drawing.Color.Green;
            this.lblHaltRobotsFirst.Location = new System.Drawing.Point(185, 178);
            this.lblHaltRobotsFirst.MaximumSize = new System.Drawing.Size(185, 0);
            this.lblHaltRobotsFirst.Name = "lblHaltRobotsFirst";
            this.lblHaltRobotsFirst.Size = new System.Drawing.Size(185, 26);
            this.lblHaltRobotsFirst.TabIndex = 21;
            this.lblHaltRobotsFirst.Text = "Don\'t forget to halt your robots before powering down the towers.";
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(523, 506);
            this.Controls.Add(this.grpMaster);
            this.Controls.Add(this.grpTowers);
            this.Controls.Add(this.grpPorts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "3pi Trilateration Central Command";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Main_FormClosing);
            this.grpPorts.ResumeLayout(false);
            this.grpPorts.PerformLayout();
            this.grpTowers.ResumeLayout(false);
            this.grpTowers.PerformLayout();
            this.grpMaster.ResumeLayout(false);
            this.grpMaster.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The single connection this form owns; it is null before the first open, after Reset and
        /// after an open or close that failed.
        /// </summary>
        private SerialPort port;
        /// <summary>
        /// Set true only after SerialPort.Open returns, so a throw from Open leaves it false;
        /// EnablePortOpening and EnablePortRefreshing disable their controls while it is true.
        /// </summary>
        private bool portOpen;

        /// <summary>
        /// Set by btnShutDown_Click just before ClosePort and cleared again once Close succeeds.
        /// </summary>
        private bool closeFlag;


        public Main()
        {
            InitializeComponent();
            Reset();
            // Populate the port list
            RefreshPortList();
        }

        /// <summary>
        /// Puts the form in its closed state by dropping the port reference and rebuilding the
        /// list; it does not call Close on a port that might still be open.
        /// </summary>
        private void Reset()
        {
            port = null;
            portOpen = false;
            closeFlag = false;
            RefreshPortList();
            // The list was just rebuilt, so any earlier choice is cleared and the user must pick a
            // port again.
            lstPorts.ClearSelected();
            EnableButtons();
        }

        private void EnableButtons()
        {
            EnablePortOpening();
            EnablePortRefreshing();
        }

        private void EnablePortOpening()
        {
            // Picking a port and opening it are allowed only while no port is open.
            bool enable = !portOpen;
            lstPorts.Enabled = enable;
            btnStartTowers.Enabled = enable;
        }

        /// <summary>
        /// Refresh follows the same rule as opening: it is disabled while a port is open and
        /// enabled otherwise.
        /// </summary>
        private void EnablePortRefreshing()
        {
            bool enable = !portOpen;
            btnRefresh.Enabled = enable;
        }

        private void RefreshPortList()
        {
            // Get the list of all available ports
            string[] availablePorts = SerialPort.GetPortNames();
            
            // Add them all to the GUI even if they're not reliably available
            // (it's the wild west of serial communications)
            lstPorts.Items.Clear();
            // Names come straight from SerialPort.GetPortNames in the order returned, with no
            // filtering; an empty result leaves the list empty.
            foreach (string s in availablePorts)
              lstPorts.Items.Add(s);

            EnableButtons();
        }

        /// <summary>
        /// Reads the selected port name and txtBaudRate, then opens the port as 8 data bits, one
        /// stop bit and no parity; for example "9600" becomes 9600 baud. A parse error, a missing
        /// selection or a failing Open all land in the catch block.
        /// </summary>
        private void OpenPort()
        {
            // Get the selected item from the list
            string portName = (string)lstPorts.SelectedItem;

            // Create a new serial port connection
            try
            {
                // A blank or non-numeric baud rate throws here and reaches the error dialog below.
                int baudRate = int.Parse(txtBaudRate.Text);
                port = new SerialPort(portName, baudRate);
                if (port != null)
                {
                    // Set the serial port settings
                    port.DataBits = 8;
                    port.StopBits = StopBits.One;
                    port.Parity = Parity.None;
                    port.Open();
                    // Only reached after Open succeeds, so the UI switches to its open state only
                    // for a working connection.
                    portOpen = true;
                    EnableButtons();
                }
                else
                {
                    MessageBox.Show("Failed to open port " + portName,
                        "Failure", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Port could not be opened. Refreshing.",
                    "Error opening port", MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                // Dropping the half-built port keeps the form in its closed state, so the user can
                // pick again after the refreshed list appears.
                port = null;
                RefreshPortList();
                EnableButtons();
            }
        }

        /// <summary>
        /// Does nothing when no port is open. portOpen is cleared even if Close throws, so the UI
        /// always returns to its closed state.
        /// </summary>
        private void ClosePort()
        {
            if (portOpen)
            {
                try
                {
                    port.Close();
                    closeFlag = false;
                }
                catch (Exception)
                {
                    MessageBox.Show("Port could not be closed. Refreshing.",
                        "Error closing port", MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                    port = null;
                }
                portOpen = false;
                RefreshPortList();
                EnableButtons();
            }
        }

        /// <summary>
        /// Closing the window releases the port; when none is open, ClosePort returns without
        /// acting.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            ClosePort();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshPortList();
        }

        private void btnStartTowers_Click(object sender, EventArgs e)
        {
            OpenPort();
        }

        private void lstPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void btnShutDown_Click(object sender, EventArgs e)
        {
            closeFlag = true;
            ClosePort();
        }
    }
}
