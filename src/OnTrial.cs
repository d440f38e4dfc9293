/*
 * Fixed dialog that shows a web page in a browser control; its one button closes it with OK.
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class OnTrial : System.Windows.Forms.Form
    {
        public OnTrial()
        {
            InitializeComponent();
        }

        private void OnTrail_Load(object sender, EventArgs e)
        {
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // On a modal form this closes the dialog.
            this.DialogResult = DialogResult.OK;
        }
    }
}
