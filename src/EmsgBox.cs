/*
 * Overwrite prompt: the caller sets m_msg, and the button pressed becomes the DialogResult.
 */
using System;
using System.Windows.Forms;

namespace WindowsApplication1
{
    public partial class EmsgBox : Form
    {
        public EmsgBox()
        {
            InitializeComponent();
        }

        private void EmsgBox_Load(object sender, EventArgs e)
        {
            msg.Text = m_msg;
            // Focusing No makes Enter decline by default.
            no.Focus();
        }
    }
}
