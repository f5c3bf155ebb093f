/*
 * Help dialog whose constructor only builds its designer-made controls.
 */
using System.Windows.Forms;

namespace myVsCom
{
    public partial class help : Form
    {
        //帮助对话框
        public help()
        {
            InitializeComponent();
        }
    }
}
