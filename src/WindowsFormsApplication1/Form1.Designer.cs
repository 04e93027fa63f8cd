namespace WindowsFormsApplication1
{
	partial class Form1
	{
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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
			this.btnCheckForUpdates = new System.Windows.Forms.Button();
			this.btnInputs = new System.Windows.Forms.Button();
			this.btnOutputPreview = new System.Windows.Forms.Button();
			this.glPreview = new OpenTK.GLControl();
			this.SuspendLayout();
			// 
			// btnInputs
			// 
			this.btnInputs.Location = new System.Drawing.Point(16, 12);
			this.btnInputs.Name = "btnInputs";
			this.btnInputs.Size = new System.Drawing.Size(142, 33);
			this.btnInputs.TabIndex = 0;
			this.btnInputs.Text = "Inputs";
			this.btnInputs.UseVisualStyleBackColor = true;
			this.btnInputs.Click += new System.EventHandler(this.btnInputs_Click);
			// 
			// btnOutputPreview
			// 
			this.btnOutputPreview.Location = new System.Drawing.Point(164, 12);
			this.btnOutputPreview.Name = "btnOutputPreview";
			this.btnOutputPreview.Size = new System.Drawing.Size(142, 33);
			this.btnOutputPreview.TabIndex = 1;
			this.btnOutputPreview.Text = "Output Preview";
			this.btnOutputPreview.UseVisualStyleBackColor = true;
			this.btnOutputPreview.Click += new System.EventHandler(this.btnOutputPreview_Click);
			// 
			// btnCheckForUpdates
			// 
			this.btnCheckForUpdates.Location = new System.Drawing.Point(312, 12);
			this.btnCheckForUpdates.Name = "btnCheckForUpdates";
			this.btnCheckForUpdates.Size = new System.Drawing.Size(142, 33);
			this.btnCheckForUpdates.TabIndex = 2;
			this.btnCheckForUpdates.Text = "Check for Updates";
			this.btnCheckForUpdates.UseVisualStyleBackColor = true;
			this.btnCheckForUpdates.Click += new System.EventHandler(this.btnCheckForUpdates_Click);
			// 
			// glPreview
			// 
			this.glPreview.Location = new System.Drawing.Point(16, 57);
			this.glPreview.Name = "glPreview";
			this.glPreview.Size = new System.Drawing.Size(640, 360);
			this.glPreview.TabIndex = 3;
			// 
			// Form1
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(672, 433);
			this.Controls.Add(this.glPreview);
			this.Controls.Add(this.btnCheckForUpdates);
			this.Controls.Add(this.btnOutputPreview);
			this.Controls.Add(this.btnInputs);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "StereoStitch Live";
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Button btnCheckForUpdates;
		private System.Windows.Forms.Button btnInputs;
		private System.Windows.Forms.Button btnOutputPreview;
		private OpenTK.GLControl glPreview;
	}
}
