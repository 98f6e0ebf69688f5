using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using WinDemoProgram;
using Xunit;

// WinDemoProgram's window (005): these tests show forms, so they run under xvfb-run.
public class WinDemoTests : IDisposable
{
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    const string RegRoot = @"Software\PrivovanSoft\RenlaZa .Net";
    readonly string dir = Path.Combine(Path.GetTempPath(), "windemo-" + Guid.NewGuid().ToString("N"));

    public WinDemoTests() { Directory.CreateDirectory(dir); }

    public void Dispose()
    {
        Registry.CurrentUser.DeleteSubKeyTree(RegRoot + @"\Profile_windemotest", false);
        Directory.Delete(dir, true);
    }

    static T Find<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true)[0];
    static object Call(object o, string method, params object[] args) => o.GetType().GetMethod(method, Private).Invoke(o, args);
    static object Field(object o, string name) => o.GetType().GetField(name, Private).GetValue(o);

    string Write(string name, string text)
    {
        string path = Path.Combine(dir, name);
        File.WriteAllText(path, text);
        return path;
    }

    // Starts the program as a user would and waits for it to close by itself.
    static void RunProgram(params string[] args)
    {
        string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "WinDemoProgram.exe");
        var psi = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
            { UseShellExecute = false };
        using (var p = Process.Start(psi))
        {
            bool exited = p.WaitForExit(60000);
            if (!exited) p.Kill();
            Assert.True(exited, "the program did not close by itself");
           
        }
    }

    [Fact]
    public void WindowOpensWithItsControlsAndPictures()
    {
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave", "/expert:1" }))
        {
            f.Show();
            Application.DoEvents();
            Assert.True(f.Visible);
            Assert.NotNull(f.Icon);
            Assert.NotNull(Find<PictureBox>(f, "pictureBox6").Image);
            Assert.True(Find<GroupBox>(f, "groupBox5").Visible);
            f.Close();
        }
    }

    static string PdfText(string pdf)
    {
        using (var p = Process.Start(new ProcessStartInfo("pdftotext", "\"" + pdf + "\" -") { UseShellExecute = false, RedirectStandardOutput = true }))
            return p.StandardOutput.ReadToEnd();
    }

    // content null: the input is one of tests/data/docx.
    [Theory]
    [InlineData("a.rtf", @"{\rtf1\ansi{\fonttbl{\f0 Times New Roman;}}\f0\fs24 Hello from RTF.\par}", "Hello from RTF.")]
    [InlineData("a.txt", "Hello from text.", "Hello from text.")]
    [InlineData("a.html", "<html><body><p>Hello from HTML.</p></body></html>", "Hello from HTML.")]
    [InlineData("sample.docx", null, "Quarterly Report")]
    [InlineData("sample.doc", null, "First paragraph of the Word document.")]
    public void BatchConvertsToPdfAndCloses(string name, string content, string text)
    {
        string input = content != null ? Write(name, content) : Path.Combine(dir, name), pdf = Path.ChangeExtension(input, ".pdf");
        if (content == null) File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "docx", name), input);
        RunProgram("/infile:" + input, "/outfile:" + pdf, "/batch", "/noshellopen");
        Assert.Contains(text, PdfText(pdf));
    }

    [Fact]
    public void SettingsReachThePdf()
    {
        string input = Write("s.rtf", @"{\rtf1\ansi\f0\fs24 Styled.\par}"), pdf = Path.Combine(dir, "s.pdf");
        RunProgram("/infile:" + input, "/outfile:" + pdf, "/batch", "/noshellopen", "/pagesize:1",
            "/noautofontcolor:1", "/fontcolor:#FF0000", "/noautofontsize:1", "/fontsize:30");
        string raw = File.ReadAllText(pdf);
        Assert.Contains("/MediaBox [0 0 842 1190.7]", raw);
        Assert.Matches(@"1\.000 \.000 \.000 rg\s*/F\d+ 30\.00 Tf", raw);
    }

    [Fact]
    public void MissingInputIsReportedInStatusBarAndLog()
    {
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave", "/noshellopen", "/run", "/infile:" + Path.Combine(dir, "none.rtf") }))
        {
            f.Show();
            Application.DoEvents();
            Assert.Equal("File none.rtf doesn't exist!", Find<StatusBar>(f, "statusBar1").Panels[0].Text);
            var log = (Form2)Field(f, "Log");
            Assert.EndsWith("File none.rtf doesn't exist!", (string)Find<ListBox>(log, "entries").Items[1]);
            Call(f, "statusBar1_PanelClick", null, null);
            Assert.True(log.Visible);
            log.Close();
            Assert.False(log.IsDisposed);
            log.Dispose();
            f.Close();
        }
    }

    [Fact]
    public void SettingsComeBackFromTheRegistry()
    {
        using (var f = new Form1(new[] { "/profile:WinDemoTest", "/noautofontsize:1", "/fontsize:14", "/pagesize:3" }))
        {
            f.Show();
            f.Close();
        }
        using (var f = new Form1(new[] { "/profile:windemotest", "/nosave" }))
        {
            Assert.Equal(14, Find<NumericUpDown>(f, "fontsize").Value);
            Assert.Equal(3, Find<ComboBox>(f, "pagesize").SelectedIndex);
            Assert.True(Find<CheckBox>(f, "noautofontsize").Checked);
        }
    }

    [Fact]
    public void SettingsComeBackFromAnXmlProfile()
    {
        string conf = Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "Mixed")).FullName, "Profile.xml");
        using (var f = new Form1(new[] { "/conffile:" + conf, "/noautofontcolor:1", "/fontcolor:#0000FF", "/imgquality:55" }))
        {
            f.Show();
            f.Close();
        }
        using (var f = new Form1(new[] { "/conffile:" + conf, "/nosave" }))
        {
            Assert.Equal(Color.Blue.ToArgb(), Find<Label>(f, "fontcolor").ForeColor.ToArgb());
            Assert.Equal(55, Find<NumericUpDown>(f, "imgquality").Value);
        }
    }

    [Fact]
    public void ResetButtonsRestoreStartupAndDesignerValues()
    {
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave", "/fontsize:14" }))
        {
            f.Show();
            var size = Find<NumericUpDown>(f, "fontsize");
            size.Value = 20;
            Find<Button>(f, "button4").PerformClick();
            Assert.Equal(14, size.Value);
            Find<Button>(f, "button3").PerformClick();
            Assert.Equal(12, size.Value);
        }
    }

    [Fact]
    public void SwitchesSetControlsFlagsAndTheOutputName()
    {
        using (var f = new Form1(new[] { "/restoredefaults", "/batch", "/INFILE:" + @"C:\Docs\report.docx", "/textalign:2", "/noshellopen", "/wmpage:9" }))
        {
            Assert.True((bool)Field(f, "NoSave") && (bool)Field(f, "ArgRun") && (bool)Field(f, "ArgClose"));
            Assert.Equal(@"C:\Docs\report.docx", Find<TextBox>(f, "infile").Text);
            Assert.Equal(@"C:\Docs\report.pdf", Find<TextBox>(f, "outfile").Text);
            Assert.Equal(2, Find<ComboBox>(f, "textalign").SelectedIndex);
            Assert.Equal(0, Find<ComboBox>(f, "wmpage").SelectedIndex);
            Assert.True(Find<CheckBox>(f, "noshellopen").Checked);
        }
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave", "/outfile:" + @"D:\Out.PDF", "/infile:a.rtf" }))
        {
            Assert.Equal(@"D:\Out.PDF", Find<TextBox>(f, "outfile").Text);
            Assert.True(Find<CheckBox>(f, "noautofilename").Checked);
        }
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave", "a.rtf", "b.txt" }))
        {
            Assert.Equal("a.rtf|b.txt", Find<TextBox>(f, "infile").Text);
            Assert.Equal("a.pdf|b.pdf", Find<TextBox>(f, "outfile").Text);
        }
        using (var f = new Form1(new[] { "/conffile:" + Path.Combine(dir, "Case.XML"), "/nosave" }))
        {
            Assert.Equal(Path.Combine(dir, "Case.XML"), Field(f, "ProfileName"));
        }
    }

    // The save dialog is closed as soon as it shows; its boxes hold the suggested name and folder.
    [Fact]
    public void SaveDialogSuggestsTheInputsNameAndFolder()
    {
        Func<string, string[]> suggest = input =>
        {
            using (var f = new Form1(new[] { "/restoredefaults", "/nosave", "/infile:" + input }))
            using (var timer = new Timer { Interval = 100 })
            {
                string[] shown = null;
                f.Show();
                timer.Tick += (s, e) =>
                {
                    foreach (Form d in Application.OpenForms)
                        if (d != f && d.Visible)
                        {
                            shown = d.Controls.OfType<ComboBox>().Select(c => c.Text).ToArray();
                            d.Close();
                            break;
                        }
                };
                timer.Start();
                Call(f, "button6_Click", null, null);
                return shown;
            }
        };
        Assert.Contains("report", suggest(@"C:\Docs\report.rtf"));
        var named = suggest(Path.Combine(Directory.CreateDirectory(Path.Combine(dir, "my.docs")).FullName, "report"));
        Assert.Contains("report", named);
        Assert.Contains("my.docs", named);
    }

    [Fact]
    public void ColourValuesParseFromSwitchesAndProfiles()
    {
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave" }))
        {
            Assert.Equal(Color.FromArgb(255, 0, 0, 255), Call(f, "ParseColorValue", "#0000FF"));
            Assert.Equal(Color.FromArgb(255, 10, 20, 30), Call(f, "ParseColorValue", "10,20,30"));
            Assert.Equal(Color.FromArgb(128, 10, 20, 30), Call(f, "ParseColorValue", "128,10,20,30"));
            Assert.Equal(Color.Blue.ToArgb(), ((Color)Call(f, "ParseColorValue", Color.Blue.ToArgb().ToString())).ToArgb());
        }
    }

    [Fact]
    public void InputTypeComesFromTheExtensionThenTheContent()
    {
        using (var f = new Form1(new[] { "/restoredefaults", "/nosave" }))
        {
            Func<string, string, object> type = (name, text) => Call(f, "AnalyzeInputFile", Write(name, text));
            Assert.Equal(2, type("a.htm", "{\\rtf1}"));
            Assert.Equal(2, type("a.XHTML", ""));
            Assert.Equal(1, type("a.docx", ""));
            Assert.Equal(4, type("a.doc", ""));
            Assert.Equal(1, type("a.dat", "PK\u0003\u0004"));
            Assert.Equal(2, type("b.dat", "<!doctype html>"));
            Assert.Equal(2, type("c.dat", "<html><body>"));
            Assert.Equal(0, type("d.dat", "{\\rtf1 x}"));
            Assert.Equal(3, type("e.rtf", "plain words"));
        }
    }
}
