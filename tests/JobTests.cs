/*
 * Drives the form end to end. Each test gets a fresh temp folder and a shown Form1. It writes
 * small paletted bitmaps with Window.WriteBmp and fires the form's click handlers by name through
 * Window.Click. It then checks labels, button states, the error box and the bytes of saved files.
 * The Example picture and the expected charset, attribute and map arrays all describe the same six
 * tiles, so changing one means changing the others. Saving needs all three colour combos set,
 * which LoadWithColours does with Black, Red and Cyan.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace BitmapToChars.Tests
{
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Expected items of each of the three colour combos, in the order of the palette indices
        /// the bitmaps use.
        /// </summary>
        static readonly string[] colourNames = { "Black", "White", "Red", "Cyan", "Purple", "Green", "Blue", "Yellow",
            "Orange", "Brown", "Pink", "Dk Grey", "Md Grey", "Lt Green", "Lt Blue", "Lt Grey" };

        // The example's charset: blank, a one-pixel X, multicolour pairs 0/2/3/5, red and black pairs.
        static readonly byte[] exampleChars = new byte[8]
            .Concat(new byte[] { 0x81, 0x42, 0x24, 0x18, 0x18, 0x24, 0x42, 0x81 })
            .Concat(new byte[] { 0x1b, 0x6c, 0xb1, 0xc6, 0x1b, 0x6c, 0xb1, 0xc6 })
            .Concat(Enumerable.Repeat((byte)0x44, 8)).ToArray();
        /// <summary>
        /// One attribute byte per char: the white X gives 0x01; the multicolour char gives 0x0d,
        /// which is 8 added to green's index 5, its only colour beyond the shared three; the red
        /// pairs use shared colours only, so just the 8 remains.
        /// </summary>
        static readonly byte[] exampleColours = { 0x00, 0x01, 0x0d, 0x08 };
        /// <summary>
        /// The six picture tiles in row order; the second X and the second blank reuse chars 1 and
        /// 0.
        /// </summary>
        static readonly byte[] exampleMap = { 0, 1, 2, 1, 0, 3 };

        /// <summary>
        /// Created in the constructor and deleted with its contents in Dispose, so each test starts
        /// with an empty folder; the bad-bitmap test relies on that when it checks nothing was
        /// written.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Form1 form = new Form1();

        public JobTests()
        {
            Directory.CreateDirectory(dir);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
            Directory.Delete(dir, true);
        }

        T Find<T>(string name) where T : Control
        {
            // Searches only the form's top-level controls; a name that is not found yields null
            // rather than an exception.
            return (T)form.Controls[name];
        }

        string Temp(string name)
        {
            return Path.Combine(dir, name);
        }

        /// <summary>
        /// A 24×16 picture, its indices in C64 colour order: blank, X, multicolour tile; then X, blank, red and
        /// black pairs.
        /// </summary>
        string Example()
        {
            string path = Temp("example.bmp");
            Window.WriteBmp(path, 24, 16, 16, (x, y) =>
            {
                // i and j are the pixel's column and row inside its 8×8 tile.
                int i = x % 8, j = y % 8;
                // Tiles are numbered row by row, three per row: pixel (10,9) falls in tile 1*3+1 =
                // 4.
                switch (y / 8 * 3 + x / 8)
                {
                    case 1:
                    case 3:
                        // Both diagonals in colour 1, so row 0 sets columns 0 and 7 (0x81).
                        return i == j || i == 7 - j ? 1 : 0;
                    case 2:
                        // Two-pixel pairs cycle through 0, 2, 3, 5, shifting one pair per row; row
                        // 0 (black, red, cyan, green) packs into 0x1b as the pairs 00, 01, 10, 11.
                        return new[] { 0, 2, 3, 5 }[(i / 2 + j) % 4];
                    case 5:
                        // A red pair, then a black pair, repeated, so each row packs to 0x44.
                        return i / 2 % 2 == 0 ? 2 : 0;
                    default:
                        return 0;
                }
            });
            return path;
        }

        void LoadWithColours(string path)
        {
            // Background, multi 1 and multi 2 become Black, Red and Cyan, the shared colours the
            // expected charset bytes assume.
            Window.Click(form, "button1_Click", path);
            Find<ComboBox>("backgroundCombo").SelectedIndex = 0;
            Find<ComboBox>("multi1Combo").SelectedIndex = 2;
            Find<ComboBox>("multi2Combo").SelectedIndex = 3;
        }

        [Fact]
        public void StartShowsTheColourListsWithOnlyLoadOn()
        {
            string buttons = null, lists = null, title = null;
            bool errorBox = false;
            // Main blocks in its message loop. This timer runs on the same thread, inspects the
            // window Main opened after 50 ms and closes it, which lets Invoke return.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                // The test's own form is open too, so the window from Main is the other one.
                Form shown = Application.OpenForms.Cast<Form>().First(f => f != form);
                title = shown.Text;
                // Ordering by TabIndex gives a fixed order for the string compared below.
                buttons = string.Join(", ", shown.Controls.OfType<Button>().OrderBy(b => b.TabIndex).Select(b => b.Text + (b.Enabled ? " on" : " off")));
                lists = string.Join(" / ", shown.Controls.OfType<ComboBox>().Select(c => string.Join(",", c.Items.Cast<string>())));
                errorBox = shown.Controls["errorBox"] is TextBox;
                shown.Close();
            };
            timer.Start();
            typeof(Form1).Assembly.GetType("BitmapToChars.Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            timer.Dispose();

            Assert.Equal("BitmapToCharPad", title);
            Assert.Equal("Load Bitmap on, Save Charset+Tiles+Map off, Save As CTM off, reload off", buttons);
            Assert.Equal(string.Join(" / ", Enumerable.Repeat(string.Join(",", colourNames), 3)), lists);
            Assert.True(errorBox);
        }

        [Fact]
        public void LoadBitmapCountsMergedTilesAndRefusesWhatItCannotSave()
        {
            // Tiles 3 and 4 repeat tiles 1 and 0, so six tiles give four chars.
            Window.Click(form, "button1_Click", Example());
            Assert.Equal("Total Chars = 4", Find<Label>("charsOut").Text);
            Assert.True(Find<Button>("reload").Enabled && Find<Button>("saveAll").Enabled && Find<Button>("saveCharPad").Enabled);

            // 17×16 tiles, each its own: more than one map byte can number.
            string many = Temp("many.bmp");
            // Tile n = column*16 + row spreads the bits of n over its first two pixel rows, so all
            // 272 tiles differ; tile 256 sets only the first pixel of its second row.
            Window.WriteBmp(many, 17 * 8, 16 * 8, 16, (x, y) => y % 8 < 2 ? (x / 8 * 16 + y / 8) >> (x % 8 + y % 8 * 8) & 1 : 0);
            Window.Click(form, "button1_Click", many);
            Assert.Equal("Total Chars = 272", Find<Label>("charsOut").Text);
            // Loading still counts every char, but both saves turn off.
            Assert.False(Find<Button>("saveAll").Enabled || Find<Button>("saveCharPad").Enabled);

            string rgb = Temp("rgb.bmp");
            using (Bitmap image = new Bitmap(8, 8, PixelFormat.Format24bppRgb))
                image.Save(rgb, ImageFormat.Bmp);
            // A 24-bit bitmap is rejected and saving stays off.
            Assert.Equal("Image must be palleted", Window.Click(form, "button1_Click", rgb));
            Assert.False(Find<Button>("saveAll").Enabled);
        }

        [Fact]
        public void ReloadReadsTheChangedFile()
        {
            string path = Example();
            Window.Click(form, "button1_Click", path);
            // The same path is overwritten with an all-black picture, so reload must read the file
            // again to report one char.
            Window.WriteBmp(path, 24, 16, 16, (x, y) => 0);
            Window.Click(form, "reload_Click");
            Assert.Equal("Total Chars = 1", Find<Label>("charsOut").Text);
        }

        [Fact]
        public void SaveCharsetTilesMapWritesFourFiles()
        {
            LoadWithColours(Example());
            // The .bin extension is replaced by a different one for each output file.
            Window.Click(form, "saveAll_Click", Temp("out.bin"));

            Assert.Equal(exampleChars, File.ReadAllBytes(Temp("out.chr")));
            Assert.Equal(exampleColours, File.ReadAllBytes(Temp("out.atr")));
            // One entry per char, in char order.
            Assert.Equal(new byte[] { 0, 1, 2, 3 }, File.ReadAllBytes(Temp("out.til")));
            // The map starts with width 3 and height 2, each as two bytes low first, then has one
            // byte per tile.
            Assert.Equal(new byte[] { 3, 0, 2, 0 }.Concat(exampleMap), File.ReadAllBytes(Temp("out.map")));
        }

        [Fact]
        public void SaveAsCtmWritesOneFile()
        {
            LoadWithColours(Example());
            Window.Click(form, "saveCharPad_Click", Temp("out.ctm"));

            byte[] header = { (byte)'C', (byte)'T', (byte)'M', 4, 0, 2, 3, 0, 1, 1, 3, 0, 3, 1, 1, 3, 0, 2, 0, 0, 0, 0, 0, 0 };
            // Four entries, each a char index followed by a zero byte.
            byte[] tiles = { 0, 0, 1, 0, 2, 0, 3, 0 };
            byte[] expected = header.Concat(exampleChars).Concat(exampleColours).Concat(tiles)
                .Concat(exampleColours).Concat(exampleColours).Concat(exampleMap).ToArray();
            Assert.Equal(expected, File.ReadAllBytes(Temp("out.ctm")));
        }

        [Fact]
        public void BothSavesNeedTheColoursAndListEveryFailingTile()
        {
            // Tiles: three colours in single pixels, an index past 15, the first tile again, pairs with two
            // colours besides the shared ones, and single pixels of two colours neither of them the background.
            string path = Temp("bad.bmp");
            // Seventeen palette entries make index 16 legal in the file. Tile 0 repeats 0,1,2 in
            // single pixels, tile 1 has 16 at its corner, tile 2 copies tile 0, tile 3 pairs
            // 0,2,5,6, and tile 4 alternates 1 and 5.
            Window.WriteBmp(path, 40, 8, 17, (x, y) => x / 8 == 1 ? (x == 8 ? 16 : 0)
                : x / 8 == 3 ? new[] { 0, 2, 5, 6 }[x % 8 / 2] : x / 8 == 4 ? 1 + x % 2 * 4 : x % 8 % 3);
            // Combos are cleared at the end of each pass, so the second handler also meets them
            // unset.
            foreach (string handler in new[] { "saveAll_Click", "saveCharPad_Click" })
            {
                Window.Click(form, "button1_Click", path);
                // The colours are demanded one at a time, in combo order.
                Assert.Equal("Background colour must be set", Window.Click(form, handler, Temp("out")));
                Find<ComboBox>("backgroundCombo").SelectedIndex = 0;
                Assert.Equal("Multi 1 colour must be set", Window.Click(form, handler, Temp("out")));
                Find<ComboBox>("multi1Combo").SelectedIndex = 2;
                Assert.Equal("Multi 2 colour must be set", Window.Click(form, handler, Temp("out")));
                Find<ComboBox>("multi2Combo").SelectedIndex = 3;

                Window.Click(form, handler, Temp("out"));
                string single = "Char has more than 2 colours but has a single width pixel" + Environment.NewLine;
                // Tile 2 is listed right after tile 0, whose pattern it shares, and the
                // out-of-range index in tile 1 is reported as too many colours.
                Assert.Equal("Char at pos (0,0) pixles (0,0) " + single + "Char at pos (2,0) pixles (16,0) " + single
                    + "Char at pos (1,0) pixles (8,0) More than four colours found" + Environment.NewLine
                    + "Char at pos (3,0) pixles (24,0) More than four colours found" + Environment.NewLine
                    + "Char at pos (4,0) pixles (32,0) " + single, Find<TextBox>("errorBox").Text);
                // No output file is written while any tile fails.
                Assert.Equal(new[] { path }, Directory.GetFiles(dir));
                foreach (string combo in new[] { "backgroundCombo", "multi1Combo", "multi2Combo" })
                    Find<ComboBox>(combo).SelectedIndex = -1;
            }
        }
    }
}
