namespace AO_Map_Editor
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LV = new System.Windows.Forms.ListView();
            this.Images = new System.Windows.Forms.ImageList(this.components);
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.Images2 = new System.Windows.Forms.ImageList(this.components);
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.SFD = new System.Windows.Forms.SaveFileDialog();
            this.OFD = new System.Windows.Forms.OpenFileDialog();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.OPD = new System.Windows.Forms.OpenFileDialog();
            this.valW = new System.Windows.Forms.NumericUpDown();
            this.valH = new System.Windows.Forms.NumericUpDown();
            this.button7 = new System.Windows.Forms.Button();
            this.OMD = new System.Windows.Forms.OpenFileDialog();
            ((System.ComponentModel.ISupportInitialize)(this.valW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.valH)).BeginInit();
            this.SuspendLayout();
            // 
            // LV
            // 
            this.LV.Location = new System.Drawing.Point(12, 12);
            this.LV.MultiSelect = false;
            this.LV.Name = "LV";
            this.LV.Size = new System.Drawing.Size(316, 292);
            this.LV.SmallImageList = this.Images;
            this.LV.StateImageList = this.Images;
            this.LV.TabIndex = 0;
            this.LV.TileSize = new System.Drawing.Size(16, 16);
            this.LV.UseCompatibleStateImageBehavior = false;
            this.LV.View = System.Windows.Forms.View.SmallIcon;
            this.LV.SelectedIndexChanged += new System.EventHandler(this.LV_SelectedIndexChanged);
            // 
            // Images
            // 
            this.Images.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.Images.ImageSize = new System.Drawing.Size(16, 16);
            this.Images.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(30, 321);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "Tiles";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(233, 321);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 2;
            this.button2.Text = "Entities";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // Images2
            // 
            this.Images2.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.Images2.ImageSize = new System.Drawing.Size(16, 16);
            this.Images2.TransparentColor = System.Drawing.Color.Fuchsia;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(88, 350);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(75, 23);
            this.button3.TabIndex = 3;
            this.button3.Text = "Save..";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(169, 350);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(75, 23);
            this.button4.TabIndex = 4;
            this.button4.Text = "Load..";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // SFD
            // 
            this.SFD.DefaultExt = "aom";
            this.SFD.Filter = "AO Maps|*.aom";
            // 
            // OFD
            // 
            this.OFD.DefaultExt = "aom";
            this.OFD.FileName = "openFileDialog1";
            this.OFD.Filter = "AO Maps|*.aom";
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(56, 397);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(107, 26);
            this.button5.TabIndex = 5;
            this.button5.Text = "Set Background..";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(201, 397);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(107, 26);
            this.button6.TabIndex = 6;
            this.button6.Text = "Apply Dimensions";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // OPD
            // 
            this.OPD.DefaultExt = "bmp";
            this.OPD.Filter = "Bitmap|*.bmp";
            // 
            // valW
            // 
            this.valW.Location = new System.Drawing.Point(201, 429);
            this.valW.Name = "valW";
            this.valW.Size = new System.Drawing.Size(66, 20);
            this.valW.TabIndex = 7;
            // 
            // valH
            // 
            this.valH.Location = new System.Drawing.Point(201, 455);
            this.valH.Name = "valH";
            this.valH.Size = new System.Drawing.Size(66, 20);
            this.valH.TabIndex = 8;
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(56, 439);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(107, 26);
            this.button7.TabIndex = 9;
            this.button7.Text = "Set BG Music..";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // OMD
            // 
            this.OMD.DefaultExt = "mid";
            this.OMD.Filter = "MID Files|*.mid";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(340, 490);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.valH);
            this.Controls.Add(this.valW);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.LV);
            this.Name = "Form1";
            this.Text = "AO Map Editor";
            this.Load += new System.EventHandler(this.Form1_Load);
            ((System.ComponentModel.ISupportInitialize)(this.valW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.valH)).EndInit();
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.ListView LV;
        private System.Windows.Forms.ImageList Images;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.ImageList Images2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.SaveFileDialog SFD;
        private System.Windows.Forms.OpenFileDialog OFD;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button6;
        private System.Windows.Forms.OpenFileDialog OPD;
        private System.Windows.Forms.NumericUpDown valW;
        private System.Windows.Forms.NumericUpDown valH;
        private System.Windows.Forms.Button button7;
        private System.Windows.Forms.OpenFileDialog OMD;
    }
}
