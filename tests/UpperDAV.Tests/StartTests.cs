using System;
using System.IO;
using System.Windows.Forms;
using WindowsApplication1;
using Xunit;

namespace UpperDAV.Tests
{
    public class StartTests
    {
        [Fact]
        public void OnTrialShowsFirstAndClosingItLeavesTheMainWindowOpen()
        {
            Form1 form = new Form1();
            bool trialClosed = false;
            bool shownAfterTrial = false;
            form.Shown += delegate { shownAfterTrial = trialClosed; };
            CloseTheTrialThen(delegate { trialClosed = true; }, delegate (Form shown) { });

            Application.Run(form);

            Assert.True(shownAfterTrial);
        }

        // Clicks OnTrial's 閉じる and calls trialClosed, then hands the main window to whenShown and closes it
        // (FormClosed runs).
        static void CloseTheTrialThen(Action trialClosed, Action<Form> whenShown)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if ((open is OnTrial) && open.Visible)
                    {
                        ((Button)open.Controls.Find("ok", true)[0]).PerformClick();
                        trialClosed();
                        return;
                    }
                }
                timer.Stop();
                Form form = Application.OpenForms[0];
                whenShown(form);
                form.Close();
            };
            timer.Start();
        }

        static string TextOf(Form form, string name)
        {
            return (form.Controls.Find(name, true)[0].Text);
        }

        // Keeps what the main window shows at its start, then goes up a folder and opens the test site.
        static void ReadTheStartThenGoUp()
        {
            CloseTheTrialThen(delegate { }, delegate (Form form)
            {
                AppDomain.CurrentDomain.SetData("dir", TextOf(form, "localpath"));
                AppDomain.CurrentDomain.SetData("site", TextOf(form, "sitelist"));
                ((Button)form.Controls.Find("localup", true)[0]).PerformClick();
                Dav.UseSite(Dav.Url);
                AppDomain.CurrentDomain.SetData("up", TextOf(form, "localpath"));
            });
        }

        // Starts UpperDAV.exe as a user does, in a domain of its own: its Main, its UpperDAV.exe.config.
        static AppDomain RunTheProgram(CrossAppDomainDelegate drive)
        {
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = Path.Combine(setup.ApplicationBase, "UpperDAV.exe.config");
            AppDomain domain = AppDomain.CreateDomain("UpperDAV", null, setup);
            domain.DoCallBack(drive);
            domain.ExecuteAssembly(Path.Combine(setup.ApplicationBase, "UpperDAV.exe"));
            return (domain);
        }

        [Fact]
        public void TheLocalFolderAndTheSiteAtCloseComeBackAtTheNextStart()
        {
            string saved = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), "u" + Guid.NewGuid().ToString("N")));
            AppDomain closing = RunTheProgram(ReadTheStartThenGoUp);
            AppDomain next = RunTheProgram(ReadTheStartThenGoUp);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saved);

            Assert.NotEqual(closing.GetData("dir"), closing.GetData("up"));
            Assert.Equal(closing.GetData("up"), next.GetData("dir"));
            Assert.Equal("test", next.GetData("site"));
        }
    }
}
