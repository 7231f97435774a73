/*
 * Checks the trilateration form's port handling and its StringTable output. The port tests pick
 * SERIAL_PORT from the list, start and shut down the towers, and read the form's private port
 * field by reflection to see whether a SerialPort was made and opened. The error test uses the
 * shared Dialog helper to catch and close the message box. The StringTable test writes to a
 * temporary file, compares its lines and always deletes the file.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SerialPortReader;
using SerialPortReader.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Trilateration.Tests
{
    public class MainTests
    {
        private static readonly string PortName = Environment.GetEnvironmentVariable("SERIAL_PORT");

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        private static SerialPort PortOf(Main form)
        {
            // Reads the form's private field named port, which stays null until a start succeeds;
            // the error test relies on that.
            return (SerialPort)typeof(Main).GetField("port", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void PortListHoldsThePortAtStartAndAfterRefresh()
        {
            using (Main form = new Main())
            {
                form.Show();
                ListBox ports = Find<ListBox>(form, "lstPorts");
                // The list is filled when the form starts, and Refresh fills it again after it is
                // cleared.
                Assert.Contains(PortName, ports.Items.Cast<string>());

                ports.Items.Clear();
                Find<Button>(form, "btnRefresh").PerformClick();
                Assert.Contains(PortName, ports.Items.Cast<string>());
            }
        }

        [Fact]
        public void StartTowersOpensThePickedPortAndShutDownClosesIt()
        {
            Main form = new Main();
            form.Show();
            ListBox ports = Find<ListBox>(form, "lstPorts");
            Button refresh = Find<Button>(form, "btnRefresh");
            Button start = Find<Button>(form, "btnStartTowers");
            Find<TextBox>(form, "txtBaudRate").Text = "19200";

            ports.SelectedItem = PortName;
            start.PerformClick();
            SerialPort port = PortOf(form);
            Assert.True(port.IsOpen);
            Assert.Equal(PortName, port.PortName);
            Assert.Equal(19200, port.BaudRate);
            // While the port is open, picking another port, refreshing and starting again are all
            // disabled.
            Assert.False(ports.Enabled || refresh.Enabled || start.Enabled);

            Find<Button>(form, "btnShutDown").PerformClick();
            Assert.False(port.IsOpen);
            Assert.True(ports.Enabled && refresh.Enabled && start.Enabled);

            // The same port opens again, and closing the window closes it.
            ports.SelectedItem = PortName;
            start.PerformClick();
            port = PortOf(form);
            Assert.True(port.IsOpen);
            // There is no Shut Down here, so closing the window alone must close the port.
            form.Close();
            Assert.False(port.IsOpen);
        }

        [Fact]
        public void StartTowersWithNoPortPickedOrNoBaudRateShowsTheErrorDialog()
        {
            using (Main form = new Main())
            {
                form.Show();
                Button start = Find<Button>(form, "btnStartTowers");
                // The first click has no port picked and the second has an empty baud rate;
                // neither makes a port.
                Assert.Equal("Error opening port", Dialog.TitleAfterClicking(start));
                Assert.Null(PortOf(form));

                Find<ListBox>(form, "lstPorts").SelectedItem = PortName;
                Find<TextBox>(form, "txtBaudRate").Text = "";
                Assert.Equal("Error opening port", Dialog.TitleAfterClicking(start));
                Assert.Null(PortOf(form));
            }
        }

        [Fact]
        public void StringTableWritesNamedColumnsSideBySide()
        {
            StringTable table = new StringTable();
            table.AddValue("x", "1");
            table.AddValue("y", "3");
            table.AddValue("x", "2");
            string file = Path.GetTempFileName();
            try
            {
                table.WriteToFile(file);
                // The header row holds the names in first-use order, and every cell ends with a
                // comma. The shorter y column is padded with an empty cell.
                Assert.Equal(new[] { "x,y,", "1,3,", "2,," }, File.ReadAllLines(file));
                // The indexer returns the name followed by its values, and null for a name never
                // added.
                Assert.Equal(new[] { "x", "1", "2" }, table["x"]);
                Assert.Null(table["z"]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
