namespace BitmapToChars
{
    partial class Form1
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.backgroundCombo = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.multi1Combo = new System.Windows.Forms.ComboBox();
            this.multi2Combo = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.charsOut = new System.Windows.Forms.Label();
            this.saveAll = new System.Windows.Forms.Button();
            this.saveCharPad = new System.Windows.Forms.Button();
            this.errorBox = new System.Windows.Forms.TextBox();
            this.reload = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // backgroundCombo
            // 
            this.backgroundCombo.FormattingEnabled = true;
            this.backgroundCombo.Items.AddRange(new object[] {
            "Black",
            "White",
            "Red",
            "Cyan",
            "Purple",
            "Green",
            "Blue",
            "Yellow",
            "Orange",
            "Brown",
            "Pink",
            "Dk Grey",
            "Md Grey",
            "Lt Green",
            "Lt Blue",
            "Lt Grey"});
            this.backgroundCombo.Location = new System.Drawing.Point(13, 51);
            this.backgroundCombo.Name = "backgroundCombo";
            this.backgroundCombo.Size = new System.Drawing.Size(121, 21);
            this.backgroundCombo.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 32);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(65, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Background";
            // 
            // multi1Combo
            // 
            this.multi1Combo.FormattingEnabled = true;
            this.multi1Combo.Items.AddRange(new object[] {
            "Black",
            "White",
            "Red",
            "Cyan",
            "Purple",
            "Green",
            "Blue",
            "Yellow",
            "Orange",
            "Brown",
            "Pink",
            "Dk Grey",
            "Md Grey",
            "Lt Green",
            "Lt Blue",
            "Lt Grey"});
            this.multi1Combo.Location = new System.Drawing.Point(140, 51);
            this.multi1Combo.Name = "multi1Combo";
            this.multi1Combo.Size = new System.Drawing.Size(121, 21);
            this.multi1Combo.TabIndex = 2;
            // 
            // multi2Combo
            // 
            this.multi2Combo.FormattingEnabled = true;
            this.multi2Combo.Items.AddRange(new object[] {
            "Black",
            "White",
            "Red",
            "Cyan",
            "Purple",
            "Green",
            "Blue",
            "Yellow",
            "Orange",
            "Brown",
            "Pink",
            "Dk Grey",
            "Md Grey",
            "Lt Green",
            "Lt Blue",
            "Lt Grey"});
            this.multi2Combo.Location = new System.Drawing.Point(267, 51);
            this.multi2Combo.Name = "multi2Combo";
            this.multi2Combo.Size = new System.Drawing.Size(121, 21);
            this.multi2Combo.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(140, 31);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "Multi 1";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(267, 32);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(38, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "Multi 2";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(13, 120);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(121, 23);
            this.button1.TabIndex = 6;
            this.button1.Text = "Load Bitmap";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // charsOut
            // 
            this.charsOut.AutoSize = true;
            this.charsOut.Location = new System.Drawing.Point(16, 196);
            this.charsOut.Name = "charsOut";
            this.charsOut.Size = new System.Drawing.Size(88, 13);
            this.charsOut.TabIndex = 7;
            this.charsOut.Text = "Total Chars : 000";
            // 
            // saveAll
            // 
            this.saveAll.Enabled = false;
            this.saveAll.Location = new System.Drawing.Point(19, 271);
            this.saveAll.Name = "saveAll";
            this.saveAll.Size = new System.Drawing.Size(159, 23);
            this.saveAll.TabIndex = 8;
            this.saveAll.Text = "Save Charset+Tiles+Map";
            this.saveAll.UseVisualStyleBackColor = true;
            this.saveAll.Click += new System.EventHandler(this.saveAll_Click);
            // 
            // saveCharPad
            // 
            this.saveCharPad.Enabled = false;
            this.saveCharPad.Location = new System.Drawing.Point(185, 270);
            this.saveCharPad.Name = "saveCharPad";
            this.saveCharPad.Size = new System.Drawing.Size(148, 23);
            this.saveCharPad.TabIndex = 9;
            this.saveCharPad.Text = "Save As CTM";
            this.saveCharPad.UseVisualStyleBackColor = true;
            this.saveCharPad.Click += new System.EventHandler(this.saveCharPad_Click);
            // 
            // errorBox
            // 
            this.errorBox.Location = new System.Drawing.Point(395, 51);
            this.errorBox.Multiline = true;
            this.errorBox.Name = "errorBox";
            this.errorBox.ReadOnly = true;
            this.errorBox.Size = new System.Drawing.Size(396, 603);
            this.errorBox.TabIndex = 10;
            // 
            // reload
            // 
            this.reload.Enabled = false;
            this.reload.Location = new System.Drawing.Point(140, 119);
            this.reload.Name = "reload";
            this.reload.Size = new System.Drawing.Size(75, 23);
            this.reload.TabIndex = 11;
            this.reload.Text = "reload";
            this.reload.UseVisualStyleBackColor = true;
            this.reload.Click += new System.EventHandler(this.reload_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(803, 666);
            this.Controls.Add(this.reload);
            this.Controls.Add(this.errorBox);
            this.Controls.Add(this.saveCharPad);
            this.Controls.Add(this.saveAll);
            this.Controls.Add(this.charsOut);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.multi2Combo);
            this.Controls.Add(this.multi1Combo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.backgroundCombo);
            this.Name = "Form1";
            this.Text = "BitmapToCharPad";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox backgroundCombo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox multi1Combo;
        private System.Windows.Forms.ComboBox multi2Combo;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Label charsOut;
        private System.Windows.Forms.Button saveAll;
        private System.Windows.Forms.Button saveCharPad;
        private System.Windows.Forms.TextBox errorBox;
        private System.Windows.Forms.Button reload;
    }
}
