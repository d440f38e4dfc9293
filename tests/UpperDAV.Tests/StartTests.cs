/*
 * Checks the program's startup. The OnTrial notice must show before the main window, and closing
 * it must leave Form1 open. The local folder and site in use at close must come back at the next
 * start. A Windows Forms timer, ticking inside the program's own message loop, clicks through the
 * notice and then acts on the main window and closes it. The two-start test runs UpperDAV.exe
 * twice in separate AppDomains, with XDG_DATA_HOME pointed at a new folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using UpperDAV.Properties;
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
            // Shown sees trialClosed set only if the notice was closed before the main window
            // appeared.
            form.Shown += delegate { shownAfterTrial = trialClosed; };
            CloseTheTrialThen(delegate { trialClosed = true; }, delegate (Form shown) { });

            // Blocks until the timer closes the main window.
            Application.Run(form);

            Assert.True(shownAfterTrial);
        }

        // Clicks OnTrial's 閉じる and calls trialClosed, then hands the main window to whenShown and closes it
        // (FormClosed runs).
        static void CloseTheTrialThen(Action trialClosed, Action<Form> whenShown)
        {
            // This timer ticks on the UI thread, so it can click buttons and close forms directly;
            // it polls every 100 ms.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                // While a visible OnTrial is open, each tick clicks its ok button and returns; the
                // first tick that finds none stops the timer and acts on the main window.
                foreach (Form open in Application.OpenForms)
                {
                    if ((open is OnTrial) && open.Visible)
                    {
                        SiteTests.Find<Button>(open, "ok").PerformClick();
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

        // Goes up from a folder of the test's own (a/b under XDG_DATA_HOME) and opens the test site.
        static void GoUpFromTheTestFolder()
        {
            CloseTheTrialThen(delegate { }, delegate (Form form)
            {
                // Starting at a/b, the localup click moves to a, and UseSite makes "test" the
                // current site; both are what closing must keep.
                Settings.Default.m_currentDir = Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("XDG_DATA_HOME"), "a", "b")).FullName;
                SiteTests.Find<Button>(form, "localup").PerformClick();
                Dav.UseSite(Dav.Url);
            });
        }

        // Keeps what the main window shows at its start.
        static void ReadTheStart()
        {
            CloseTheTrialThen(delegate { }, delegate (Form form)
            {
                // Data set on the program's domain stays readable through GetData after the run
                // ends, since the domain is not unloaded.
                AppDomain.CurrentDomain.SetData("dir", SiteTests.Find<Label>(form, "localpath").Text);
                AppDomain.CurrentDomain.SetData("site", SiteTests.Find<ComboBox>(form, "sitelist").Text);
            });
        }

        // Starts UpperDAV.exe as a user does, in a domain of its own: its Main, its UpperDAV.exe.config.
        static AppDomain RunTheProgram(CrossAppDomainDelegate drive)
        {
            // The new domain loads from the test's own folder but reads the program's
            // UpperDAV.exe.config, so the settings behave as they do for a user.
            AppDomainSetup setup = new AppDomainSetup();
            setup.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
            setup.ConfigurationFile = Path.Combine(setup.ApplicationBase, "UpperDAV.exe.config");
            AppDomain domain = AppDomain.CreateDomain("UpperDAV", null, setup);
            // DoCallBack runs drive inside the new domain first, so its timer exists there before
            // Main starts the message loop. The delegate is a static method that captures nothing.
            domain.DoCallBack(drive);
            // ExecuteAssembly runs Main and returns only after the main window has closed.
            domain.ExecuteAssembly(Path.Combine(setup.ApplicationBase, "UpperDAV.exe"));
            return (domain);
        }

        [Fact]
        public void TheLocalFolderAndTheSiteAtCloseComeBackAtTheNextStart()
        {
            string saved = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            string data = Path.Combine(Path.GetTempPath(), "u" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", data);
            RunTheProgram(GoUpFromTheTestFolder);
            AppDomain next = RunTheProgram(ReadTheStart);
            // Restored before the asserts, so a failing assert does not leave later tests using
            // the temporary folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", saved);

            // One step up from a/b is a; the site "test" chosen in the first run is selected
            // again.
            Assert.Equal(Path.Combine(data, "a"), next.GetData("dir"));
            Assert.Equal("test", next.GetData("site"));
        }
    }
}
