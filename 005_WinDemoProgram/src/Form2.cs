using System;
using System.Windows.Forms;

namespace WinDemoProgram
{
	/// <summary>
	/// The log window: Form1 appends every status bar message with AddEntry and shows it when the
	/// status bar is clicked. Closing it by hand only hides it, so it can be shown again.
	/// </summary>
	public class Form2 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox entries;

		public Form2()
		{
			entries = new System.Windows.Forms.ListBox();
			entries.Dock = System.Windows.Forms.DockStyle.Fill;
			entries.HorizontalScrollbar = true;
			entries.IntegralHeight = false;
			entries.Name = "entries";
			Controls.Add(entries);
			ClientSize = new System.Drawing.Size(480, 240);
			Name = "Form2";
			Text = "Log";
			FormClosing += new System.Windows.Forms.FormClosingEventHandler(Form2_FormClosing);
		}

		public void AddEntry(string text)
		{
			entries.Items.Add(DateTime.Now.ToString("HH:mm:ss") + "  " + text);
			entries.TopIndex = entries.Items.Count - 1;
		}

		private void Form2_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			if(e.CloseReason != System.Windows.Forms.CloseReason.UserClosing)
				return;
			e.Cancel = true;
			Hide();
		}
	}
}
