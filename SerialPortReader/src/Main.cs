using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;


using System.IO.Ports;

namespace SerialPortReader
{
    public partial class Main : Form
    {
        private const int ROBOT_COUNT = 3; // number of robots
        private const byte RIGHT_NIBBLE_MASK = 15; // 0b00001111

        // size of serial buffer
        private const int SERIAL_BUFFER_SIZE = 32;

        // signal definitions
        private const byte SIG_HALT = 4; // 0b0000 0100
        private const byte SIG_RESUME = 5; // 0b0000 0101
        private const byte SIG_NEW_POSITION = 6; // 0b0000 0110
        private const byte SIG_NEW_GOAL = 7; // 0b0000 0111

        // ID: ____ 1000, the high nibble holds the ID of the robot the position belongs to
        private const byte SIG_POSITIONS = 8; // 0b0000 1000

        private const byte SIG_DONE = 9; // 0b0000 1001

        // constants for serial comms with robots
        private const int CS_TX = 0;
        private const int CS_RX = 1;

        private int CommState;

        private byte[,] messageBuffer; // buffer to store messages to be sent to each robot
        private int[] messagePtrs;      // pointers to transmit-buffer locations

        private int CurrentRobot;          // ID of robot to communicate with
        private byte[,] RobotPositions;     // positions of robots - idx 0 is x, idx 1 is y
        private bool[,] PositionAwareness; // whether or not the robot knows the position of another
        private bool ChangeWixelChannelNow;

        private SerialPort Port;
        private Thread SerialThread;

        private bool PortOpen;
        private bool CloseFlag;

        private List<string> LogText;

        public Main()
        {
            InitializeComponent();
            Reset();
            RefreshPortList();
        }

        private void Reset()
        {
            Port = null;

            PortOpen = false;

            CommState = CS_TX;

            messageBuffer = new byte[ROBOT_COUNT, SERIAL_BUFFER_SIZE];
            messagePtrs = new int[ROBOT_COUNT];

            CurrentRobot = 0;

            RobotPositions = new byte[ROBOT_COUNT, 2];
            PositionAwareness = new bool[ROBOT_COUNT, ROBOT_COUNT];

            LogText = new List<string>();

            // Every awareness flag starts true, so nothing is relayed until a robot reports a
            // position.
            for (int i = 0; i < ROBOT_COUNT; i++)
            {
                RobotPositions[i, 0] = 0;
                RobotPositions[i, 1] = 0;
                for (int j = 0; j < ROBOT_COUNT; j++)
                    PositionAwareness[i, j] = true;
            }

            RefreshPortList();
            lstPorts.ClearSelected();
            EnableButtons();
        }

        #region Buttons

        private void EnableButtons()
        {
            EnablePortOpening();
            EnablePortClosing();
            EnablePortRefreshing();
            EnableCoordination();
        }

        private void EnablePortOpening()
        {
            btnOpen.Enabled = (lstPorts.SelectedIndex >= 0) && !PortOpen;
        }

        private void EnablePortClosing()
        {
            btnClose.Enabled = PortOpen;
        }

        private void EnablePortRefreshing()
        {
            btnRefresh.Enabled = !PortOpen;
        }

        private void EnableCoordination()
        {
            grpCoordination.Enabled = PortOpen;
            lblPortOpen.Visible = PortOpen;
            lblSelectPort.Visible = !PortOpen;
        }

        #endregion Buttons

        #region Serial port handling

        // Refreshes list of ports
        private void RefreshPortList()
        {
            String[] ports = SerialPort.GetPortNames();

            lstPorts.Items.Clear();
            foreach (String name in ports)
                lstPorts.Items.Add(name);

            EnableButtons();
        }

