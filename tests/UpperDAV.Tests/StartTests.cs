using System;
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
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if ((open is OnTrial) && open.Visible)
                    {
                        ((Button)open.Controls.Find("ok", true)[0]).PerformClick();
                        trialClosed = true;
                        return;
                    }
                }
                if (form.Visible)
                {
                    timer.Stop();
                    form.Close();
                }
            };
            form.Shown += delegate { shownAfterTrial = trialClosed; };
            timer.Start();

            Application.Run(form);

            Assert.True(shownAfterTrial);
        }
    }
}
