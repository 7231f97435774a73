/*
 * Drives the coordinator form through its controls while the test holds the other end of the
 * serial link. The test reads each channel change and robot burst, and writes robot replies. Most
 * tests open the port, drain robot 0's first burst, queue commands with the buttons, then check
 * which bytes reach which robot in which round. A fresh form and device port are made for each
 * test and closed in Dispose. Tests run one at a time, so they never share the link.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Ports;
using System.Threading;
using System.Windows.Forms;
using SerialPortReader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SerialPortReader.Tests
{
    /// <summary>
    /// Each test opens the coordinator's port through its form and plays the Wixel radio and the
    /// robots on the device end. A robot that is not answered is given up after the coordinator's
    /// one-second read timeout, so the robots' bursts follow in turn: 0, 1, 2, 0...
    /// </summary>
    public class MainTests : IDisposable
    {
        /// <summary>
        /// Relayed bytes come out one higher than the robot sent them: robot 0's 0x08, 3, 5, 0x09
        /// reaches robot 1 as 0x09, 4, 6, 10. So this terminator is 10.
        /// </summary>
        private const byte DONE = 10; // SIG_DONE as the radio carries it, shifted up by one
        private static readonly string PortName = Environment.GetEnvironmentVariable("SERIAL_PORT");

        private readonly Main form = new Main();
        /// <summary>
        /// Must name the far end of the link whose near end is SERIAL_PORT, or nothing the form
        /// writes arrives here.
        /// </summary>
        private readonly SerialPort device = new SerialPort(Environment.GetEnvironmentVariable("SERIAL_DEVICE"));

        public MainTests()
        {
            // Three seconds outlasts the coordinator's one-second give-up, so a read waiting for
            // the next burst succeeds unless nothing more is sent, as after Close.
            device.ReadTimeout = 3000;
            device.Open();
            // Drops bytes left on the link by an earlier test, so the first read sees this test's
            // channel change.
            device.DiscardInBuffer();
            form.Show();
        }

        public void Dispose()
        {
            form.Close();
            device.Close();
        }

        private T Find<T>(string name) where T : Control
        {
            // Searches nested containers too, and throws if no control has the name, since index 0
            // of an empty array is out of range.
            return (T)form.Controls.Find(name, true)[0];
        }

        private void Click(string button)
        {
            Find<Button>(button).PerformClick();
        }

        private void OpenPort()
        {
            Find<ListBox>("lstPorts").SelectedItem = PortName;
            Click("btnOpen");
        }

        // Reads the channel change to the robot's channel, then that robot's burst up to SIG_DONE.
        private byte[] Burst(int robot)
        {
            // A channel change is a zero followed by 100 plus ten times the robot number, so robot
            // 2 is 0 then 120.
            Assert.Equal(0, device.ReadByte());
            Assert.Equal(100 + 10 * robot, device.ReadByte());
            List<byte> burst = new List<byte>();
            // At least one byte is always read, and a burst with nothing queued is just DONE.
            do
                burst.Add((byte)device.ReadByte());
            while (burst[burst.Count - 1] != DONE);
            return burst.ToArray();
        }

        [Fact]
        public void OpenStartsTheRoundAndRelaysPositionsUntilClose()
        {
            OpenPort();
            Assert.Equal(new[] { DONE }, Burst(0));
            // Robot 0 replies before its timeout, and the reply is relayed to robot 1 in the same
            // round.
            device.Write(new byte[] { 0x08, 3, 5, 0x09 }, 0, 4);
            Assert.Equal(new byte[] { 0x09, 4, 6, DONE }, Burst(1));

            Click("btnClose");
            Assert.False(Find<Button>("btnClose").Enabled);
            // Drops anything sent before Close, so the timed-out read below shows the coordinator
            // has stopped writing.
            device.DiscardInBuffer();
            Assert.Throws<TimeoutException>(() => device.ReadByte());
            // Open is enabled again once a port is picked.
            Find<ListBox>("lstPorts").SelectedItem = PortName;
            Assert.True(Find<Button>("btnOpen").Enabled);
        }

        [Fact]
        public void OpenWithNoBaudRateShowsTheErrorDialog()
        {
            Find<ListBox>("lstPorts").SelectedItem = PortName;
            Find<TextBox>("txtBaudRate").Text = "";
            Assert.Equal("Error opening port", Dialog.TitleAfterClicking(Find<Button>("btnOpen")));
            // A failed open leaves Refresh usable.
            Assert.True(Find<Button>("btnRefresh").Enabled);
        }

        [Fact]
        public void PositionThatDoesNotFitTheQueueIsRelayedNextRound()
        {
            // With the log off, a coordinator that fails on every pass does not fill the memory.
            Find<CheckBox>("chkUpdateLog").Checked = false;
            OpenPort();
            Burst(0);
            Find<TextBox>("txtRobot").Text = "1";
            // Thirty-one halts plus DONE make robot 1's burst 32 bytes long, leaving no room for
            // robot 0's position. The position goes to robot 2 this round and reaches robot 1 only
            // in the next round.
            for (int i = 0; i < 31; i++)
                Click("btnHalt");
            device.Write(new byte[] { 0x08, 3, 5, 0x09 }, 0, 4);
            byte[] halts = new byte[32];
            for (int i = 0; i < 31; i++)
                halts[i] = 5;
            halts[31] = DONE;
            // Waits for the channel change and the burst before reading it, since a read that
            // waits on a spinning coordinator is not given up after its timeout under Mono.
            Stopwatch wait = Stopwatch.StartNew();
            while (device.BytesToRead < 2 + halts.Length && wait.ElapsedMilliseconds < 3000)
                Thread.Sleep(10);
            // All 34 bytes must already be waiting, or Burst could block on a read that is never
            // given up.
            Assert.Equal(2 + halts.Length, device.BytesToRead);
            Assert.Equal(halts, Burst(1));
            Assert.Equal(new byte[] { 0x09, 4, 6, DONE }, Burst(2));
            Assert.Equal(new[] { DONE }, Burst(0));
            Assert.Equal(new byte[] { 0x09, 4, 6, DONE }, Burst(1));
        }

        [Fact]
        public void HaltAndResumeReachTheRobotNamed()
        {
            OpenPort();
            Burst(0);
            Find<TextBox>("txtRobot").Text = "2";
            Click("btnHalt");
            Find<TextBox>("txtRobot").Text = "1";
            Click("btnResume");
            // Commands are queued per robot: robot 1 gets only the resume (6), robot 2 only the
            // halt (5), and robot 0 nothing.
            Assert.Equal(new byte[] { 6, DONE }, Burst(1));
            Assert.Equal(new byte[] { 5, DONE }, Burst(2));
            Assert.Equal(new[] { DONE }, Burst(0));
        }

        [Fact]
        public void HaltAllAndResumeAllReachEveryRobot()
        {
            OpenPort();
            Burst(0);
            Click("btnHaltAll");
            Click("btnResumeAll");
            // Every robot's next burst carries both commands in click order, halt 5 then resume 6.
            Assert.Equal(new byte[] { 5, 6, DONE }, Burst(1));
            Assert.Equal(new byte[] { 5, 6, DONE }, Burst(2));
            Assert.Equal(new byte[] { 5, 6, DONE }, Burst(0));
        }

        [Fact]
        public void SetPositionAndDestinationPackTheCoordinatesIntoOneByte()
        {
            OpenPort();
            Burst(0);
            Find<TextBox>("txtRobot").Text = "1";
            Find<TextBox>("txtPosition").Text = "3, 5";
            Click("btnSetPosition");
            Click("btnSetDestination");
            // Both commands carry the same packed byte 0x36 for position 3, 5, after their codes 7
            // and 8.
            Assert.Equal(new byte[] { 7, 0x36, 8, 0x36, DONE }, Burst(1));
        }

        [Fact]
        public void SilentRobotIsGivenUpAfterTheReadTimeout()
        {
            OpenPort();
            Burst(0);
            Stopwatch silence = Stopwatch.StartNew();
            // Robot 0 stays silent, so robot 1's channel change comes only after about the
            // one-second read timeout.
            Burst(1);
            Assert.InRange(silence.ElapsedMilliseconds, 900, 2000);

            TextBox log = Find<TextBox>("txtLog");
            // Pumps the message loop so pending log updates reach the text box, stopping after
            // five seconds.
            while (!log.Text.Contains("No response from robot 0") && silence.ElapsedMilliseconds < 5000)
                Application.DoEvents();
            Assert.Contains("No response from robot 0", log.Text);
        }

        [Fact]
        public void RobotNumberThatDoesNotParseQueuesNothing()
        {
            OpenPort();
            Burst(0);
            // Neither the robot box's starting text nor "x" names a robot, so no burst gets a
            // halt.
            Click("btnHalt");
            Find<TextBox>("txtRobot").Text = "x";
            Click("btnHalt");
            Assert.Equal(new[] { DONE }, Burst(1));
            Assert.Equal(new[] { DONE }, Burst(2));
            Assert.Equal(new[] { DONE }, Burst(0));
        }
    }
}
