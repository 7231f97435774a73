using System.Windows.Forms;

namespace SerialPortReader.Tests
{
    /// <summary>
    /// Clicks a button whose handler shows a dialog, closes the dialog and gives its title (null
    /// if none was shown). Both programs' tests use it.
    /// </summary>
    public static class Dialog
    {
        public static string TitleAfterClicking(Button button)
        {
            Form owner = button.FindForm();
            string shown = null;
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (sender, e) =>
            {
                Form dialog = Application.OpenForms[Application.OpenForms.Count - 1];
                if (dialog != owner)
                {
                    closer.Stop();
                    shown = dialog.Text;
                    dialog.Close();
                }
            };
            closer.Start();
            try
            {
                button.PerformClick();
            }
            finally
            {
                closer.Dispose();
            }
            return shown;
        }
    }
}
