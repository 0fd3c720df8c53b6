using System;
using System.Windows.Forms;

namespace AlveTor.SunShow {
	/// <summary>
	/// Shown by the SunShowForm constructor while the year is computed, and closed when it is done.
	/// </summary>
	public class SunSplash : System.Windows.Forms.Form {
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.Label waitLabel;

		public SunSplash() {
			InitializeComponent();
		}

		/// <summary>
		/// Mono paints a window only from its message queue, and no message loop runs while the
		/// splash is up, so the queue is emptied here by hand.
		/// </summary>
		public override void Refresh() {
			base.Refresh();
			Application.DoEvents();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.titleLabel = new System.Windows.Forms.Label();
			this.waitLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(0, 24);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(320, 32);
			this.titleLabel.TabIndex = 0;
			this.titleLabel.Text = "Sun Facts";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// waitLabel
			// 
			this.waitLabel.Location = new System.Drawing.Point(0, 72);
			this.waitLabel.Name = "waitLabel";
			this.waitLabel.Size = new System.Drawing.Size(320, 20);
			this.waitLabel.TabIndex = 1;
			this.waitLabel.Text = "Computing the year, please wait...";
			this.waitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// SunSplash
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(320, 120);
			this.Controls.Add(this.waitLabel);
			this.Controls.Add(this.titleLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SunSplash";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Sun Facts";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
