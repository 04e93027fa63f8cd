/*
 * Collects a registration key for the parent Form1. A non-empty key from the Register button or
 * the Enter key is written to the parent's RegisterKey, and the dialog result becomes OK; an empty
 * key only shows a message. Exit sets the result to Abort and, with a parent, sets its shouldExit
 * flag and closes it; without a parent it ends the process.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace WindowsFormsApplication1
{
	public partial class RegistrationForm : Form
	{
		private Form1 parent;

		public RegistrationForm(Form1 parent)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.parent = parent;
		}

		private void RegistrationForm_Load(object sender, System.EventArgs e)
		{
			txtRegistrationKey.Focus();
		}

		private void btnRegister_Click(object sender, System.EventArgs e)
		{
			if (txtRegistrationKey.Text.Length == 0)
			{
				MessageBox.Show("Enter your registration key then try again",
					"Information",
					MessageBoxButtons.OK, 
					MessageBoxIcon.Hand);
				return;
			}
			this.parent.RegisterKey = txtRegistrationKey.Text;
			this.DialogResult = DialogResult.OK;
		}

		private void btnExit_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Abort;
			if (this.parent != null)
			{
				this.parent.shouldExit = true;
				this.parent.Close();
			}
			else
			{
				System.Environment.Exit(0);
			}
		}

		private void RegistrationForm_FormClosed(object sender, FormClosedEventArgs e)
		{
		}

		private void txtRegistrationKey_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Character 13 is the carriage return sent by Enter; this path repeats the Register
			// button's check and result.
			if (e.KeyChar == 13)
			{
				if (txtRegistrationKey.Text.Length == 0)
				{
					MessageBox.Show("Enter your registration key then try again",
						"Information",
						MessageBoxButtons.OK,
						MessageBoxIcon.Hand);
					return;
				}
				this.parent.RegisterKey = txtRegistrationKey.Text;
				this.DialogResult = DialogResult.OK;
			}
		}
	}
}
