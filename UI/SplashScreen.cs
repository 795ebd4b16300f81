/*
 * Sizes the borderless, topmost window to fit the picture exactly, so it shows whole and unscaled,
 * centred on screen and kept out of the taskbar.
 */
using System.Drawing;
using System.Windows.Forms;
using LanraFen.Infrastructure.Shell.Properties;

namespace LanraFen.UI
{
    /// <summary>
    /// Borderless window with the loading picture, shown while the shell and the modules load.
    /// </summary>
    public class SplashScreen : Form
    {
        #region Constructors
        public SplashScreen()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods
        private void InitializeComponent()
        {
            Image picture = Resources.Splash_Image_Loading2;
            this.SuspendLayout();
            this.BackgroundImage = picture;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = picture.Size;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SplashScreen";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "LanraFen";
            this.TopMost = true;
            this.ResumeLayout(false);
        }
        #endregion
    }
}
