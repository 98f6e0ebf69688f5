/*
 * Converts DOCX, DOC, RTF, HTML and text files to PDF through a converter object from the
 * referenced library, behind a Windows Forms window. Start-up first snapshots the designer values
 * of every control in SaveControls. It then reads the chosen profile from the registry or an XML
 * file, applies command-line switches on top, and snapshots the result, so the two reset buttons
 * can return to either state. A conversion splits the '|'-separated input and output paths,
 * detects each input's format, copies the option panels onto one converter, and reports through
 * the status bar and log window. Settings are written back to the same store when the form closes,
 * unless saving was turned off.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using Microsoft.Win32;
using System.Xml;

using PrivovanSoft;

namespace WinDemoProgram
{
	/// <summary>
	/// Holds both the UI and the settings logic; a control's Name is also its registry value name,
	/// XML element name and command-line switch name.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button button1;
		string oki;
		Thread newThread;
		private System.Windows.Forms.Button button5;
		private System.Windows.Forms.Button button6;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.ImageList imageList1;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button button2;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox infile;
		private System.Windows.Forms.TextBox outfile;
		private System.Windows.Forms.CheckBox expert;
		string[] args;
		private System.Windows.Forms.Button button3;
		private System.Windows.Forms.Button button4;
		private System.Windows.Forms.CheckBox noshellopen;
		/// <summary>
		/// Set by DetermineProfile from the command line before any settings are read;
		/// RestoreFactory skips loading the saved profile.
		/// </summary>
		bool RestoreFactory;
		/// <summary>
		/// Stops Form1_Closing from writing settings back.
		/// </summary>
		bool NoSave;
		/// <summary>
		/// ArgRun and ArgClose drive BatchParameters on load; ArgClose also ends the application
		/// after ConvertFiles finishes.
		/// </summary>
		bool ArgRun;
		bool ArgClose;
		/// <summary>
		/// Switches both restore and save from the registry to the XML file whose path is held in
		/// ProfileName.
		/// </summary>
		bool ConfigFile;
		/// <summary>
		/// Log window; SetText appends each status message to it, and clicking the status bar shows
		/// it.
		/// </summary>
		private Form2 Log;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.StatusBarPanel statusBarPanel1;
		private System.Windows.Forms.CheckBox noautofilename;
		bool IsBootstrapping;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox fontsdetect;
		private System.Windows.Forms.TextBox fontscustomdir;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.CheckBox notextcompression;
		private System.Windows.Forms.CheckBox noautofontcolor;
		private System.Windows.Forms.Label fontcolor;
		private System.Windows.Forms.ComboBox fontface;
		private System.Windows.Forms.NumericUpDown fontsize;
		private System.Windows.Forms.NumericUpDown imgquality;
		private System.Windows.Forms.ComboBox textalign;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox fontfacecustom;
		private System.Windows.Forms.CheckBox noautofontsize;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.TextBox marginrightvalue;
		private System.Windows.Forms.ComboBox pagemarginright;
		private System.Windows.Forms.TextBox margintopvalue;
		private System.Windows.Forms.ComboBox pagemargintop;
		private System.Windows.Forms.TextBox marginleftvalue;
		private System.Windows.Forms.ComboBox pagemarginleft;
		private System.Windows.Forms.TextBox marginbottomvalue;
		private System.Windows.Forms.ComboBox pagemarginbottom;
		private System.Windows.Forms.TextBox pagenumformat;
		private System.Windows.Forms.TextBox pagewidth;
		private System.Windows.Forms.ComboBox pagesize;
		private System.Windows.Forms.TextBox pageheight;
		private System.Windows.Forms.ColorDialog colorDialog1;
		private System.Windows.Forms.Button fontscustomdirbutton;
		private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
		private System.Windows.Forms.ComboBox pageorientation;
		/// <summary>
		/// Height right after InitializeComponent; ChangedExpert uses it as the expanded height,
		/// against 230 when collapsed.
		/// </summary>
		private int SavedHeight;
		private string outputType = "";
		/// <summary>
		/// Every persisted control, filled by PrepareControlRefs; save, restore, reset and switch
		/// lookups all iterate this list.
		/// </summary>
		private ArrayList SaveControls = new ArrayList();
		/// <summary>
		/// Control-to-value snapshot of designer values, taken before any profile is read; value
		/// types follow GetControlValue.
		/// </summary>
		private Hashtable SaveFactory = new Hashtable();
		/// <summary>
		/// Control-to-value snapshot after the profile and command line are applied; the "Reset"
		/// button returns to it.
		/// </summary>
		private Hashtable SaveRestorable = new Hashtable();
		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Button button7;
		private System.Windows.Forms.Label label15;
		private System.Windows.Forms.Label label16;
		private System.Windows.Forms.Label label17;
		private System.Windows.Forms.Label label18;
		private System.Windows.Forms.Label label19;
		private System.Windows.Forms.CheckBox watermark;
		private System.Windows.Forms.TextBox wmfile;
		private System.Windows.Forms.TextBox wmpagecustom;
		private System.Windows.Forms.ComboBox wmpage;

		private System.Windows.Forms.TextBox wmtop;
		private System.Windows.Forms.TextBox wmleft;
		private System.Windows.Forms.TextBox wmheight;
		private System.Windows.Forms.TextBox wmwidth;
		private System.Windows.Forms.NumericUpDown wmtransparency;
		private System.Windows.Forms.ComboBox wmunit;
		/// <summary>
		/// Registry profile name, or the XML file path when ConfigFile is set; "default" means the
		/// base key.
		/// </summary>
		private string ProfileName = "default";
		/// <summary>
		/// Splits a switch into name and optional value: in "/fontsize:14" group 1 is "fontsize"
		/// and group 2 is "14", while "/run" leaves group 2 empty. Match scans past the leading
		/// slash, since \w does not match it.
		/// </summary>
		Regex ArgRE = new Regex(@"(\w+)(?::(.*))?");
		private string CompName = "PrivovanSoft";
		private string InternalName = "RenlaZa .Net";
		private string OrderUrl = "http://www.vendor.example/order.php";
		/// <summary>
		/// Extensions accepted by the open-dialog filter and by drag and drop, compared in
		/// lowercase.
		/// </summary>
		string[] InputExts = new string[]{ ".html", ".htm", ".docx", ".doc", ".rtf", ".txt" };
		string InputReadable = "DOCX, DOC, RTF, HTML and Text";

		/// <summary>
		/// Order matters: the control list must exist before the designer snapshot, and that
		/// snapshot must come before any restore. The profile switches must be known before a store
		/// is chosen, and ParseCmdLine runs after the restore so switches override saved values.
		/// The final snapshot is what "Reset" returns to.
		/// </summary>
		public Form1(string[] v_args)
		{
			InitializeComponent();
			SavedHeight = Height;
			Text = InternalName + " - " + CompName + " Demo";
			label1.Text = InputReadable + " file path:";
			Log = new Form2();
			args = v_args;
			IsBootstrapping = true;
			PrepareControlRefs();
			StoreFactorySettings();
			DetermineProfile();
			// With /restoredefaults nothing is read from the store, so controls keep designer
			// values, which the command line can still change.
			if(!RestoreFactory)
			{
				if(ConfigFile)RestoreFromFile();
				else RestoreFromReg();
			}

			ParseCmdLine();
			ProcessSettings();
			StoreResultingSettings();
			IsBootstrapping = false;
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			// Windows Forms needs an STA thread for its common dialogs and drag and drop; the raw
			// arguments go to the constructor for profile and switch parsing.
			Application.Run(new Form1(args));
		}

		/// <summary>
		/// Output is always PDF; the uppercase form appears in messages and the lowercase one is
		/// used as the file extension.
		/// </summary>
		private string GetOutputExtension(bool uppercase)
		{
			string ret = "pdf";
			if(uppercase)
				return ret.ToUpper();
			else return ret;
		}

		private delegate void SetTextCallback(string text);
		private delegate void SetProgressVal(int val);

		/// <summary>
		/// Shows a status message and appends it to the log. Called off the UI thread, it re-enters
		/// itself through Invoke, so the status bar and log are only touched on the thread that
		/// owns them.
		/// </summary>
		private void SetText(string text)
		{
			if(statusBar1.InvokeRequired)
			{
				object[] args = {text};
				statusBar1.Invoke(new SetTextCallback(this.SetText), args);
			}
			else
			{
				statusBar1.Panels[0].Text = text;
				Log.AddEntry(text);
			}
		}

		private delegate void ReenableControlsCallback();
		/// <summary>
		/// Turns the Convert button back on after a run, marshalling to the UI thread when needed.
		/// </summary>
		private void ReenableControls()
		{
			if(statusBar1.InvokeRequired)
			{
				button1.Invoke(new ReenableControlsCallback(this.ReenableControls));
			}
			else
			{
				button1.Enabled=true;
			}
		}

		/// <summary>
		/// Shared by the Convert button and /run; an empty input or output path only reports a
		/// message and converts nothing.
		/// </summary>
		private void RunConversion()
		{
			if(infile.Text=="")
				SetText("Please specify input "+InputReadable+" file path!");
			else if(outfile.Text=="")
				SetText("Please specify output "+GetOutputExtension(true)+" file path!");
			else
			{
				SetText("Starting conversion");
				// Paints the status first; after ConvertFiles a /close is pending, and Mono's
				// DoEvents would swallow it and leave the window open.
				Application.DoEvents();
				ConvertFiles();
			}
		}

		private void button1_Click(object sender, System.EventArgs e)
		{
			RunConversion();
		}

		/// <summary>
		/// Probes the output path by creating and deleting an empty file; any exception, such as a
		/// missing folder, denied access or an invalid name, gives false. A file already at that
		/// path is truncated and removed by the probe before the converter writes its own.
		/// </summary>
		private bool TestWritable(string OutputFilename)
		{
			bool result = true;
			try
			{
				File.Create(OutputFilename).Close();
				if(File.Exists(OutputFilename))
					File.Delete(OutputFilename);
			}
			catch
			{
				result = false;
			}
			return result;
		}



		public void SetValueInConvert()
		{

				if (button1.InvokeRequired)
				{
					button1.Invoke(new valueDelegate(SetValueInConvert));
				}
				else
				{
					button1.Enabled = false;
				}



		}
		public delegate void valueDelegate();

		/// <summary>
		/// Pairs the i-th '|'-separated input with the i-th output; an output naming an existing
		/// directory receives the input's name with a .pdf extension. Inputs beyond the last output
		/// share one directory: with inputs "a.rtf|b.txt|c.doc" and output "C:\out\x.pdf", a goes
		/// to C:\out\x.pdf and b, c to C:\out\b.pdf and C:\out\c.pdf.
		/// </summary>
		void ConvertFiles()
		{
			
				string[] InputFilenames = infile.Text.Split('|');
			
				string[] OutputFilenames = outfile.Text.Split('|');
			


			string OutputExtension = GetOutputExtension(false);
			int InputFileFormat = -1;

				// The button stays disabled until ReenableControls, which every exit from this
				// method reaches.
				button1.Enabled = false;
			// One converter serves every file; ApplySettings sets its options again before each
			// one.
			RenlaZa Conv = new RenlaZa();
			// Computed once, from the last output entry, on the first input that has no output of
			// its own.
			string CommonDir = null;
			for(int i=0;i<InputFilenames.Length;i++)
			{
				// A missing input only skips that file; the loop goes on with the next.
				if(!File.Exists(InputFilenames[i]))
				{
					SetText("File "+Path.GetFileName(InputFilenames[i])+" doesn't exist!");
					continue;
				}
				InputFileFormat = AnalyzeInputFile(InputFilenames[i]);
				if(InputFileFormat==-1)
				{
					SetText("File "+Path.GetFileName(InputFilenames[i])+" has unknown format!");
					continue;
				}
				string OutputFilename;
				if(i<OutputFilenames.Length)
				{
					OutputFilename = OutputFilenames[i];
					if(IsOutputDir(OutputFilename))
					{
						OutputFilename = Path.ChangeExtension(EnsureTrailingBackslash(OutputFilename)+Path.GetFileName(InputFilenames[i]),"."+OutputExtension);
					}
				}
				else
				{
					if(CommonDir==null)
					{
						CommonDir=OutputFilenames[OutputFilenames.Length-1];
						if(!IsOutputDir(CommonDir))
							CommonDir = Path.GetDirectoryName(CommonDir);
						CommonDir = EnsureTrailingBackslash(CommonDir);
					}
					OutputFilename = Path.ChangeExtension(CommonDir+Path.GetFileName(InputFilenames[i]),"."+OutputExtension);
				}
				// An unwritable output stops the whole batch, unlike a missing input.
				if(!TestWritable(OutputFilename))
				{
					SetText("Unable to write file: \""+OutputFilename+"\"!");
					ReenableControls();
					return;
				}
				// A negative result means ApplySettings already reported the bad value; no further
				// file is converted.
				if(ApplySettings(Conv,OutputExtension,OutputFilename)<0)
				{
					ReenableControls();
					return;
				}
				SetText("Processing "+Path.GetFileName(InputFilenames[i]));
				
				try
				{
					string ext = Path.GetExtension(InputFilenames[i]).ToLower();
					// Only 0 counts as success; the PDF is then opened with its associated program
					// unless noshellopen is checked. Any other value, or an exception from the
					// converter, reports failure and moves on to the next file.
					if(ProcessInputFile(Conv, InputFileFormat, InputFilenames[i], OutputFilename) == 0)
                    {
						SetText("Done!");
						if (!noshellopen.Checked) Process.Start(OutputFilename);
					}
                    else { SetText("Conversion failed."); }
				

				}
				catch
				{
					SetText("Conversion failed.");
				}
			}
			ReenableControls();
			// With /close or /batch the application exits after the last file.
			if(ArgClose)
			{
				Close();
				Application.Exit();
			}
		}
		/// <summary>
		/// Appends "\" unless present, so a file name can be concatenated: "C:\out" gives
		/// "C:\out\".
		/// </summary>
		string EnsureTrailingBackslash(string dir)
		{
			if(!dir.EndsWith("\\"))
				return dir+"\\";
			else return dir;
		}
		/// <summary>
		/// True only for an existing directory; a path that does not exist yet counts as a file
		/// name.
		/// </summary>
		bool IsOutputDir(string dir)
		{
			if(dir.EndsWith("\\"))
				dir.Remove(dir.Length-1,1);
			if(Directory.Exists(dir))
				return true;
			else return false;
		}
		/// <summary>
		/// Replaces the extension of each '|'-separated output path with .pdf. It does nothing when
		/// manual naming is on or the whole text is an existing directory, and the catch leaves the
		/// text unchanged when a part is not a valid path.
		/// </summary>
		private void EnsureOutExtension()
		{
					if(noautofilename.Checked == true || IsOutputDir(outfile.Text))
				return;
						try
			{
				outfile.Text=string.Join("|",Array.ConvertAll(outfile.Text.Split('|'),f=>Path.ChangeExtension(f,"."+GetOutputExtension(false))));
			}
			catch{}
		}
		/// <summary>
		/// The output path comes from the input path with its extension swapped:
		/// "C:\docs\report.docx" becomes "C:\docs\report.pdf"; "a.rtf|b.txt" becomes "a.pdf|b.pdf".
		/// </summary>
		private void MakeOutFilename()
		{
			if(noautofilename.Checked == true)
				return;
			// The input text is copied with its '|' separators, so EnsureOutExtension can rewrite
			// each part.
			outfile.Text = infile.Text;
			EnsureOutExtension();
		}

		private void button5_Click(object sender, System.EventArgs e)
		{
			// Lets the user pick one or more inputs; the picks are joined with '|' and the output
			// path is derived from them.
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			try
			{
				// With several paths in the box, GetDirectoryName can throw; the empty catch then
				// leaves the dialog's default folder.
				if(infile.Text!="")
					openFileDialog1.InitialDirectory = Path.GetDirectoryName(infile.Text);
				else openFileDialog1.InitialDirectory = Path.GetDirectoryName(Application.ExecutablePath); 
			}
			catch
			{}
			// Gives "DOCX, DOC, RTF, HTML and Text files|*.html;*.htm;*.docx;*.doc;*.rtf;*.txt",
			// built from InputExts.
			openFileDialog1.Filter = InputReadable+" files|*"+string.Join(";*",InputExts);
			openFileDialog1.FilterIndex = 2 ;
			openFileDialog1.RestoreDirectory = true ;
			openFileDialog1.Multiselect = true;

			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				infile.Text = string.Join("|",openFileDialog1.FileNames);
				MakeOutFilename();
			}
		}

		private void button6_Click(object sender, System.EventArgs e)
		{
			// Clears the status, then offers a save dialog seeded from the input path.
			SetText("");
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();
			saveFileDialog1.CreatePrompt = true;
			saveFileDialog1.OverwritePrompt = true;



			if (infile.Text == "")
			{
				saveFileDialog1.FileName = "myText";
				saveFileDialog1.InitialDirectory = System.IO.Path.GetDirectoryName(Application.ExecutablePath);
			}
			else
			{
				// The folder keeps its closing separator; a name without a dot after it is taken whole.
				int Level = infile.Text.LastIndexOfAny(new char[]{'\\','/'})+1;
				// For "C:\docs\report.docx" Level is 8 and Level2 is 14, giving folder "C:\docs\"
				// and name "report".
				int Level2 = infile.Text.LastIndexOf(".");
				if(Level2<Level)Level2 = infile.Text.Length;
				string Dir = infile.Text.Substring(0, Level);
				string File = infile.Text.Substring(Level, Level2 - Level);
				saveFileDialog1.FileName = File;
				saveFileDialog1.InitialDirectory = Dir;
			}

			saveFileDialog1.DefaultExt = "*";
			saveFileDialog1.Filter = "PDF document |*.pdf";

			if(saveFileDialog1.ShowDialog() == DialogResult.OK)
				outfile.Text = saveFileDialog1.FileName;
		}

		/// <summary>
		/// Puts back the values captured after start-up, that is the saved profile plus the command
		/// line, then resyncs visibility.
		/// </summary>
		private void button4_Click_1(object sender, System.EventArgs e)
		{
			ResetSettings(SaveRestorable);
			ProcessSettings();
		}

		/// <summary>
		/// The hidden expert checkbox carries the expanded state, so it is saved and restored with
		/// the other settings; this button only flips it.
		/// </summary>
		private void button2_Click_2(object sender, System.EventArgs e)
		{
			expert.Checked = !expert.Checked;
			ChangedExpert();
		}

		/// <summary>
		/// Puts back the designer values captured before any profile was read.
		/// </summary>
		private void button3_Click(object sender, System.EventArgs e)
		{
			ResetSettings(SaveFactory);
			ProcessSettings();
		}
		////////////////////////////////////////////////////
		void ResetSettings(Hashtable s)
		{
			// Hashtable order is unspecified; callers follow with ProcessSettings, which resyncs
			// dependent visibility once all values are in place.
			IDictionaryEnumerator enumerator = s.GetEnumerator();
			enumerator.Reset();
			while(enumerator.MoveNext())
				ResetControlValue(enumerator.Key,enumerator.Value);
		}
		/// <summary>
		/// The casts match the types GetControlValue stored: int 1/0 for checkboxes, string for
		/// text boxes, int index for combo boxes and decimal for numeric fields.
		/// </summary>
		private void ResetControlValue(object o, object v)
		{
			if(o is CheckBox)
				(o as CheckBox).Checked = (int)v == 1;
			if(o is TextBox)
				(o as TextBox).Text = (string)v;
			if(o is ComboBox)
				(o as ComboBox).SelectedIndex = (int)v;
			if(o is NumericUpDown)
				(o as NumericUpDown).Value = (decimal)v;
		}
		/// <summary>
		/// Ignores indices outside the item list: with three items, 5 or -1 leave the selection
		/// unchanged.
		/// </summary>
		private void SetComboboxValue(ComboBox o, int v)
		{
			if(v>o.Items.Count-1 || v<0)return;
			o.SelectedIndex = v;
		}
		/// <summary>
		/// Reads the registry value named after the control; a missing value keeps the current
		/// setting. Checkboxes and colours come back as DWORD ints. Numeric fields were written
		/// from a decimal, which the registry stores as a string, so they go through
		/// Convert.ToInt32. A failed cast in the checkbox, text or combo branches is not caught
		/// here, so RestoreFromReg's catch ends the whole restore.
		/// </summary>
		private void SetProfileControlValue(object o, RegistryKey k)
		{
			object v = k.GetValue((o as Control).Name);
			if(v==null)return;
			if(o is CheckBox)
			{
				(o as CheckBox).Checked = (int)v == 1;
			}
			if(o is TextBox)
			{
				(o as TextBox).Text = (string)v;
			}
			if(o is ComboBox)
			{
				SetComboboxValue(o as ComboBox, (int)v);
			}
			if(o is Label)
			{
				try{(o as Label).ForeColor = System.Drawing.Color.FromArgb((int)v);}catch{}
			}
			if(o is NumericUpDown)
			{
				try{(o as NumericUpDown).Value = Convert.ToInt32(v);}catch{}
			}
		}
		/// <summary>
		/// Accepts three forms. "#RRGGBB" is padded with F to eight hex digits, so "#FF0000"
		/// becomes FFFF0000, opaque red, and bad hex yields colour 0. Text without commas is read
		/// as a decimal ARGB integer, the form GetControlValue writes. A comma list is "r,g,b" with
		/// alpha 255, or "a,r,g,b": "128,0,0" gives alpha 255 and red 128. Empty text throws at the
		/// first check.
		/// </summary>
		private Color ParseColorValue(string v)
		{
			if(v.Substring(0,1)=="#")
			{
				v=v.Remove(0,1).PadLeft(8,'F');
				try
				{
					
					return System.Drawing.Color.FromArgb(Convert.ToInt32(v,16));
				}
				catch
				{
					return System.Drawing.Color.FromArgb(0);
				}
			}
			string[] s = v.Split(',');
			if(s.Length<2)
			{
				try
				{
					
					return System.Drawing.Color.FromArgb(Convert.ToInt32(v));
				}
				catch
				{
					return System.Drawing.Color.FromArgb(0);
				}
			}
			int[] a = new int[4];
			int sz=0;
			if(s.Length<4)
			{
				a[0]=255;//alpha
				sz=1;
			}
			// sz shifts the parts one slot right when alpha was filled in, so "10,20" leaves the
			// last channel 0. Unparsable parts stay 0, and parts past the fourth are dropped by
			// the catch.
			for(int i=sz;i<s.Length+sz;i++)
				try
				{
					a[i]=Convert.ToInt32(s[i-sz]);
				}
				catch{}
			return System.Drawing.Color.FromArgb(a[0],a[1],a[2],a[3]);
		}
		/// <summary>
		/// Applies a textual value from a switch or the XML file. A checkbox is checked by anything
		/// but "0", so a bare "/noshellopen" checks it and "/noshellopen:0" clears it. Combo values
		/// are item indices passed through SetComboboxValue, labels take any form ParseColorValue
		/// reads, and number parse failures are ignored.
		/// </summary>
		private void SetCmdLineControlValue(object o, string v)
		{
			if(o is CheckBox)
			{
				(o as CheckBox).Checked = v!="0";
			}
			if(o is TextBox)
			{
				(o as TextBox).Text = v;
			}
			if(o is ComboBox)
			{
				try{SetComboboxValue(o as ComboBox, Convert.ToInt32(v));}catch{}
			}
			if(o is Label)
			{
				try{(o as Label).ForeColor = ParseColorValue(v);}catch{}
			}
			if(o is NumericUpDown)
			{
				try{(o as NumericUpDown).Value = Convert.ToInt32(v);}catch{}
			}

		}
		/// <summary>
		/// Writes each control under its Name: ints become DWORD values, while text and decimals
		/// become strings.
		/// </summary>
		private void SaveProfileControlValue(object o, RegistryKey k)
		{
			string name = (o as Control).Name;
			if(o is CheckBox)
			{
				k.SetValue(name,(o as CheckBox).Checked?1:0);
			}
			if(o is TextBox)
			{
				k.SetValue(name,(o as TextBox).Text);
			}
			if(o is ComboBox)
			{
				k.SetValue(name,(o as ComboBox).SelectedIndex);
			}
			if(o is Label)
			{
				k.SetValue(name,(o as Label).ForeColor.ToArgb());
			}
			if(o is NumericUpDown)
			{
				k.SetValue(name,(o as NumericUpDown).Value);
			}
		}
		/// <summary>
		/// Common value form for snapshots and the XML file: 1/0, text, selected index, ARGB int or
		/// decimal. Any other control type yields a placeholder string.
		/// </summary>
		private object GetControlValue(object o)
		{
			if(o is CheckBox)
			{
				return (o as CheckBox).Checked?1:0;
			}
			if(o is TextBox)
			{
				return (o as TextBox).Text;
			}
			if(o is ComboBox)
			{
				return (o as ComboBox).SelectedIndex;
			}
			if(o is Label)
			{
				return (o as Label).ForeColor.ToArgb();
			}
			if(o is NumericUpDown)
			{
				return (o as NumericUpDown).Value;
			}
			return "dummy";
		}
		/// <summary>
		/// A combo box with no selection is set to item 0 first, so the snapshot and every later
		/// reset hold a valid index rather than -1.
		/// </summary>
		private void StoreFactorySettings()
		{
			foreach(object o in SaveControls)
			{
				if(o is ComboBox)
					if((o as ComboBox).SelectedIndex==-1)(o as ComboBox).SelectedIndex=0;
				SaveFactory.Add(o,GetControlValue(o));
			}
		}
		/// <summary>
		/// Runs once at the end of start-up; a second call would make Add throw, since every
		/// control is already a key.
		/// </summary>
		private void StoreResultingSettings()
		{
			foreach(object o in SaveControls)
			{
				SaveRestorable.Add(o,GetControlValue(o));
			}
		}
		/// <summary>
		/// CreateSubKey opens or creates each level under
		/// HKEY_CURRENT_USER\Software\&lt;CompName&gt;\&lt;InternalName&gt;, so a profile never
		/// saved comes back as an empty key and every read finds no value. A named profile lives in
		/// the subkey "Profile_" plus its lowercased name: /profile:Work uses Profile_work.
		/// </summary>
		private RegistryKey OpenRegKey()
		{
			RegistryKey k = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software").
				CreateSubKey(CompName).
				CreateSubKey(InternalName);
			if(ProfileName!="default")k = k.CreateSubKey("Profile_"+ProfileName);
			return k;
		}
		/// <summary>
		/// Registry errors are swallowed, so closing the form does not fail on a save.
		/// </summary>
		private void SaveToReg()
		{
			try
			{
				RegistryKey k = OpenRegKey();
				foreach(object o in SaveControls)
				{
					SaveProfileControlValue(o,k);
				}
			}
			catch{}
		}
		/// <summary>
		/// Keeps the file as config, then company, then product, then one element per control.
		/// Company and product are found by their name attributes and each control element by its
		/// tag name. Existing elements are updated in place, and other companies or products are
		/// kept. A missing or unreadable file starts a new document with an empty config root.
		/// </summary>
		private void SaveToFile()
		{
			XmlDocument d = new XmlDocument();
			// With no resolver, loading does not fetch external DTDs or entities.
			d.XmlResolver = null;
			XmlElement company,product,entry;
			XmlTextWriter tw;
			try
			{
				d.Load(ProfileName);
			}
			catch
			{
				XmlDeclaration dXmlDeclaration = d.CreateXmlDeclaration("1.0", null, null);
				d.AppendChild(dXmlDeclaration);
				XmlElement configNode = d.CreateElement("config");
				d.AppendChild(configNode);
			}
			// A file whose root element is not config is left untouched.
			if(d.DocumentElement.Name!="config")return;
			company=null;
			product=null;
			entry=null;
			foreach(XmlNode node in d.DocumentElement.ChildNodes)
				if(node.Name=="company" && node.Attributes.GetNamedItem("name").Value==CompName)
				{
					company = node as XmlElement;
				}
			if(company==null)
			{
				company = d.CreateElement("company");
				company.SetAttribute("name",CompName);
				d.DocumentElement.AppendChild(company);
			}
			foreach(XmlNode node in company.ChildNodes)
				if(node.Name=="product" && node.Attributes.GetNamedItem("name").Value==InternalName)
				{
					product = node as XmlElement;
				}
			if(product==null)
			{
				product = d.CreateElement("product");
				product.SetAttribute("name",InternalName);
				company.AppendChild(product);
			}
			foreach(object o in SaveControls)
			{
				Control c = o as Control;
				entry=null;
				foreach(XmlNode node in product.ChildNodes)
					if(node.Name==c.Name)
					{
						entry = node as XmlElement;
					}
				if(entry==null)
				{
					entry = d.CreateElement(c.Name);
					product.AppendChild(entry);
				}
				// Values are stored as text, in the forms SetCmdLineControlValue parses on
				// restore.
				entry.InnerText=GetControlValue(o).ToString();
			}
			tw = new XmlTextWriter(ProfileName,null);
			tw.Formatting = Formatting.Indented;
			d.Save(tw);
		}
		/// <summary>
		/// Writes settings back to the store chosen at start-up, unless /nosave or /batch was
		/// given.
		/// </summary>
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(NoSave)return;
			if(ConfigFile)SaveToFile();
			else SaveToReg();
		}
		/// <summary>
		/// Reads only the profile and batch switches, before any restore. "/profile:name" selects a
		/// registry subkey and "/conffile:path" an XML file. A profile name is lowercased; an empty name
		/// means "default", and "restoredefaults" as the name acts like /restoredefaults. "/batch"
		/// equals /nosave /run /close.
		/// </summary>
		private void DetermineProfile()
		{
			// Flags are only ever set, never cleared, and for repeated profile switches the last
			// one wins.
			foreach(string arg in args)
			{
				string a = arg.ToLower();
				if(arg.IndexOf("/")==0)
				{
					arg.Remove(0,1);
					Match m = ArgRE.Match(arg);
					string s = m.Groups[1].Value.ToLower();
					if(s=="profile" || s=="conffile")
					{
						ProfileName = s=="conffile" ? m.Groups[2].Value : m.Groups[2].Value.ToLower();
						if(s=="conffile")ConfigFile=true;
						if(ProfileName.Length==0)ProfileName="default";
						if(ProfileName=="restoredefaults")
						{
							RestoreFactory = true;
							ProfileName = "default";
						}
					}
				}
				if(a=="/restoredefaults")
					RestoreFactory = true;
				else if(a=="/nosave")
					NoSave=true;
				else if(a=="/run")
					ArgRun=true;
				else if(a=="/close")
					ArgClose=true;
				else if(a=="/batch")
				{
					NoSave=true;
					ArgRun=true;
					ArgClose=true;
				}
				// Once ConfigFile is set, the "default" placeholder becomes the file name
				// default.xml, so a bare "/conffile" reads and writes default.xml.
				if(ConfigFile && ProfileName=="default")
					ProfileName="default.xml";
			}
		}
		/// <summary>
		/// Applies each stored value through SetProfileControlValue; any exception ends the loop
		/// and leaves the remaining controls as they are.
		/// </summary>
		private void RestoreFromReg()
		{
			try
			{
				RegistryKey k = OpenRegKey();
				foreach(object o in SaveControls)
				{
					SetProfileControlValue(o,k);
				}
			}
			catch{}
		}
		/// <summary>
		/// Walks the layout SaveToFile writes, matching company and product by their name
		/// attributes, and hands each control element's text to SetCmdLineControlValue. A missing
		/// file or any exception leaves the current values.
		/// </summary>
		private void RestoreFromFile()
		{
			try
			{
				XmlDocument d = new XmlDocument();
				d.XmlResolver = null;
				d.Load(ProfileName);
				foreach(XmlNode element in d.DocumentElement.ChildNodes)
					if(element.Attributes.GetNamedItem("name").Value==CompName)
					{
						foreach(XmlNode element2 in element.ChildNodes)
							if(element2.Attributes.GetNamedItem("name").Value==InternalName)
							{
								foreach(XmlNode element3 in element2.ChildNodes)
									foreach(object o in SaveControls)
									{
										if(element3.Name==(o as Control).Name)
											SetCmdLineControlValue(o,element3.InnerText);
									}
							}
					}
			}
			catch(Exception)
			{
			}
		}
		/// <summary>
		/// Applies every "/name:value" switch whose name equals a control's Name, such as
		/// "/fontsize:14" or "/infile:C:\a.rtf"; profile and batch switches match no control and
		/// have no effect here. Arguments without a slash are input paths joined with '|'. An
		/// explicit /outfile turns on manual naming so a derived name does not replace it;
		/// otherwise any input sets the output path from it.
		/// </summary>
		private void ParseCmdLine()
		{
			bool ArgOutput = false;
			bool ArgInput = false;
			bool MultiOut = false;
			foreach(string arg in args)
			{
				if(arg.IndexOf("/")==0)
				{
					arg.Remove(0,1);
					Match m = ArgRE.Match(arg);
					string s = m.Groups[1].Value.ToLower();
					foreach(object o in SaveControls)
					{
						if((o as Control).Name==s)
						{
							SetCmdLineControlValue(o,m.Groups[2].Value);
						}
					}
					if(s=="outfile")
					{
						ArgOutput=true;
					}
					else if(s=="infile")
					{
						ArgInput=true;
					}
				}
				else
				{
					if(!MultiOut)
					{
						// The first bare path replaces any restored input text; later ones are
						// appended.
						infile.Text = arg;
					}
					else
					{
						infile.Text = infile.Text+"|"+arg;
					}
					ArgInput=true;
					MultiOut=true;
				}
			}
			if(ArgOutput)
			{
				SetCmdLineControlValue(noautofilename,"1");
			}
			if(ArgInput)
				MakeOutFilename();
		}
		/// <summary>
		/// Runs from Load, after the constructor, so /run converts with the final settings before
		/// the user can interact.
		/// </summary>
		private void BatchParameters()
		{
			if(ArgRun)
				RunConversion();
			if(ArgClose && newThread==null)
			{
				Close();
				Application.Exit();
			}
		}
		private void Form1_Load(object sender, System.EventArgs e)
		{
			BatchParameters();
		}

		/// <summary>
		/// Opens the order page through the shell's default handler.
		/// </summary>
		private void pictureBox6_Click(object sender, System.EventArgs e)
		{
			System.Diagnostics.Process.Start(OrderUrl);
		}

		/// <summary>
		/// Allows a copy drop when at least one dragged file has an accepted extension; otherwise
		/// the drop is refused.
		/// </summary>
		private void groupBox2_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			e.Effect = System.Windows.Forms.DragDropEffects.None;
			if(e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
			{
				System.Array files = e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop) as System.Array;
				if(files==null)
					return;
				bool ok = false;
				foreach(string S in files)
				{
					foreach(string ext in InputExts)
						if(Path.GetExtension(S).ToLower()==ext)
						{
							e.Effect = System.Windows.Forms.DragDropEffects.Copy; 
							ok = true;
							break;
						}
					if(ok)break;
				}
			}
		}

		/// <summary>
		/// Keeps only files with accepted extensions and puts them into the input box, replacing
		/// its text and joining several with '|'.
		/// </summary>
		private void groupBox2_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if(e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
			{
				System.Array files = e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop) as System.Array;
				if(files==null)
					return;
				bool Multi = false;
				foreach(string S in files)
				{
					foreach(string ext in InputExts)
						if(Path.GetExtension(S).ToLower()==ext)
						{
							if(!Multi)
							{
								infile.Text = S;
							}
							else
							{
								infile.Text = infile.Text+"|"+S;
							}
							Multi=true;
							break;
						}
				}
			}
		}
		/// <summary>
		/// Returns the format code ProcessInputFile expects: 0 RTF, 1 DOCX, 2 HTML, 3 text, 4 DOC.
		/// Known extensions decide first; other files are sniffed by their first ten characters.
		/// "PK", a ZIP container, means DOCX; a DOCTYPE, HTML or XML prolog means HTML; "{\r" means
		/// RTF; anything else is text. A .txt file starting with "&lt;html&gt;" therefore converts
		/// as HTML.
		/// </summary>
		private int AnalyzeInputFile(string InputFilename)
		{
				string ext=Path.GetExtension(InputFilename).ToLower();
			if(ext==".html" || ext==".htm" || ext==".aspx" || ext==".xml"
				|| ext==".xhtml")
				return 2;
			if(ext==".docx") return 1;
			if (ext == ".doc") return 4;
			try
			{
				using(StreamReader sr = new StreamReader(InputFilename))
				{
					// In files shorter than ten characters the rest of the buffer stays '\0', so
					// the comparisons fail rather than throw.
					char[] B = new char[10];
					sr.Read(B, 0, 10);
					if(B[0]=='P' && B[1]=='K')
						return 1;
				}
			}
			catch{}
			string[] signatures = new string[]
				{
					"<!DOCTYPE",
					"<HTML",
					"<?XML"
				};
			try
			{
				using(StreamReader sr = new StreamReader(InputFilename))
				{
					char[] B = new char[10];
					sr.Read(B, 0, 10);
					string s = new string(B).ToUpper();
					foreach(string sig in signatures)
						if(s.Substring(0,sig.Length).ToUpper()==sig)
							return 2;
				}
			}
			catch{}

			try
			{
				using(StreamReader sr = new StreamReader(InputFilename))
				{
					char[] B = new char[10];
					sr.Read(B, 0, 10);
					if(B[0]=='{' && B[1]=='\\' && B[2]=='r')
						return 0;
				}
			}
			catch{}
			return 3;
		}
		/// <summary>
		/// Dispatches to the converter method for the format code and returns its status, which
		/// ConvertFiles treats as success only when 0; an unknown code returns 1.
		/// </summary>
		private int ProcessInputFile(RenlaZa Conv, int format, string InputFilename, string OutputFilename)
		{
			if(format==0)
			{
				return Conv.RtfToPdfConvertFile(InputFilename, OutputFilename);
			}
			else if(format==1)
                    {
                        return Conv.DocxToPdfConvertFile(InputFilename, OutputFilename);

                    }
                    else if(format==2)
			{
				return Conv.HtmlToPdfConvertFile(InputFilename,OutputFilename);
			}
			else if(format==3)
			{
				return Conv.TextToPdfConvertFile(InputFilename,OutputFilename);
			}
			else if (format == 4)
			{
				return Conv.DocToPdfConvertFile(InputFilename, OutputFilename);
			}
			return 1; 
		}
		/// <summary>
		/// Shows or hides the four option groups and fixes the window at 230 pixels high when
		/// collapsed, or at SavedHeight when expanded. Setting minimum, maximum and size to the
		/// same value keeps the user from resizing. The groups are hidden before the resize and
		/// shown again after it.
		/// </summary>
		private void ChangedExpert()
		{
			int h = expert.Checked?SavedHeight:230;
			int w = Width;
			button2.Text = expert.Checked?"▲ Hide details":"▼ Show details";
			groupBox1.Visible=false;
			groupBox3.Visible=false;
			groupBox4.Visible=false;
			groupBox5.Visible=false;

			System.Drawing.Size sz = new System.Drawing.Size(w,h);
			MaximumSize=sz;
			MinimumSize=sz;
			Size=sz;

			groupBox1.Visible=expert.Checked;
			groupBox3.Visible=expert.Checked;
			groupBox4.Visible=expert.Checked;
			groupBox5.Visible=expert.Checked;
		}
		/// <summary>
		/// Calls the visibility handlers directly, so dependent controls follow values set in code
		/// even when a value did not change and no event fired. DoEvents then lets the resize and
		/// visibility changes paint.
		/// </summary>
		private void ProcessSettings()
		{
			ChangedExpert();
			noautofontcolor_CheckedChanged(null,null);
			noautofontsize_CheckedChanged(null,null);
			tablestotext_CheckedChanged(null,null);
			wmpage_SelectedIndexChanged(null,null);
			watermark_CheckedChanged(null,null);
			Application.DoEvents();
		}
		/// <summary>
		/// Defines what is persisted, reset and settable by switch; a control must be added here to
		/// take part, and its Name serves as registry value, XML element and switch name at once.
		/// </summary>
		private void PrepareControlRefs()
		{
			SaveControls.Add(infile);
			SaveControls.Add(outfile);
			SaveControls.Add(expert);
			SaveControls.Add(noautofilename);
			SaveControls.Add(noshellopen);
			SaveControls.Add(fontsdetect);
			SaveControls.Add(fontscustomdir);
			SaveControls.Add(notextcompression);
			SaveControls.Add(noautofontcolor);
			SaveControls.Add(fontcolor);
			SaveControls.Add(fontface);
			SaveControls.Add(fontfacecustom);
			SaveControls.Add(noautofontsize);
			SaveControls.Add(fontsize);
			SaveControls.Add(imgquality);
			SaveControls.Add(textalign);
			SaveControls.Add(marginbottomvalue);
			SaveControls.Add(marginleftvalue);
			SaveControls.Add(marginrightvalue);
			SaveControls.Add(margintopvalue);
			SaveControls.Add(pagemarginbottom);
			SaveControls.Add(pagemarginleft);
			SaveControls.Add(pagemarginright);
			SaveControls.Add(pagemargintop);
			SaveControls.Add(pagenumformat);
			SaveControls.Add(pageorientation);
			SaveControls.Add(pagesize);
			SaveControls.Add(pagewidth);
			SaveControls.Add(pageheight);
			SaveControls.Add(watermark);
			SaveControls.Add(wmfile);
			SaveControls.Add(wmpagecustom);
			SaveControls.Add(wmpage);
			SaveControls.Add(wmtop);
			SaveControls.Add(wmleft);
			SaveControls.Add(wmunit);
			SaveControls.Add(wmheight);
			SaveControls.Add(wmwidth);
			SaveControls.Add(wmtransparency);
		}

		/// <summary>
		/// The label's ForeColor is the stored font colour; ApplySettings uses it only when the
		/// custom colour box is checked.
		/// </summary>
		private void fontcolor_Click(object sender, System.EventArgs e)
		{
			if(colorDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				fontcolor.ForeColor = colorDialog1.Color;
		}

		/// <summary>
		/// Index 1 is "Custom directory"; only then are the folder box and its browse button shown.
		/// </summary>
		private void fontsdetect_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			fontscustomdir.Visible = fontscustomdirbutton.Visible = fontsdetect.SelectedIndex==1;
		}

		/// <summary>
		/// Index 0 is Auto; the value box shows for inches (1) or millimetres (2). The other three
		/// margins follow the same pattern.
		/// </summary>
		private void pagemarginright_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			marginrightvalue.Visible = pagemarginright.SelectedIndex>0;
		}

		private void pagemargintop_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			margintopvalue.Visible = pagemargintop.SelectedIndex>0;
		}

		private void pagemarginleft_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			marginleftvalue.Visible = pagemarginleft.SelectedIndex>0;
		}

		private void pagemarginbottom_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			marginbottomvalue.Visible = pagemarginbottom.SelectedIndex>0;
		}

		/// <summary>
		/// Indices 14 and 15 are custom sizes in inches and millimetres, the only ones that need
		/// width and height.
		/// </summary>
		private void pagesize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			pageheight.Visible = pagewidth.Visible = pagesize.SelectedIndex>13;
		}

		/// <summary>
		/// Index 6 is the custom face, read from fontfacecustom by ApplySettings.
		/// </summary>
		private void fontface_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			fontfacecustom.Visible = fontface.SelectedIndex==6;
		}

		private void noautofontcolor_CheckedChanged(object sender, System.EventArgs e)
		{
			fontcolor.Visible = noautofontcolor.Checked;
		}

		private void noautofontsize_CheckedChanged(object sender, System.EventArgs e)
		{
			fontsize.Visible=noautofontsize.Checked;
		}

		private void fontscustomdirbutton_Click(object sender, System.EventArgs e)
		{

			if(folderBrowserDialog1.ShowDialog()==DialogResult.OK)
			{
				string x = folderBrowserDialog1.SelectedPath;
				fontscustomdir.Text = x;
			}
		}

		private void tablestotext_CheckedChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Index 4 is the custom page list; its box shows only while watermarks are on.
		/// </summary>
		private void wmpage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			wmpagecustom.Visible=wmpage.SelectedIndex==4 && watermark.Checked;
		}

		/// <summary>
		/// Every watermark control shows only while the option is checked; the custom page box also
		/// needs index 4.
		/// </summary>
		private void watermark_CheckedChanged(object sender, System.EventArgs e)
		{
			wmpagecustom.Visible=wmpage.SelectedIndex==4 && watermark.Checked;
			wmfile.Visible=watermark.Checked;
			wmpage.Visible=watermark.Checked;
			wmtop.Visible=watermark.Checked;
			wmleft.Visible=watermark.Checked;
			wmunit.Visible=watermark.Checked;
			wmheight.Visible=watermark.Checked;
			wmwidth.Visible=watermark.Checked;
			wmtransparency.Visible=watermark.Checked;
			button7.Visible=watermark.Checked;
			label15.Visible=watermark.Checked;
			label16.Visible=watermark.Checked;
			label17.Visible=watermark.Checked;
			label18.Visible=watermark.Checked;
			label19.Visible=watermark.Checked;
		}
		private int ApplyHexValue(string v, string ParamName, ref int result)
		{
			int c=0;
			try
			{
				c = Convert.ToInt32(v,16);
			}
			catch
			{
				SetText("Error while applying "+ParamName+": "+v+" is not a valid hexadecimal numeric");
				result--;
			}
			return c;
		}
		/// <summary>
		/// The parse helpers share one contract: on bad text they report the parameter name,
		/// decrement the shared result and return 0. ApplySettings can therefore collect several
		/// errors before the caller aborts.
		/// </summary>
		private int ApplyIntValue(string v, string ParamName, ref int result)
		{
			int c=0;
			try
			{
				c = Convert.ToInt32(v);
			}
			catch
			{
				SetText("Error while applying "+ParamName+": "+v+" is not a valid integer numeric");
				result--;
			}
			return c;
		}
		/// <summary>
		/// Convert.ToSingle follows the current culture, so "1.5" or "1,5" is needed depending on
		/// its decimal separator.
		/// </summary>
		private float ApplyFloatValue(string v, string ParamName, ref int result)
		{
			float c=0;
			try
			{
				c = Convert.ToSingle(v);
			}
			catch
			{
				SetText("Error while applying "+ParamName+": \""+v+"\" is not a valid floating point numeric");
				result--;
			}
			return c;
		}
		/// <summary>
		/// Combo index 0 is automatic, 1 inches and 2 millimetres. Returns 0, or -1 when the value
		/// box does not parse, with the message naming the box in capitals, such as
		/// MARGINRIGHTVALUE.
		/// </summary>
		private int ApplySettingsMargin(RenlaZa.PageSetting.Margins ourmargin, ComboBox pagemargin, TextBox marginvalue)
		{
			int result = 0;
			switch(pagemargin.SelectedIndex)
			{
				case 0:
					ourmargin.Auto();
					break;
				case 1:
					ourmargin.Inch(ApplyFloatValue(marginvalue.Text,marginvalue.Name.ToUpper(),ref result));
					break;
				case 2:
					ourmargin.Mm(ApplyFloatValue(marginvalue.Text,marginvalue.Name.ToUpper(),ref result));
					break;
			}
			return result;
		}

		private int BlendWithWhite(int channel, int alpha)
		{
			int x=255-alpha+channel*alpha/255;
			if(x>255)
				return 255;
			if(x<0)
				return 0;
			return x;
		}
		/// <summary>
		/// Copies every option from the form onto the converter before each file and returns 0 or a
		/// negative count of problems; any negative value makes ConvertFiles stop. Font colour and
		/// size are set only when their custom checkboxes are on.
		/// </summary>
		private int ApplySettings(RenlaZa Conv, string OurExtension, string OutputFilename)        {
			int result = 0;

			result+=ApplySettingsMargin(Conv.PageSettings.MarginRight,pagemarginright,marginrightvalue);
			result+=ApplySettingsMargin(Conv.PageSettings.MarginTop,pagemargintop,margintopvalue);
			result+=ApplySettingsMargin(Conv.PageSettings.MarginLeft,pagemarginleft,marginleftvalue);
			result+=ApplySettingsMargin(Conv.PageSettings.MarginBottom,pagemarginbottom,marginbottomvalue);

			Conv.PageSettings.Numbering.Text = pagenumformat.Text;
			switch(pageorientation.SelectedIndex)
			{
				case 0:
					Conv.PageSettings.Orientation = RenlaZa.PageSetting.Orientations.poAuto;
					break;
				case 1:
					Conv.PageSettings.Orientation = RenlaZa.PageSetting.Orientations.poPortrait;
					break;
				case 2:
					Conv.PageSettings.Orientation = RenlaZa.PageSetting.Orientations.poLandscape;
					break;
			}
			switch(pagesize.SelectedIndex)
			{
				case 0:
					Conv.PageSettings.Size.Auto();
					break;
				case 1:
					Conv.PageSettings.Size.A3();
					break;
				case 2:
					Conv.PageSettings.Size.A4();
					break;
				case 3:
					Conv.PageSettings.Size.A5();
					break;
				case 4:
					Conv.PageSettings.Size.A6();
					break;
				case 5:
					Conv.PageSettings.Size.B5Iso();
					break;
				case 6:
					Conv.PageSettings.Size.B5Jis();
					break;
				case 7:
					Conv.PageSettings.Size.B6();
					break;
				case 8:
					Conv.PageSettings.Size.Executive();
					break;
				case 9:
					Conv.PageSettings.Size.Folio();
					break;
				case 10:
					Conv.PageSettings.Size.Legal();
					break;
				case 11:
					Conv.PageSettings.Size.Letter();
					break;
				case 12:
					Conv.PageSettings.Size.Oficio2();
					break;
				case 13:
					Conv.PageSettings.Size.Statement();
					break;
				case 14:
					// Custom width and height come from the two text boxes, in inches here and in
					// millimetres in the next case.
					float x=ApplyFloatValue(pagewidth.Text,"PAGEWIDTH",ref result);
					float y=ApplyFloatValue(pageheight.Text,"PAGEHEIGHT",ref result);
					Conv.PageSettings.Size.Width.Inch = x;
					Conv.PageSettings.Size.Height.Inch = y;
					break;
				case 15:
					float x2=ApplyFloatValue(pagewidth.Text,"PAGEWIDTH",ref result);
					float y2=ApplyFloatValue(pageheight.Text,"PAGEHEIGHT",ref result);
					Conv.PageSettings.Size.Width.Mm = x2;
					Conv.PageSettings.Size.Height.Mm = y2;
					break;
			}

			Conv.PdfSettings.Compression = !notextcompression.Checked;

			if(noautofontcolor.Checked)
				Conv.TextSettings.FontColor = fontcolor.ForeColor;
			switch(fontface.SelectedIndex)
			{
				case 0:
					Conv.TextSettings.FontFace.Auto();
					break;
				case 1:
					Conv.TextSettings.FontFace.Courier();
					break;
				case 2:
					Conv.TextSettings.FontFace.Helvetica();
					break;
				case 3:
					Conv.TextSettings.FontFace.Symbol();
					break;
				case 4:
					Conv.TextSettings.FontFace.TimesNewRoman();
					break;
				case 5:
					Conv.TextSettings.FontFace.ZapfDingbats();
					break;
				case 6:
					Conv.TextSettings.FontFace.Custom(fontfacecustom.Text);
					break;
			}

			if(noautofontsize.Checked)
				Conv.TextSettings.FontSize=(int)fontsize.Value;


			Conv.PdfSettings.JpegQuality =  (int)imgquality.Value;
			switch(textalign.SelectedIndex)
			{
				case 0:
					Conv.TextSettings.Aligment.Auto();
					break;
				case 1:
					Conv.TextSettings.Aligment.Left();
					break;
				case 2:
					Conv.TextSettings.Aligment.Center();
					break;
				case 3:
					Conv.TextSettings.Aligment.Right();
					break;
				case 4:
					Conv.TextSettings.Aligment.Justify();
					break;
			}



			// The converter is reused across files, so earlier watermarks are cleared before at
			// most one is added.
			Conv.WaterMarks.Clear();

			if(watermark.Checked)
			{
				// A missing or unloadable watermark file sets the result to -1; the default
				// watermark object is still configured, but ConvertFiles stops before converting.
				if(wmfile.Text.Length==0)
				{
					SetText("Please specify watermark file path!");
					result=-1;
				}
				RenlaZa.WaterMark NewWM = new RenlaZa.WaterMark();
				try
				{
					NewWM = new RenlaZa.WaterMark(wmfile.Text);
				}
				catch
				{
					SetText("Unable to load watermark file: "+wmfile.Text);
					result=-1;
				}
				switch(wmpage.SelectedIndex)
				{
					case 0:
						NewWM.SelectedPagesPreset = RenlaZa.WaterMark.PagesPreset.prAll;
						break;
					case 1:
						NewWM.SelectedPagesPreset = RenlaZa.WaterMark.PagesPreset.prEven;
						break;
					case 2:
						NewWM.SelectedPagesPreset = RenlaZa.WaterMark.PagesPreset.prOdd;
						break;
					case 3:
						NewWM.SelectedPagesPreset = RenlaZa.WaterMark.PagesPreset.prOddNoFirst;
						break;
                
					case 4:
						// The custom list is comma separated: "1,3,5" gives pages 1, 3 and 5. Each
						// unreadable entry counts as one error and becomes 0.
						string[] S = wmpagecustom.Text.Split(',');
						int[] I = new int[S.Length];
						for(int i=0;i<S.Length;i++)
							I[i]=ApplyIntValue(S[i],"WMPAGECUSTOM",ref result);
						NewWM.SelectedPages = I;
						break;
				}
				float x = ApplyFloatValue(wmleft.Text,"WMLEFT",ref result);
				float y = ApplyFloatValue(wmtop.Text,"WMTOP",ref result);
				float dx = ApplyFloatValue(wmwidth.Text,"WMWIDTH",ref result);
				float dy = ApplyFloatValue(wmheight.Text,"WMHEIGHT",ref result);
				// One unit chosen by wmunit (0 pixels, 1 inches, 2 mm) applies to position and
				// size together.
				switch(wmunit.SelectedIndex)
				{
					case 0:
						NewWM.PosX.Pix = x;
						NewWM.PosY.Pix = y;
						NewWM.PosDX.Pix = dx;
						NewWM.PosDY.Pix = dy;
						break;
					case 1:
						NewWM.PosX.Inch = x;
						NewWM.PosY.Inch = y;
						NewWM.PosDX.Inch = dx;
						NewWM.PosDY.Inch = dy;
						break;
					case 2:
						NewWM.PosX.Mm = x;
						NewWM.PosY.Mm = y;
						NewWM.PosDX.Mm = dx;
						NewWM.PosDY.Mm = dy;
						break;
				}
				NewWM.Transparency = (int)wmtransparency.Value;
				Conv.WaterMarks.Add(NewWM);
			}
			return result;
		}

		/// <summary>
		/// Clicking the status bar opens the log of every message passed to SetText.
		/// </summary>
		private void statusBar1_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
			Log.Show();
		}

		/// <summary>
		/// Picks the watermark image; the filter lists the accepted image extensions.
		/// </summary>
		private void button7_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			openFileDialog1.Filter = "Image files (JPEG, PNG, GIF, BMP, TIFF) |*.JPEG;*.JPE;*.JPG;*.PNG;*.GIF;*.BMP;*.TIFF";
			openFileDialog1.FilterIndex = 2 ;
			openFileDialog1.RestoreDirectory = true;

			if(openFileDialog1.ShowDialog() == DialogResult.OK)
				wmfile.Text = openFileDialog1.FileName;
		}

		/// <summary>
		/// Each time the pointer enters, a new tooltip shows the page-number placeholder example
		/// for two seconds at the box's corner.
		/// </summary>
		private void pagenumformat_MouseEnter(object sender, System.EventArgs e)
		{
			TextBox a = (TextBox)sender;
			int milliseconds = 2000;
			ToolTip m_tool_tip = new ToolTip();
			m_tool_tip.Show("Example: \"Page {page} of {numpages}\"", a,0,0, milliseconds);
		}

        /// <summary>
        /// Designer layout: creates the controls, wires their events and fixes the window at 645 by
        /// 650, which SavedHeight then records. The order of combo items here defines the indices
        /// that ApplySettings and the visibility handlers switch on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.infile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.outfile = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button6 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.button2 = new System.Windows.Forms.Button();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.fontscustomdirbutton = new System.Windows.Forms.Button();
            this.fontscustomdir = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.fontsdetect = new System.Windows.Forms.ComboBox();
            this.noshellopen = new System.Windows.Forms.CheckBox();
            this.expert = new System.Windows.Forms.CheckBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button4 = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.noautofilename = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pageheight = new System.Windows.Forms.TextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.pagewidth = new System.Windows.Forms.TextBox();
            this.pagesize = new System.Windows.Forms.ComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.pageorientation = new System.Windows.Forms.ComboBox();
            this.label12 = new System.Windows.Forms.Label();
            this.pagenumformat = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.marginbottomvalue = new System.Windows.Forms.TextBox();
            this.pagemarginbottom = new System.Windows.Forms.ComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.marginleftvalue = new System.Windows.Forms.TextBox();
            this.pagemarginleft = new System.Windows.Forms.ComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.margintopvalue = new System.Windows.Forms.TextBox();
            this.pagemargintop = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.marginrightvalue = new System.Windows.Forms.TextBox();
            this.pagemarginright = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.noautofontsize = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.textalign = new System.Windows.Forms.ComboBox();
            this.imgquality = new System.Windows.Forms.NumericUpDown();
            this.fontsize = new System.Windows.Forms.NumericUpDown();
            this.fontfacecustom = new System.Windows.Forms.TextBox();
            this.fontface = new System.Windows.Forms.ComboBox();
            this.fontcolor = new System.Windows.Forms.Label();
            this.noautofontcolor = new System.Windows.Forms.CheckBox();
            this.notextcompression = new System.Windows.Forms.CheckBox();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.wmtransparency = new System.Windows.Forms.NumericUpDown();
            this.wmheight = new System.Windows.Forms.TextBox();
            this.wmwidth = new System.Windows.Forms.TextBox();
            this.wmtop = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.wmleft = new System.Windows.Forms.TextBox();
            this.wmunit = new System.Windows.Forms.ComboBox();
            this.label15 = new System.Windows.Forms.Label();
            this.wmpagecustom = new System.Windows.Forms.TextBox();
            this.wmpage = new System.Windows.Forms.ComboBox();
            this.button7 = new System.Windows.Forms.Button();
            this.wmfile = new System.Windows.Forms.TextBox();
            this.watermark = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgquality)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fontsize)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wmtransparency)).BeginInit();
            this.SuspendLayout();
            // 
            // infile
            // 
            this.infile.Location = new System.Drawing.Point(80, 20);
            this.infile.Name = "infile";
            this.infile.Size = new System.Drawing.Size(512, 20);
            this.infile.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(80, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(296, 16);
            this.label1.TabIndex = 10;
            this.label1.Text = "..";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(80, 76);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(240, 16);
            this.label2.TabIndex = 8;
            this.label2.Text = "PDF file path:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // outfile
            // 
            this.outfile.Location = new System.Drawing.Point(80, 100);
            this.outfile.Name = "outfile";
            this.outfile.Size = new System.Drawing.Size(512, 20);
            this.outfile.TabIndex = 3;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button1.Location = new System.Drawing.Point(424, 129);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(96, 24);
            this.button1.TabIndex = 4;
            this.button1.Text = "Convert";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(598, 20);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(24, 23);
            this.button5.TabIndex = 0;
            this.button5.Text = "..";
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(598, 100);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(24, 23);
            this.button6.TabIndex = 2;
            this.button6.Text = "..";
            this.button6.Click += new System.EventHandler(this.button6_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(8, 76);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(8, 4);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(64, 64);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 19;
            this.pictureBox2.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "");
            this.imageList1.Images.SetKeyName(1, "");
            // 
            // button2
            // 
            this.button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.button2.Location = new System.Drawing.Point(80, 129);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(96, 24);
            this.button2.TabIndex = 26;
            this.button2.Text = "Show details";
            this.button2.Click += new System.EventHandler(this.button2_Click_2);
            // 
            // pictureBox6
            // 
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(526, 129);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(96, 24);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox6.TabIndex = 28;
            this.pictureBox6.TabStop = false;
            this.pictureBox6.Click += new System.EventHandler(this.pictureBox6_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.fontscustomdirbutton);
            this.groupBox1.Controls.Add(this.fontscustomdir);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.fontsdetect);
            this.groupBox1.Controls.Add(this.noshellopen);
            this.groupBox1.Location = new System.Drawing.Point(8, 162);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(304, 104);
            this.groupBox1.TabIndex = 29;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "General";
            // 
            // fontscustomdirbutton
            // 
            this.fontscustomdirbutton.Location = new System.Drawing.Point(272, 72);
            this.fontscustomdirbutton.Name = "fontscustomdirbutton";
            this.fontscustomdirbutton.Size = new System.Drawing.Size(24, 24);
            this.fontscustomdirbutton.TabIndex = 5;
            this.fontscustomdirbutton.Text = "..";
            this.fontscustomdirbutton.Click += new System.EventHandler(this.fontscustomdirbutton_Click);
            // 
            // fontscustomdir
            // 
            this.fontscustomdir.Location = new System.Drawing.Point(8, 72);
            this.fontscustomdir.Name = "fontscustomdir";
            this.fontscustomdir.Size = new System.Drawing.Size(256, 20);
            this.fontscustomdir.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(8, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "Detect fonts directory:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // fontsdetect
            // 
            this.fontsdetect.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontsdetect.Items.AddRange(new object[] {
            "Auto",
            "Custom directory",
            "Don\'t detect"});
            this.fontsdetect.Location = new System.Drawing.Point(144, 40);
            this.fontsdetect.Name = "fontsdetect";
            this.fontsdetect.Size = new System.Drawing.Size(120, 21);
            this.fontsdetect.TabIndex = 2;
            this.fontsdetect.SelectedIndexChanged += new System.EventHandler(this.fontsdetect_SelectedIndexChanged);
            // 
            // noshellopen
            // 
            this.noshellopen.Location = new System.Drawing.Point(8, 16);
            this.noshellopen.Name = "noshellopen";
            this.noshellopen.Size = new System.Drawing.Size(292, 24);
            this.noshellopen.TabIndex = 1;
            this.noshellopen.Text = "Don\'t open PDF after conversion (/NoShellOpen)";
            // 
            // expert
            // 
            this.expert.Location = new System.Drawing.Point(256, 121);
            this.expert.Name = "expert";
            this.expert.Size = new System.Drawing.Size(120, 32);
            this.expert.TabIndex = 31;
            this.expert.Text = "I am an invisible control";
            this.expert.Visible = false;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(8, 546);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(144, 24);
            this.button3.TabIndex = 33;
            this.button3.Text = "Reset to default settings";
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(158, 546);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(144, 24);
            this.button4.TabIndex = 34;
            this.button4.Text = "Reset";
            this.button4.Click += new System.EventHandler(this.button4_Click_1);
            // 
            // statusBar1
            // 
            this.statusBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.statusBar1.Location = new System.Drawing.Point(0, 587);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
            this.statusBarPanel1});
            this.statusBar1.ShowPanels = true;
            this.statusBar1.Size = new System.Drawing.Size(629, 24);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 35;
            this.statusBar1.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBar1_PanelClick);
            // 
            // statusBarPanel1
            // 
            this.statusBarPanel1.Name = "statusBarPanel1";
            this.statusBarPanel1.Width = 640;
            // 
            // noautofilename
            // 
            this.noautofilename.Location = new System.Drawing.Point(80, 44);
            this.noautofilename.Name = "noautofilename";
            this.noautofilename.Size = new System.Drawing.Size(432, 24);
            this.noautofilename.TabIndex = 36;
            this.noautofilename.Text = "Enter output filename manually (/NoAutoFilename)";
            // 
            // groupBox3
            // 
            this.groupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox3.Controls.Add(this.pageheight);
            this.groupBox3.Controls.Add(this.label14);
            this.groupBox3.Controls.Add(this.pagewidth);
            this.groupBox3.Controls.Add(this.pagesize);
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.pageorientation);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.pagenumformat);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.marginbottomvalue);
            this.groupBox3.Controls.Add(this.pagemarginbottom);
            this.groupBox3.Controls.Add(this.label10);
            this.groupBox3.Controls.Add(this.marginleftvalue);
            this.groupBox3.Controls.Add(this.pagemarginleft);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.margintopvalue);
            this.groupBox3.Controls.Add(this.pagemargintop);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.marginrightvalue);
            this.groupBox3.Controls.Add(this.pagemarginright);
            this.groupBox3.Location = new System.Drawing.Point(8, 272);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(304, 240);
            this.groupBox3.TabIndex = 37;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Page";
            // 
            // pageheight
            // 
            this.pageheight.Location = new System.Drawing.Point(232, 208);
            this.pageheight.Name = "pageheight";
            this.pageheight.Size = new System.Drawing.Size(32, 20);
            this.pageheight.TabIndex = 32;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(8, 208);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(64, 23);
            this.label14.TabIndex = 31;
            this.label14.Text = "Page size:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pagewidth
            // 
            this.pagewidth.Location = new System.Drawing.Point(192, 208);
            this.pagewidth.Name = "pagewidth";
            this.pagewidth.Size = new System.Drawing.Size(32, 20);
            this.pagewidth.TabIndex = 30;
            // 
            // pagesize
            // 
            this.pagesize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pagesize.Items.AddRange(new object[] {
            "Auto",
            "A3",
            "A4",
            "A5",
            "A6",
            "B5Iso",
            "B5Jis",
            "B6",
            "Executive",
            "Folio",
            "Legal",
            "Letter",
            "Oficio2",
            "Statement",
            "Specify in inches:",
            "Specify in mm:"});
            this.pagesize.Location = new System.Drawing.Point(72, 208);
            this.pagesize.Name = "pagesize";
            this.pagesize.Size = new System.Drawing.Size(112, 21);
            this.pagesize.TabIndex = 29;
            this.pagesize.SelectedIndexChanged += new System.EventHandler(this.pagesize_SelectedIndexChanged);
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(8, 176);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(96, 23);
            this.label13.TabIndex = 28;
            this.label13.Text = "Page orientation:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pageorientation
            // 
            this.pageorientation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pageorientation.Items.AddRange(new object[] {
            "Auto",
            "Portrait",
            "Landscape"});
            this.pageorientation.Location = new System.Drawing.Point(120, 176);
            this.pageorientation.Name = "pageorientation";
            this.pageorientation.Size = new System.Drawing.Size(144, 21);
            this.pageorientation.TabIndex = 27;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(8, 144);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(112, 23);
            this.label12.TabIndex = 26;
            this.label12.Text = "Page numbers string:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pagenumformat
            // 
            this.pagenumformat.Location = new System.Drawing.Point(120, 144);
            this.pagenumformat.Name = "pagenumformat";
            this.pagenumformat.Size = new System.Drawing.Size(144, 20);
            this.pagenumformat.TabIndex = 25;
            this.pagenumformat.MouseEnter += new System.EventHandler(this.pagenumformat_MouseEnter);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(8, 112);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(80, 23);
            this.label11.TabIndex = 24;
            this.label11.Text = "Margin bottom:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // marginbottomvalue
            // 
            this.marginbottomvalue.Location = new System.Drawing.Point(216, 112);
            this.marginbottomvalue.Name = "marginbottomvalue";
            this.marginbottomvalue.Size = new System.Drawing.Size(48, 20);
            this.marginbottomvalue.TabIndex = 23;
            // 
            // pagemarginbottom
            // 
            this.pagemarginbottom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pagemarginbottom.Items.AddRange(new object[] {
            "Auto",
            "Specify in inches:",
            "Specify in mm:"});
            this.pagemarginbottom.Location = new System.Drawing.Point(96, 112);
            this.pagemarginbottom.Name = "pagemarginbottom";
            this.pagemarginbottom.Size = new System.Drawing.Size(112, 21);
            this.pagemarginbottom.TabIndex = 22;
            this.pagemarginbottom.SelectedIndexChanged += new System.EventHandler(this.pagemarginbottom_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(8, 80);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(80, 23);
            this.label10.TabIndex = 21;
            this.label10.Text = "Margin left:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // marginleftvalue
            // 
            this.marginleftvalue.Location = new System.Drawing.Point(216, 80);
            this.marginleftvalue.Name = "marginleftvalue";
            this.marginleftvalue.Size = new System.Drawing.Size(48, 20);
            this.marginleftvalue.TabIndex = 20;
            // 
            // pagemarginleft
            // 
            this.pagemarginleft.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pagemarginleft.Items.AddRange(new object[] {
            "Auto",
            "Specify in inches:",
            "Specify in mm:"});
            this.pagemarginleft.Location = new System.Drawing.Point(96, 80);
            this.pagemarginleft.Name = "pagemarginleft";
            this.pagemarginleft.Size = new System.Drawing.Size(112, 21);
            this.pagemarginleft.TabIndex = 19;
            this.pagemarginleft.SelectedIndexChanged += new System.EventHandler(this.pagemarginleft_SelectedIndexChanged);
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(8, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 23);
            this.label9.TabIndex = 18;
            this.label9.Text = "Margin top:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // margintopvalue
            // 
            this.margintopvalue.Location = new System.Drawing.Point(216, 48);
            this.margintopvalue.Name = "margintopvalue";
            this.margintopvalue.Size = new System.Drawing.Size(48, 20);
            this.margintopvalue.TabIndex = 17;
            // 
            // pagemargintop
            // 
            this.pagemargintop.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pagemargintop.Items.AddRange(new object[] {
            "Auto",
            "Specify in inches:",
            "Specify in mm:"});
            this.pagemargintop.Location = new System.Drawing.Point(96, 48);
            this.pagemargintop.Name = "pagemargintop";
            this.pagemargintop.Size = new System.Drawing.Size(112, 21);
            this.pagemargintop.TabIndex = 16;
            this.pagemargintop.SelectedIndexChanged += new System.EventHandler(this.pagemargintop_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 16);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(80, 23);
            this.label8.TabIndex = 15;
            this.label8.Text = "Margin right:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // marginrightvalue
            // 
            this.marginrightvalue.Location = new System.Drawing.Point(216, 16);
            this.marginrightvalue.Name = "marginrightvalue";
            this.marginrightvalue.Size = new System.Drawing.Size(48, 20);
            this.marginrightvalue.TabIndex = 14;
            // 
            // pagemarginright
            // 
            this.pagemarginright.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pagemarginright.Items.AddRange(new object[] {
            "Auto",
            "Specify in inches:",
            "Specify in mm:"});
            this.pagemarginright.Location = new System.Drawing.Point(96, 16);
            this.pagemarginright.Name = "pagemarginright";
            this.pagemarginright.Size = new System.Drawing.Size(112, 21);
            this.pagemarginright.TabIndex = 13;
            this.pagemarginright.SelectedIndexChanged += new System.EventHandler(this.pagemarginright_SelectedIndexChanged);
            // 
            // groupBox4
            // 
            this.groupBox4.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox4.Controls.Add(this.noautofontsize);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.textalign);
            this.groupBox4.Controls.Add(this.imgquality);
            this.groupBox4.Controls.Add(this.fontsize);
            this.groupBox4.Controls.Add(this.fontfacecustom);
            this.groupBox4.Controls.Add(this.fontface);
            this.groupBox4.Controls.Add(this.fontcolor);
            this.groupBox4.Controls.Add(this.noautofontcolor);
            this.groupBox4.Controls.Add(this.notextcompression);
            this.groupBox4.Location = new System.Drawing.Point(320, 162);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(304, 208);
            this.groupBox4.TabIndex = 38;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Text && images";
            // 
            // noautofontsize
            // 
            this.noautofontsize.Location = new System.Drawing.Point(8, 112);
            this.noautofontsize.Name = "noautofontsize";
            this.noautofontsize.Size = new System.Drawing.Size(136, 24);
            this.noautofontsize.TabIndex = 16;
            this.noautofontsize.Text = "Use custom font size:";
            this.noautofontsize.CheckedChanged += new System.EventHandler(this.noautofontsize_CheckedChanged);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(8, 144);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(120, 23);
            this.label5.TabIndex = 15;
            this.label5.Text = "Image quality (1-100)";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(8, 176);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(104, 23);
            this.label7.TabIndex = 13;
            this.label7.Text = "Text alignment:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 23);
            this.label6.TabIndex = 12;
            this.label6.Text = "Font face:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textalign
            // 
            this.textalign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.textalign.Items.AddRange(new object[] {
            "Auto",
            "Left",
            "Center",
            "Right",
            "Justify"});
            this.textalign.Location = new System.Drawing.Point(152, 176);
            this.textalign.Name = "textalign";
            this.textalign.Size = new System.Drawing.Size(112, 21);
            this.textalign.TabIndex = 11;
            // 
            // imgquality
            // 
            this.imgquality.Location = new System.Drawing.Point(208, 144);
            this.imgquality.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.imgquality.Name = "imgquality";
            this.imgquality.Size = new System.Drawing.Size(56, 20);
            this.imgquality.TabIndex = 10;
            this.imgquality.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // fontsize
            // 
            this.fontsize.Location = new System.Drawing.Point(208, 112);
            this.fontsize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.fontsize.Name = "fontsize";
            this.fontsize.Size = new System.Drawing.Size(56, 20);
            this.fontsize.TabIndex = 8;
            this.fontsize.Value = new decimal(new int[] {
            12,
            0,
            0,
            0});
            // 
            // fontfacecustom
            // 
            this.fontfacecustom.Location = new System.Drawing.Point(184, 80);
            this.fontfacecustom.Name = "fontfacecustom";
            this.fontfacecustom.Size = new System.Drawing.Size(80, 20);
            this.fontfacecustom.TabIndex = 6;
            // 
            // fontface
            // 
            this.fontface.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontface.Items.AddRange(new object[] {
            "Auto",
            "Courier",
            "Helvetica",
            "Symbol",
            "Times New Roman",
            "ZapfDingbats",
            "Custom. Specify:"});
            this.fontface.Location = new System.Drawing.Point(64, 80);
            this.fontface.Name = "fontface";
            this.fontface.Size = new System.Drawing.Size(112, 21);
            this.fontface.TabIndex = 5;
            this.fontface.SelectedIndexChanged += new System.EventHandler(this.fontface_SelectedIndexChanged);
            // 
            // fontcolor
            // 
            this.fontcolor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fontcolor.Location = new System.Drawing.Point(168, 48);
            this.fontcolor.Name = "fontcolor";
            this.fontcolor.Size = new System.Drawing.Size(96, 23);
            this.fontcolor.TabIndex = 2;
            this.fontcolor.Text = "Click here to pick";
            this.fontcolor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.fontcolor.Click += new System.EventHandler(this.fontcolor_Click);
            // 
            // noautofontcolor
            // 
            this.noautofontcolor.Location = new System.Drawing.Point(8, 48);
            this.noautofontcolor.Name = "noautofontcolor";
            this.noautofontcolor.Size = new System.Drawing.Size(136, 24);
            this.noautofontcolor.TabIndex = 1;
            this.noautofontcolor.Text = "Use custom font color:";
            this.noautofontcolor.CheckedChanged += new System.EventHandler(this.noautofontcolor_CheckedChanged);
            // 
            // notextcompression
            // 
            this.notextcompression.Location = new System.Drawing.Point(8, 16);
            this.notextcompression.Name = "notextcompression";
            this.notextcompression.Size = new System.Drawing.Size(208, 24);
            this.notextcompression.TabIndex = 0;
            this.notextcompression.Text = "Don\'t use text compression in PDF";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.label19);
            this.groupBox5.Controls.Add(this.label18);
            this.groupBox5.Controls.Add(this.label17);
            this.groupBox5.Controls.Add(this.wmtransparency);
            this.groupBox5.Controls.Add(this.wmheight);
            this.groupBox5.Controls.Add(this.wmwidth);
            this.groupBox5.Controls.Add(this.wmtop);
            this.groupBox5.Controls.Add(this.label16);
            this.groupBox5.Controls.Add(this.wmleft);
            this.groupBox5.Controls.Add(this.wmunit);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Controls.Add(this.wmpagecustom);
            this.groupBox5.Controls.Add(this.wmpage);
            this.groupBox5.Controls.Add(this.button7);
            this.groupBox5.Controls.Add(this.wmfile);
            this.groupBox5.Controls.Add(this.watermark);
            this.groupBox5.Location = new System.Drawing.Point(320, 376);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(304, 203);
            this.groupBox5.TabIndex = 39;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Watermark";
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(6, 148);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(80, 23);
            this.label19.TabIndex = 42;
            this.label19.Text = "Width, height";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(6, 122);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(88, 23);
            this.label18.TabIndex = 41;
            this.label18.Text = "Left, top:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(6, 174);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(96, 23);
            this.label17.TabIndex = 40;
            this.label17.Text = "Transparency";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // wmtransparency
            // 
            this.wmtransparency.Location = new System.Drawing.Point(122, 174);
            this.wmtransparency.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.wmtransparency.Name = "wmtransparency";
            this.wmtransparency.Size = new System.Drawing.Size(56, 20);
            this.wmtransparency.TabIndex = 39;
            this.wmtransparency.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // wmheight
            // 
            this.wmheight.Location = new System.Drawing.Point(160, 148);
            this.wmheight.Name = "wmheight";
            this.wmheight.Size = new System.Drawing.Size(32, 20);
            this.wmheight.TabIndex = 38;
            // 
            // wmwidth
            // 
            this.wmwidth.Location = new System.Drawing.Point(122, 148);
            this.wmwidth.Name = "wmwidth";
            this.wmwidth.Size = new System.Drawing.Size(32, 20);
            this.wmwidth.TabIndex = 37;
            // 
            // wmtop
            // 
            this.wmtop.Location = new System.Drawing.Point(160, 122);
            this.wmtop.Name = "wmtop";
            this.wmtop.Size = new System.Drawing.Size(32, 20);
            this.wmtop.TabIndex = 36;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(6, 96);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(80, 23);
            this.label16.TabIndex = 35;
            this.label16.Text = "Position unit:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // wmleft
            // 
            this.wmleft.Location = new System.Drawing.Point(122, 122);
            this.wmleft.Name = "wmleft";
            this.wmleft.Size = new System.Drawing.Size(32, 20);
            this.wmleft.TabIndex = 34;
            // 
            // wmunit
            // 
            this.wmunit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wmunit.Items.AddRange(new object[] {
            "Pixels",
            "Inches",
            "mm"});
            this.wmunit.Location = new System.Drawing.Point(122, 101);
            this.wmunit.Name = "wmunit";
            this.wmunit.Size = new System.Drawing.Size(88, 21);
            this.wmunit.TabIndex = 33;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(6, 68);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(112, 23);
            this.label15.TabIndex = 15;
            this.label15.Text = "Place wm on pages:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // wmpagecustom
            // 
            this.wmpagecustom.Location = new System.Drawing.Point(214, 68);
            this.wmpagecustom.Name = "wmpagecustom";
            this.wmpagecustom.Size = new System.Drawing.Size(48, 20);
            this.wmpagecustom.TabIndex = 14;
            // 
            // wmpage
            // 
            this.wmpage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wmpage.Items.AddRange(new object[] {
            "All",
            "Even",
            "Odd",
            "Odd (except 1st)",
            "Custom. Specify:"});
            this.wmpage.Location = new System.Drawing.Point(122, 68);
            this.wmpage.Name = "wmpage";
            this.wmpage.Size = new System.Drawing.Size(88, 21);
            this.wmpage.TabIndex = 13;
            this.wmpage.SelectedIndexChanged += new System.EventHandler(this.wmpage_SelectedIndexChanged);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(272, 42);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(24, 24);
            this.button7.TabIndex = 7;
            this.button7.Text = "..";
            this.button7.Click += new System.EventHandler(this.button7_Click);
            // 
            // wmfile
            // 
            this.wmfile.Location = new System.Drawing.Point(8, 42);
            this.wmfile.Name = "wmfile";
            this.wmfile.Size = new System.Drawing.Size(256, 20);
            this.wmfile.TabIndex = 6;
            // 
            // watermark
            // 
            this.watermark.Location = new System.Drawing.Point(8, 16);
            this.watermark.Name = "watermark";
            this.watermark.Size = new System.Drawing.Size(292, 24);
            this.watermark.TabIndex = 2;
            this.watermark.Text = "Use watermark";
            this.watermark.CheckedChanged += new System.EventHandler(this.watermark_CheckedChanged);
            // 
            // Form1
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(629, 611);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox4);
            this.Controls.Add(this.noautofilename);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.expert);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBox6);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.infile);
            this.Controls.Add(this.outfile);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(645, 650);
            this.MinimumSize = new System.Drawing.Size(645, 650);
            this.Name = "Form1";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.groupBox2_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.groupBox2_DragEnter);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.imgquality)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fontsize)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.wmtransparency)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
	}
}
