namespace WindowsFormsApplication1
{
    partial class OutputForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OutputForm));
            this.chkbox2D3D = new System.Windows.Forms.CheckBox();
            this.cbAnaglyphMode = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // chkbox2D3D
            // 
            this.chkbox2D3D.AutoSize = true;
            this.chkbox2D3D.Location = new System.Drawing.Point(244, 18);
            this.chkbox2D3D.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.chkbox2D3D.Name = "chkbox2D3D";
            this.chkbox2D3D.Size = new System.Drawing.Size(113, 24);
            this.chkbox2D3D.TabIndex = 0;
            this.chkbox2D3D.Text = "checkBox1";
            this.chkbox2D3D.UseVisualStyleBackColor = true;
            this.chkbox2D3D.CheckedChanged += new System.EventHandler(this.chkbox2D3D_CheckedChanged);
            // 
            // cbAnaglyphMode
            // 
            this.cbAnaglyphMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAnaglyphMode.FormattingEnabled = true;
            this.cbAnaglyphMode.Items.AddRange(new object[] {
            "Normal Mode",
            "Anaglyph (Red Cyan)"});
            this.cbAnaglyphMode.Location = new System.Drawing.Point(18, 15);
            this.cbAnaglyphMode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.cbAnaglyphMode.Name = "cbAnaglyphMode";
            this.cbAnaglyphMode.Size = new System.Drawing.Size(180, 28);
            this.cbAnaglyphMode.TabIndex = 1;
            this.cbAnaglyphMode.SelectedIndexChanged += new System.EventHandler(this.cbAnaglyphMode_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(1237, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(171, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Toggle fullscreen (F11)";
            // 
            // OutputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1416, 771);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbAnaglyphMode);
            this.Controls.Add(this.chkbox2D3D);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "OutputForm";
            this.Text = "Output Preview";
            this.Activated += new System.EventHandler(this.OutputForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OutputForm_FormClosing);
            this.Load += new System.EventHandler(this.OutputForm_Load);
            this.ResizeEnd += new System.EventHandler(this.OutputForm_ResizeEnd);
            this.SizeChanged += new System.EventHandler(this.OutputForm_SizeChanged);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OutputForm_KeyUp);
            this.Resize += new System.EventHandler(this.OutputForm_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkbox2D3D;
        private System.Windows.Forms.ComboBox cbAnaglyphMode;
        private System.Windows.Forms.Label label1;
    }
}
