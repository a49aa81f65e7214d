/*
 * Test helpers that drive Form1 without a user and build BMP input files. Click starts a UI timer,
 * then calls one of Form1's private handlers through reflection. While the handler's modal dialog
 * pumps messages, the timer fills in a file dialog's name box or reads a message box's text, then
 * presses the dialog's accept button. WriteBmp writes a minimal uncompressed 8-bit palette bitmap
 * for the form to load.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace BitmapToChars.Tests
{
    /// <summary>
    /// Drives Form1 as a user would: its private handlers are called, and each modal dialog one
    /// opens is answered by a timer in the dialog's own message loop: a file dialog gets fileName,
    /// a message box is read and closed.
    /// </summary>
    public static class Window
    {
        public static string Click(Form1 form, string handler, string fileName = null)
        {
            string message = null;
            Form answered = null;
            // This is the Windows Forms timer, so its ticks run on the UI thread, including inside
            // the modal loop the handler starts.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // Skipping the form already answered stops one dialog being answered twice while
                // it is still closing.
                Form dialog = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Modal && f != answered);
                if (dialog == null)
                    return;
                answered = dialog;
                ComboBox name = Controls(dialog).OfType<ComboBox>()
                    .FirstOrDefault(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name != null)
                    name.Text = fileName;
                else
                    message = (string)dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                dialog.AcceptButton.PerformClick();
            };
            timer.Start();
            try
            {
                // Handlers take (sender, EventArgs), so the form itself is passed as sender.
                typeof(Form1).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
            }
            finally
            {
                timer.Dispose();
            }
            // Stays null unless a message box was answered.
            return message;
        }

        static Control[] Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c))).ToArray();
        }

        /// <summary>
        /// Writes an 8-bit BMP whose palette has the given number of distinct colours.
        /// </summary>
        public static void WriteBmp(string path, int width, int height, int colours, Func<int, int, int> pixel)
        {
            // Rows pad to a multiple of four bytes, e.g. width 5 gives stride 8.
            int stride = (width + 3) & ~3;
            // 14-byte file header, 40-byte info header, then four palette bytes per colour, e.g. 2
            // colours give 62.
            int offset = 14 + 40 + colours * 4;
            using (BinaryWriter bmp = new BinaryWriter(File.Create(path)))
            {
                bmp.Write((byte)'B');
                bmp.Write((byte)'M');
                // File size, reserved, pixel offset, header size, width, then a positive height,
                // which makes the rows bottom-up.
                foreach (int value in new[] { offset + stride * height, 0, offset, 40, width, height })
                    bmp.Write(value);
                bmp.Write((short)1);
                bmp.Write((short)8);
                // No compression, image size, zero resolutions, colours used, zero important
                // colours.
                foreach (int value in new[] { 0, stride * height, 0, 0, colours, 0 })
                    bmp.Write(value);
                for (int i = 0; i < colours; i++)
                    bmp.Write(new byte[] { (byte)(i * 3), (byte)(255 - i * 8), (byte)(i * 8), 0 });
                // Bottom-up order: the last row is written first.
                for (int y = height - 1; y >= 0; y--)
                {
                    for (int x = 0; x < stride; x++)
                        bmp.Write((byte)(x < width ? pixel(x, y) : 0));
                }
            }
        }
    }
}
