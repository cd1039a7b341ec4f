// Stand-in for the help browser, the outside program that shows the product's help pages. It holds no
// pages: one window names the help and the topic that was asked for last.
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Help
{
    /// <summary>The help browser: one window, showing the topic asked for.</summary>
    public static class HelpViewer
    {
        private static Form mWindow;
        private static Label mTopic;

        /// <summary>Shows the topic of the help of the given title in the help window, which opens beside the owner when it is closed.</summary>
        public static void ShowTopic(IWin32Window owner, string title, string topic)
        {
            if (mWindow == null || mWindow.IsDisposed)
            {
                mWindow = new Form();
                mWindow.ClientSize = new Size(480, 320);
                mWindow.StartPosition = FormStartPosition.CenterScreen;
                mWindow.ShowInTaskbar = false;
                mTopic = new Label();
                mTopic.Dock = DockStyle.Fill;
                mTopic.TextAlign = ContentAlignment.MiddleCenter;
                mTopic.Font = new Font(mTopic.Font.FontFamily, 14f);
                mWindow.Controls.Add(mTopic);
                mWindow.Show(owner);
            }
            mWindow.Text = title;
            mTopic.Text = topic;
            mWindow.Activate();
        }
    }
}
