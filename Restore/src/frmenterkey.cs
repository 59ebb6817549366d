using System;
using System.Windows.Forms;

namespace Restore
{
    /// <summary>
    /// Asks for the encryption key when the one in use does not open the backup.
    /// </summary>
    public partial class frmenterkey : Form
    {
        /// <summary>
        /// The key entered; "" when cancelled.
        /// </summary>
        public string pwordEntered = "";

        public frmenterkey()
        {
            InitializeComponent();
        }

        private void btnok_Click(object sender, EventArgs e)
        {
            pwordEntered = txtkey.Text;
            this.Close();
        }

        private void btncancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
