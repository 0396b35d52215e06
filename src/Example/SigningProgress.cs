using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Example
{
	/// <summary>
	/// Shows how far the signing of a map has come; the main form steps signProgressBar.
	/// </summary>
	public class SigningProgress : System.Windows.Forms.Form
	{
		public System.Windows.Forms.ProgressBar signProgressBar;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public SigningProgress()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.signProgressBar = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// signProgressBar
			// 
			this.signProgressBar.Location = new System.Drawing.Point(8, 8);
			this.signProgressBar.Name = "signProgressBar";
			this.signProgressBar.Size = new System.Drawing.Size(288, 16);
			this.signProgressBar.TabIndex = 0;
			// 
			// SigningProgress
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(306, 32);
			this.Controls.Add(this.signProgressBar);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "SigningProgress";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Signing";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