        // Open the selected port
        private void OpenPort()
        {
            String portName = (String)lstPorts.SelectedItem;

            try
            {
                // Int32.Parse throws on non-numeric text, which the catch below reports.
                int baudRate = Int32.Parse(txtBaudRate.Text);
                Port = new SerialPort(portName, baudRate);

                if (Port != null)
                {
                    // set port properties
                    Port.DataBits = 8;
                    Port.StopBits = StopBits.One;
                    Port.Parity = Parity.None;

                    // A read timeout makes a silent robot raise TimeoutException in the RX phase,
                    // so the loop does not block forever.
                    Port.ReadTimeout = 1000;

                    // open the port
                    Port.Open();
                    PortOpen = true;

                    CloseFlag = false;

                    EnableButtons();

                    InitSerialCommsProcessing();
                }
                else
                {
                    MessageBox.Show("Failed to open port " + portName, "Failure", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Port could not be opened. Refreshing.", "Error opening port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Port = null;
                RefreshPortList();
                EnableButtons();
            }
        }

        // Close the port
        private void ClosePort()
        {
            // cleanup if the port is open
            if (PortOpen)
            {
                lock (Port)
                {
                    try
                    {
                        Port.Close();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Port could not be closed. Refreshing.", "Error closing port", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        Port = null;
                    }

                    // Reset re-creates the buffers and clears Port, then updates the controls for
                    // the closed state.
                    Reset();
                }
            }
        }

        #endregion Serial port handling

        #region Serial processing

        // Initialize processing of serial data
        private void InitSerialCommsProcessing()
        {
            LogText.Clear();
            txtLog.Clear();
            SerialThread = new Thread(ControlSerial);
            SerialThread.Start();
        }

        #endregion Serial processing

        #region Manual control

        // Gets the target robot from the TextBox
        private int GetTargetRobot()
        {
            // Empty or invalid text gives -1, which RobotInIDRange turns away.
            int targetRobot;
            if (!Int32.TryParse(txtRobot.Text, out targetRobot))
                targetRobot = -1;

            return targetRobot;
        }

        private bool RobotInIDRange(int id)
        {
            return (id >= 0) && (id < ROBOT_COUNT);
        }

        private byte GetPositionByte()
        {
            int x = 0, y = 0;

            string[] position = txtPosition.Text.Split(',');
            Int32.TryParse(position[0], out x);
            if (position.Length > 1)
                Int32.TryParse(position[1], out y);

            // x goes in the high nibble and y in the low nibble. For example, "3, 5" gives 0x35.
            // Values above 15 overflow into the other nibble or are truncated by the cast. Text
            // that does not parse gives 0.
            return (byte)((x << 4) | y);
        }

        // Transmits a HALT signal to the selected robot
        private void HaltButton()
        {
            int targetRobot = GetTargetRobot();

            if (RobotInIDRange(targetRobot))
            {
                lock (this)
                {
                    // The check leaves at least one free slot after this signal. That slot is used
                    // for the SIG_DONE appended in the TX phase.
                    if (messagePtrs[targetRobot] < (SERIAL_BUFFER_SIZE - 1))
                    {
                        QueueSignal(SIG_HALT, targetRobot);
                    }
                }
            }
        }

        // Transmits a RESUME signal to the selected robot
        private void ResumeButton()
        {
            int targetRobot = GetTargetRobot();

            if (RobotInIDRange(targetRobot))
            {
                lock (this)
                {
                    if (messagePtrs[targetRobot] < (SERIAL_BUFFER_SIZE - 1))
                    {
                        QueueSignal(SIG_RESUME, targetRobot);
                    }
                }
            }
        }

        // Transmits a HALT signal to all robots
        private void HaltAllButton()
        {
            for (int i = 0; i < ROBOT_COUNT; i++)
            {
                lock (this)
                {
                    if (messagePtrs[i] < (SERIAL_BUFFER_SIZE - 1))
                    {
                        QueueSignal(SIG_HALT, i);
                    }
                }
            }
        }

        // Transmits a RESUME signal to all robots
        private void ResumeAllButton()
        {
            for (int i = 0; i < ROBOT_COUNT; i++)
            {
                lock (this)
                {
                    if (messagePtrs[i] < (SERIAL_BUFFER_SIZE - 1))
                    {
                        QueueSignal(SIG_RESUME, i);
                    }
                }
            }
        }

        // Transmits a new position for the selected robot
        private void SetPositionButton()
        {
            int targetRobot = GetTargetRobot();

            if (RobotInIDRange(targetRobot))
            {
                lock (this)
                {
                    // Two bytes are queued here: the signal and the packed position. The test
                    // against SIZE - 2 keeps one slot for SIG_DONE after both.
                    if (messagePtrs[targetRobot] < (SERIAL_BUFFER_SIZE - 2))
                    {
                        QueueSignal(SIG_NEW_POSITION, targetRobot);
                        QueueSignal(GetPositionByte(), targetRobot);
                    }
                }
            }
        }

        // Transmits a new destination for the selected robot
        private void SetDestinationButton()
        {
            int targetRobot = GetTargetRobot();

            if (RobotInIDRange(targetRobot))
            {
                lock (this)
                {
                    if (messagePtrs[targetRobot] < (SERIAL_BUFFER_SIZE - 2))
                    {
                        QueueSignal(SIG_NEW_GOAL, targetRobot);
                        QueueSignal(GetPositionByte(), targetRobot);
                    }
                }
            }
        }

        private void QueueSignal(byte signal, int robot)
        {
            if (RobotInIDRange(robot))
            {
                // Post-increments the robot's write pointer. The caller must hold lock(this) and
                // must have checked that there is room. There is no bounds check here beyond the
                // array itself.
                messageBuffer[robot, messagePtrs[robot]++] = signal;
            }
        }

        private byte ReadAndLogNextByte()
        {
            byte result;

            lock (Port)
            {
                result = (byte)Port.ReadByte();
            }

            Log("ReadAndLogNextByte(): RX " + result);

            return result;
        }

        #endregion Manual control

        #region Communications

        // Runs the serial communications loop until the port is closed
        private void ControlSerial()
        {
            // The first pass must tune the radio to CurrentRobot's channel before anything is
            // transmitted.
            ChangeWixelChannelNow = true;

            while (!CloseFlag)
            {
                if (PortOpen)
                {
                    SerialTransmissions();
                }
            }
        }

        // Transmits queued messages and coordination information
        private void SerialTransmissions()
        {
            try
            {
                if (ChangeWixelChannelNow)
                {
                    WixelChannel(GetRobotChannel(CurrentRobot));
                    ChangeWixelChannelNow = false;
                }

                // The channel is changed only after a robot's RX phase finishes, so both phases
                // with one robot stay on the same channel.
                if (RobotCommunications(CurrentRobot))
                {
                    CurrentRobot++;
                    if (CurrentRobot >= ROBOT_COUNT)
                    {
                        CurrentRobot = 0;
                    }

                    Log("SerialTransmissions(): CurrentRobot -> " + CurrentRobot);

                    ChangeWixelChannelNow = true;
                }
            }
            catch (Exception ex1)
            {
                Log("SerialTransmissions(): " + ex1);
            }
        }

        // Carries out communications with the robot.
        // Returns true if the current robot is finished.
        // Returns false if there is more communication to be had with the robot.
        private bool RobotCommunications(int robot)
        {
            byte result;

            // Two-phase exchange. TX sends the queue and returns false, so the same robot is
            // polled again in RX. RX returns true, which advances to the next robot. A timeout
            // also returns true, so a silent robot is skipped for this round, not retried
            // immediately.
            if (CommState == CS_TX)
            {
                lock (this)
                {
                    // queue messages about any robots we know the position of that the robot doesn't
                    // queue messages about any robots the robot knows the position of which we don't (none, in this case)
                    for (int i = 0; i < ROBOT_COUNT; i++)
                    {
                        // Each record takes three queue slots, and QueueSignal does not check
                        // capacity, so a record is queued only while it leaves a slot for
                        // SIG_DONE. A record that does not fit stays unknown to the robot and is
                        // relayed in a later round.
                        if (!PositionAwareness[robot, i] && i != robot && messagePtrs[robot] < (SERIAL_BUFFER_SIZE - 3))
                        {
                            // The header byte puts the position's owner in the high nibble and
                            // SIG_POSITIONS in the low nibble. For example, robot 2 gives (2 << 4)
                            // | 8 = 0x28.
                            QueueSignal((byte)((i << 4) | SIG_POSITIONS), robot);
                            QueueSignal(RobotPositions[i, 0], robot);
                            QueueSignal(RobotPositions[i, 1], robot);

                            // The flag is set when the record is queued, before TransmitMessages
                            // runs. If the write then fails, the record is not queued again.
                            PositionAwareness[robot, i] = true;
                        }
                    }

                    // SIG_DONE always closes the TX burst, even when nothing else is queued, so
                    // the robot always receives something to answer.
                    QueueSignal(SIG_DONE, robot);
                }

                TransmitMessages(robot);

                Log("RobotCommunications(): Done TX");

                CommState = CS_RX;
            }
            else if(CommState == CS_RX)
            {
                try
                {
                    result = ReadAndLogNextByte();

                    // Each reply is a list of records: a byte whose low nibble equals
                    // SIG_POSITIONS, then an x byte, then a y byte. Any other low nibble ends the
                    // list. For example, 0x18 then 3 then 5 stores (3, 5), and a following 0x09
                    // ends the reply.
                    while ((result & RIGHT_NIBBLE_MASK) == SIG_POSITIONS)
                    {
                        Log("RobotCommunications(): RX position information...");

                        // Both bytes are stored under CurrentRobot, not under the ID carried in
                        // the record's high nibble. This only holds because CurrentRobot equals
                        // the robot argument while this loop runs.
                        ProcessPositionByte(ReadAndLogNextByte());
                        ProcessNextPositionByte(ReadAndLogNextByte());
                        result = ReadAndLogNextByte(); // don't get ahead of ourselves...

                        // Marking every row, including this robot's own row, makes the next TX
                        // phase to each other robot relay the new position. The TX loop skips i ==
                        // robot, so the own-row entry is never sent.
                        for (int i = 0; i < ROBOT_COUNT; i++)
                            PositionAwareness[i, robot] = false; // other robots no longer know this robot's position
                    }

                    Log("RobotCommunications(): Done RX position information");

                    CommState = CS_TX;

                    Log("RobotCommunications(): Done RX, CommState -> CS_TX");

                    return true;
                }
                catch (TimeoutException)
                {
                    Log("No response from robot " + robot + "...trying again");

                    CommState = CS_TX;

                    return true;
                }
            }

            return false;
        }

        private void ProcessPositionByte(byte position)
        {
            RobotPositions[CurrentRobot, 0] = position;
        }

        private void ProcessNextPositionByte(byte position)
        {
            RobotPositions[CurrentRobot, 1] = position;
        }

        private byte GetRobotChannel(int robot)
        {
            // Channels are 10 apart, starting at 100: robot 0 uses 100, robot 1 uses 110, robot 2
            // uses 120. ROBOT_COUNT must stay at 16 or below, or the byte cast wraps.
            return (byte)(100 + robot * 10);
        }

        /// <summary>
        /// Sends the channel change via a buffer.
        /// </summary>
        private void WixelChannel(byte channel)
        {
            // The 0x00 prefix marks this pair as a channel command, not as data. It is sent
            // without the +1 shift that WixelTransmit applies.
            byte[] bytes = {0x00, channel};
            
            lock (Port)
            {
                // Busy-waits until earlier data bytes have left the driver buffer, so that the
                // channel switch does not overtake them.
                while(Port.BytesToWrite > 0)
                {}

                Port.Write(bytes, 0, 2);
            }

            Log("WixelChannel(): Channel -> " + channel);
        }

        /// <summary>
        /// Blocking call to write to Wixel
        /// </summary>
        private bool WixelTransmit(byte[] bytes)
        {
            bool result = true;

            lock (Port)
            {
                // Increment all message bytes to avoid sending 0x00
                // No messages is 0x00, so this increment is not an issue
                // Just make sure you use 0xff instead of 0x00 in the commander
                for (int i = 0; i < bytes.Length; i++)
                {
                    if (bytes[i] < 0xff)
                        bytes[i]++;

                    Log("WixelTransmit(): TX " + bytes[i]);
                }

                try
                {
                    Port.Write(bytes, 0, bytes.Length);
                }
                catch (TimeoutException)
                {
                    Log("WixelTransmit(): Write timed out");

                    result = false;
                }
            }

            return result;
        }

        // brief character-level transmit
        private void TransmitMessages(int robot)
        {
            lock (this)
            {
                // transmit bytes stored in robot's queue
                int byteCount = messagePtrs[robot];
                byte[] vals = new byte[byteCount];

                for (int i = 0; i < byteCount; i++)
                {
                    vals[i] = messageBuffer[robot, i];
                }

                messagePtrs[robot] = 0; // clear queue

                Log("TransmitMessages(): Starting");

                WixelTransmit(vals);

                Log("TransmitMessages(): Done");
            }
        }

        #endregion Communications



        #region Miscellaneous

        public void Log(string message)
        {
            if (chkUpdateLog.Checked)
            {
                // tmrLogUpdater is used only as the shared lock between the serial thread and the
                // UI timer that drains LogText.
                lock (tmrLogUpdater)
                {
                    LogText.Add(message);
                }
            }
        }

        #endregion Miscellaneous

        #region UI event handlers

        /// <summary>
        /// CloseFlag is set before the port closes, so the serial loop stops polling.
        /// </summary>
        private void Main_FormClosing(object sender, FormClosingEventArgs e)
        {
            CloseFlag = true;
            ClosePort();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            RefreshPortList();
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenPort();
        }

        private void lstPorts_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableButtons();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            CloseFlag = true;
            ClosePort();
        }

        private void btnHalt_Click(object sender, EventArgs e)
        {
            HaltButton();
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            ResumeButton();
        }

        private void btnHaltAll_Click(object sender, EventArgs e)
        {
            HaltAllButton();
        }

        private void btnResumeAll_Click(object sender, EventArgs e)
        {
            ResumeAllButton();
        }

        private void btnSetDestination_Click(object sender, EventArgs e)
        {
            SetDestinationButton();
        }

        private void btnSetPosition_Click(object sender, EventArgs e)
        {
            SetPositionButton();
        }

        private void tmrLogUpdater_Tick(object sender, EventArgs e)
        {
            lock (tmrLogUpdater)
            {
                foreach (string str in LogText)
                {
                    txtLog.AppendText(str + Environment.NewLine);
                }

                LogText.Clear();
            }
        }

        #endregion UI event handlers
    }
}
