/*
 * Borderless, topmost wait window shown while an image file is fetched; loading it sets 80%
 * opacity.
 */
using System;
using System.Windows.Forms;

namespace ImageUploader
{
    public partial class frmWaitInfomation : Form
    {
        public frmWaitInfomation()
        {
            InitializeComponent();
        }

        private void frmWaitInfomation_Load(object sender, EventArgs e)
        {
            Opacity = 0.8;
        }
    }
}
