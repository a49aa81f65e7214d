/*
 * Converts a palette-indexed image into 8x8 character cells: doLoad cuts the image into cells,
 * turns each pixel into its palette index, and keeps each distinct cell once in m_allTheChars,
 * while m_screenArray records which char each cell uses. Both save handlers classify every unique
 * char against the background and two multi colours picked in the combos, list the map cells whose
 * char can't be encoded, and pack the chars into one-bit or two-bit bitmap rows. saveAll_Click
 * writes separate charset, colour, tile and map files; saveCharPad_Click packs the same data into
 * one CTM file. A load must come before either save, and getSetCharType must run on a char before
 * convertToCharData, which reads the state it sets.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BitmapToChars
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Palette of the loaded image; a pixel's colour number is its position in this array.
        /// </summary>
        Color[] m_pallets;
        /// <summary>
        /// Distinct chars in the order first met; a char's position here is its char number in the
        /// map and in every output file.
        /// </summary>
        List<RawChar> m_allTheChars;
        /// <summary>
        /// Four header bytes (width then height in chars, each low byte first), then one char
        /// number per cell, row by row. For a 40-char-wide image, cell (3,2) sits at 2*40+3+4 = 87.
        /// </summary>
        byte[] m_screenArray;
        /// <summary>
        /// Image size in whole chars; pixels past the last full 8-pixel column or row are dropped,
        /// so a 321-pixel-wide image gives 40.
        /// </summary>
        int charsWidth;
        int charsHeight;
        /// <summary>
        /// Kept so reload can read the same path again.
        /// </summary>
        string inputFile;
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Linear search returning the first palette slot equal to the colour, or -1 when none
        /// matches; with repeated palette entries the lowest index wins.
        /// </summary>
        int getColourIndexFromColour(ref Color col)
        {
            for (int i = 0; i < m_pallets.Length; i++)
            {
                if (m_pallets[i] == col)
                    return i;
            }
            return -1;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            // The pattern accepts any file; an image without a palette is rejected later in
            // doLoad.
            dialog.Filter = "16 colour images bmp,tiff,png,gif |*.*";
            dialog.Multiselect = false;
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                inputFile = dialog.FileName;
                doLoad();
                // Reload only becomes usable once a path has been chosen.
                reload.Enabled = true;
            }
        }

        public void doLoad()
        {
            // Both save buttons are switched off first, so they stay off if this load fails or
            // yields too many chars.
            saveAll.Enabled = false;
            saveCharPad.Enabled = false;
            m_allTheChars = new List<RawChar>();
            
            Bitmap input = new Bitmap(inputFile);
            charsWidth = input.Width / 8;
            charsHeight = input.Height / 8;
            // Entries is empty for images without a palette, which the check below uses to reject
            // them.
            m_pallets = input.Palette.Entries;

            if (m_pallets.Length == 0)
            {
                input.Dispose();
                MessageBox.Show("Image must be palleted");
                return;
            }
            // The extra four bytes hold the size header.
            m_screenArray = new byte[charsHeight * charsWidth + 4];
            
            m_screenArray[0] = (byte)(charsWidth & 0xff);
            m_screenArray[1] = (byte)((charsWidth & 0xff00) >> 8);
            m_screenArray[2] = (byte)(charsHeight & 0xff);
            m_screenArray[3] = (byte)((charsHeight & 0xff00) >> 8);

            // Cells are visited column by column, so char numbers follow first appearance down
            // each column, left to right.
            for (int x = 0; x < charsWidth; x++)
            {
                for (int y = 0; y < charsHeight; y++)
                {
                    RawChar c = new RawChar();

                    // Pixels are stored row-major within the cell: index j*8+i for row j, column
                    // i.
                    for (int j = 0; j < 8; j++)
                    {
                        for (int i = 0; i < 8; i++)
                        {
                            Color col = input.GetPixel(x * 8 + i, y * 8 + j);
                            // A colour missing from the palette stores -1, which later classifies
                            // the char as TooMayColours.
                            c.data[j * 8 + i] = getColourIndexFromColour(ref col);
                        }
                    }

                    // Duplicate check by full pixel comparison; the list never holds two equal
                    // chars, so at most one index can match.
                    int pos = -1;
                    for (int i = 0; i < m_allTheChars.Count; i++)
                    {
                        if (m_allTheChars[i].CompareTo(c) == 0)   //yup that char is already in the list
                            pos = i;
                    }
                    if (pos == -1)
                    {
                        m_allTheChars.Add(c);
                        pos = m_allTheChars.Count - 1;
                    }
                    // The byte cast keeps the char number intact only up to 256 chars, the limit
                    // checked below.
                    m_screenArray[y * charsWidth + x + 4] = (byte)pos;
                }
            }


            charsOut.Text = "Total Chars = " + m_allTheChars.Count;
            // 256 is the most a one-byte map entry can address (0 to 255); above that the save
            // buttons stay disabled.
            if (m_allTheChars.Count <= 256)
            {
                saveAll.Enabled = true;
                saveCharPad.Enabled = true;
            }
            input.Dispose();
        }

        /// <summary>
        /// Each combo reports -1 until a colour is chosen; all three must be set because
        /// classification indexes the colour flags by them.
        /// </summary>
        private bool CheckColoursDropboxs()
        {
            int background = backgroundCombo.SelectedIndex;
            int multi1 = multi1Combo.SelectedIndex;
            int multi2 = multi2Combo.SelectedIndex;

            if (background == -1)
            {
                MessageBox.Show("Background colour must be set");
                return false;
            }
            if (multi1 == -1)
            {
                MessageBox.Show("Multi 1 colour must be set");
                return false;
            }
            if (multi2 == -1)
            {
                MessageBox.Show("Multi 2 colour must be set");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Classifies and encodes every char, lists each map cell whose char can't be encoded, and
        /// writes the files only when no char failed.
        /// </summary>
        private void saveAll_Click(object sender, EventArgs e)
        {
            if(CheckColoursDropboxs() == false)
                return ;

            int totalChars = m_allTheChars.Count;
            byte[] allCharsOut = new byte[totalChars * 8];
            byte[] colours = new byte[totalChars];
            // Tile i is simply char i, so this table is the identity mapping.
            byte[] tileIndex = new byte[totalChars];

            int back = backgroundCombo.SelectedIndex;
            int multi1 = multi1Combo.SelectedIndex;
            int multi2 = multi2Combo.SelectedIndex;

            errorBox.Text = "";
            int cpos = 0;
            bool hasError = false;
            for (int i = 0; i < totalChars; i++)
            {
                byte charCol = 0;
                // Must run before convertToCharData, which chooses the encoding from the state
                // this sets.
                m_allTheChars[i].getSetCharType(back,multi1,multi2);
                bool charHasError = false;
                string errorType = "";
                if (m_allTheChars[i].state == RawChar.eCharStates.MultiButSinglePixel)
                {
                    charHasError = true;
                    errorType = "Char has more than 2 colours but has a single width pixel";
                }
                else if (m_allTheChars[i].state == RawChar.eCharStates.TooMayColours)
                {
                    charHasError = true;
                    errorType = "More than four colours found";
                }
                if( charHasError == true)
                {
                    hasError = true;
                    // Scans the whole map so every cell using the failing char is reported, with
                    // both its char position and its top-left pixel.
                    for (int x = 0; x < charsWidth; x++)
                    {
                        for (int y = 0; y < charsHeight; y++)
                        {
                            if (m_screenArray[y * charsWidth + x + 4]==i)
                            {
                                errorBox.AppendText("Char at pos (" + x + "," + y + ") pixles ("+ (x*8) + "," + (y*8)+") "+errorType);
                                errorBox.AppendText(Environment.NewLine);
                            }
                        }
                    }

                }

                // A char in a failed state gets no bytes written and keeps eight zero bytes;
                // nothing is saved in that case anyway.
                m_allTheChars[i].convertToCharData(back,multi1,multi2,cpos,ref allCharsOut,ref charCol);
                cpos += 8;
                colours[i] = charCol;
                tileIndex[i] = (byte)i;
            }

            if (hasError == false)
            {
                SaveFileDialog saveDialog = new SaveFileDialog();
                if (saveDialog.ShowDialog() == DialogResult.OK)
                {
                    // The four files share the chosen base name with different extensions; the map
                    // file keeps its four-byte size header.
                    string charFile = Path.ChangeExtension(saveDialog.FileName, ".chr");
                    File.WriteAllBytes(charFile, allCharsOut);
                    string colFile = Path.ChangeExtension(saveDialog.FileName, ".atr");
                    File.WriteAllBytes(colFile, colours);
                    string tileFile = Path.ChangeExtension(saveDialog.FileName, ".til");
                    File.WriteAllBytes(tileFile, tileIndex);
                    string mapFile = Path.ChangeExtension(saveDialog.FileName, ".map");
                    File.WriteAllBytes(mapFile, m_screenArray);
                }
            }
        }

        /// <summary>
        /// Runs the same classification and error report as saveAll_Click, then packs everything
        /// into a single CTM file instead.
        /// </summary>
        private void saveCharPad_Click(object sender, EventArgs e)
        {
            if (CheckColoursDropboxs() == false)
                return;
            int totalChars = m_allTheChars.Count;
            byte[] allCharsOut = new byte[totalChars * 8];
            byte[] colours = new byte[totalChars];
            byte[] tileIndex = new byte[totalChars];

            int back = backgroundCombo.SelectedIndex;
            int multi1 = multi1Combo.SelectedIndex;
            int multi2 = multi2Combo.SelectedIndex;

            errorBox.Text = "";
            int cpos = 0;
            bool hasError = false;
            for (int i = 0; i < totalChars; i++)
            {
                byte charCol = 0;
                m_allTheChars[i].getSetCharType(back, multi1, multi2);
                bool charHasError = false;
                string errorType = "";
                if (m_allTheChars[i].state == RawChar.eCharStates.MultiButSinglePixel)
                {
                    charHasError = true;
                    errorType = "Char has more than 2 colours but has a single width pixel";
                }
                else if (m_allTheChars[i].state == RawChar.eCharStates.TooMayColours)
                {
                    charHasError = true;
                    errorType = "More than four colours found";
                }
                if (charHasError == true)
                {
                    hasError = true;
                    for (int x = 0; x < charsWidth; x++)
                    {
                        for (int y = 0; y < charsHeight; y++)
                        {
                            if (m_screenArray[y * charsWidth + x + 4] == i)
                            {
                                errorBox.AppendText("Char at pos (" + x + "," + y + ") pixles (" + (x * 8) + "," + (y * 8) + ") " + errorType);
                                errorBox.AppendText(Environment.NewLine);
                            }
                        }
                    }

                }

                m_allTheChars[i].convertToCharData(back, multi1, multi2, cpos, ref allCharsOut, ref charCol);
                cpos += 8;
                colours[i] = charCol;
                tileIndex[i] = (byte)i;
            }
            if(hasError )
                return;

            //save as CTM
            byte[] bytesOut = new byte[24+
                                       (totalChars*8)+
                                       (totalChars)+
                                        totalChars*2+
                                        totalChars+
                                        totalChars+
                                        (charsHeight*charsWidth) ];

            // The buffer holds the 24-byte header, 8 bitmap bytes per char, four per-char tables
            // of 1, 2, 1 and 1 bytes, then one byte per map cell; for 10 chars and a 4x3 map that
            // is 24+80+10+20+10+10+12 = 166.
            bytesOut[0] = (byte)'C'; //CTM
            bytesOut[1] = (byte)'T';
            bytesOut[2] = (byte)'M';
            bytesOut[3] = 4;           //version
            // The background index is written both here and at byte 7; bytes 8 and 9 are fixed at
            // 1.
            bytesOut[4] = (byte)back;
            bytesOut[5] = (byte)multi1;
            bytesOut[6] = (byte)multi2;
            bytesOut[7] = (byte)back;
            bytesOut[8] = 1;
            bytesOut[9] = 1;


            // Stored as count minus one, so 256 chars becomes 255 and fits the byte; bytes 11 to
            // 14 are written with fixed values or the same count.
            bytesOut[10] = (byte)(totalChars - 1); //char count
            bytesOut[11] = 0;
            bytesOut[12] = (byte)(totalChars - 1);
            bytesOut[13] = 1;
            bytesOut[14] = 1;

            // Width and height in chars, low byte first.
            bytesOut[15] = (byte)(charsWidth&0xff);
            bytesOut[16] = (byte)(charsWidth>>8); //width
            bytesOut[17] = (byte)(charsHeight & 0xff);
            bytesOut[18] = (byte)(charsHeight >> 8); //height


            // Bytes 19 to 23 are written as zero, ending the 24-byte header.
            bytesOut[19] = 0;
            bytesOut[20] = 0;
            bytesOut[21] = 0;
            bytesOut[22] = 0;
            bytesOut[23] = 0;
            int pos = 24;
            // Bitmap bytes for all chars, 8 per char in char order.
            for (int j = 0; j < allCharsOut.Length; j++)
            {
                bytesOut[pos] = allCharsOut[j];
                ++pos;
            }
            for (int j = 0; j < colours.Length; j++)
            {
                bytesOut[pos] = colours[j];
                ++pos;
            }
            // Two bytes per tile, the char number and a zero, giving the same identity tile
            // mapping as the .til file.
            for (int j = 0; j < totalChars; j++)
            {
                bytesOut[pos] = (byte)j;
                ++pos;
                bytesOut[pos] = 0;
                ++pos;
            }
            // The colour table is written three times in total: once after the bitmaps and twice
            // here.
            for (int j = 0; j < colours.Length; j++)
            {
                bytesOut[pos] = colours[j];
                ++pos;
            }
            for (int j = 0; j < colours.Length; j++)
            {
                bytesOut[pos] = colours[j];
                ++pos;
            }
            // Starts at 4 to skip the size header, since the CTM header already carries width and
            // height.
            for (int j = 4; j < m_screenArray.Length; j++)
            {
                bytesOut[pos] = m_screenArray[j];
                ++pos;
            }


            SaveFileDialog saveDialog = new SaveFileDialog();
            if (saveDialog.ShowDialog() == DialogResult.OK)
            {
                File.WriteAllBytes(saveDialog.FileName, bytesOut);
            }
        }

        private void reload_Click(object sender, EventArgs e)
        {
            // Reads inputFile from disk again and rebuilds all chars and the map, discarding
            // earlier results.
            doLoad();
        }
    }

    /// <summary>
    /// One 8x8 cell holding a palette index per pixel, plus the encoding state last computed for
    /// it.
    /// </summary>
    public class RawChar : IEquatable<RawChar>
    {
        /// <summary>
        /// The negative values are failures that block saving; Mono and Multi select the one-bit or
        /// two-bit encoding.
        /// </summary>
        public enum eCharStates
        {
            MultiButSinglePixel = -2,
            TooMayColours = -1,
            Mono,
            Multi
        }
        /// <summary>
        /// 64 palette indexes, row-major; -1 marks a colour not found in the palette.
        /// </summary>
        public int[] data;
        public eCharStates state;

        public RawChar()
        {
            data = new int[8 * 8];
        }

        /// <summary>
        /// Decides how the char can be encoded against the three shared colours, stores that in
        /// state and returns it.
        /// </summary>
        public eCharStates getSetCharType(int back, int multi1, int multi2)
        {
            // One flag per palette index 0 to 15, set when the char uses that colour; any index
            // outside that range is rejected at once as TooMayColours.
            int[] cols = new int[16];
            for (int i = 0; i < 64; i++)
            {
                if (data[i] >= 0 && data[i] < 16)
                {
                    cols[data[i]] = 1;
                }
                else
                {
                    state = eCharStates.TooMayColours;
                    return eCharStates.TooMayColours;
                }
            }
            int numOfCols = 0;
            for (int i = 0; i < 16; i++)
                numOfCols += cols[i];
            // Two colours or fewer fit a plain tile when one is the background, but it is made
            // multicolour when all pixels come in pairs and a shared multi colour is used.
            if (numOfCols <= 2) //max 2 colours
            {
                //return Mono or multi, depending on whether we have the clours for it
                //we can still have a Mono char with multi1/2 where the pixels ares 1 wide
                if(doesOnlyHave2WidePixel())   
                {
                    // Two colours including a multi colour, with paired pixels, become Multi even
                    // without the background: multi1 plus colour 7 encodes 7 as the char's own
                    // colour.
                    if (cols[multi1] == 1 || cols[multi2] == 1)
                    {
                        state = eCharStates.Multi;
                        return eCharStates.Multi;
                    }
                }
                // Otherwise two colours fit one-bit mode only if one of them is the background,
                // since the other becomes the char colour; a single colour always fits.
                if (numOfCols == 1 || cols[back] == 1)
                {
                    state = eCharStates.Mono;
                    return eCharStates.Mono;
                }
            }

            // More than two colours, or two without the background, needs multicolour mode, which
            // only allows double-width pixels.
            if (doesOnlyHave2WidePixel() == false)
            {
                state = eCharStates.MultiButSinglePixel;
                return eCharStates.MultiButSinglePixel;
            }
            // Besides the background and both multi colours, a multicolour tile has one colour of
            // its own.
            int numOfOwnCols = 0;
            // Example: back 0, multi1 2, multi2 6 with colours {0,2,6,7} leaves one own colour (7)
            // and is Multi; {0,5,7} leaves two and is TooMayColours.
            for (int i = 0; i < 16; i++)
            {
                if (i != back && i != multi1 && i != multi2)
                    numOfOwnCols += cols[i];
            }
            if (numOfOwnCols > 1)
            {
                state = eCharStates.TooMayColours;
                return eCharStates.TooMayColours;
            }
            state = eCharStates.Multi;
            return eCharStates.Multi;
        }


        /// <summary>
        /// Checks pixel pairs (0,1), (2,3) and so on; rows are 8 wide, so no pair spans two rows
        /// and this tests that every row is built from double-width pixels.
        /// </summary>
        public bool doesOnlyHave2WidePixel()
        {
            for(int i=0;i<8*8;i+=2)
            {
                if (data[i] != data[i + 1])
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Writes 8 bytes at startOffset, one per pixel row, and sets charCol; nothing is written
        /// for a failed state.
        /// </summary>
        public void convertToCharData(int back,int multi1,int multi2, int startOffset,ref byte[] outarray, ref byte charCol)
        {
            if (state == eCharStates.Multi)
            {
                // Multi colour values carry 8 on top of the own colour; a Multi char with no own
                // colour keeps plain 8.
                charCol = 8;
                for (int y = 0; y < 8; y++)
                {
                    int value = 0;
                    // Reads only the left pixel of each pair and packs four 2-bit codes, leftmost
                    // first: back 00, multi1 01, multi2 10, own colour 11. Pairs back, multi1,
                    // multi2, own give 00011011 = 27.
                    for (int x = 0; x < 8; x += 2)
                    {
                        value = value << 2;
                        int col = data[y * 8 + x];
                        if (col != back)
                        {
                            if (col == multi1)
                                value |= 1;
                            else if (col == multi2)
                                value |= 2;
                            else
                            {
                                value |= 3;
                                charCol = (byte)(8 + col);
                            }
                        }
                    }
                    outarray[startOffset] = (byte)value;
                    startOffset++;
                }
            }
            else if (state == eCharStates.Mono)
            {
                // If every pixel is background, charCol stays the background colour.
                charCol = (byte)back;
                for (int y = 0; y < 8; y++)
                {
                    int value = 0;
                    // One bit per pixel, leftmost in the top bit, set for any non-background
                    // pixel: back, back, c, c, back, back, back, c gives 00110001 = 49. A char
                    // filled with one non-background colour gives 255 in every row.
                    for (int x = 0; x < 8; x ++)
                    {
                        value = value << 1;
                        int col = data[y * 8 + x];
                        if (col != back)
                        {
                            value |= 1;
                            charCol = (byte)col;
                        }
                    }
                    outarray[startOffset] = (byte)value;
                    startOffset++;
                }
            }
        }

        /// <summary>
        /// Lexicographic comparison over the 64 indexes; doLoad uses only the zero result, to
        /// detect an identical char.
        /// </summary>
        public int CompareTo(object obj)
        {
            RawChar other = obj as RawChar;
            for(int i=0;i<(8*8);i++)
            {
                if (other.data[i] < data[i])
                    return -1;
                else if (other.data[i] > data[i])
                    return 1;
            }
            return 0;
        }



        #region IEquatable
        /// <summary>
        /// Equal when all 64 palette indexes match; the state field is not compared.
        /// </summary>
        public bool Equals(RawChar other)
        {
            for (int i = 0; i < (8 * 8); i++)
            {
                if (other.data[i] != data[i])
                    return false;
            }
            return true;

        }

        public override bool Equals(object obj)
        {
            RawChar other = obj as RawChar;
            for (int i = 0; i < (8 * 8); i++)
            {
                if (other.data[i] != data[i])
                    return false;
            }
            return true;
        }
        #endregion
    }
}
