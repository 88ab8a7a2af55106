/*
 * Puts message boxes behind an interface so callers can show a notice or ask a yes/no question
 * through DefaultMessageBoxProvider or another implementation.
 */
using System.Windows.Forms;

namespace CALVILIO.Windows.Forms
{
    public interface IMessageBoxProvider
    {
        void Show(string text, string caption, MessageBoxIcon icon);
        bool ShowYesNo(string text, string caption, MessageBoxIcon icon);
    }

    public class DefaultMessageBoxProvider : IMessageBoxProvider
    {
        public void Show(string text, string caption, MessageBoxIcon icon)
        {
            MessageBox.Show(text, caption, MessageBoxButtons.OK, icon);
        }

        public bool ShowYesNo(string text, string caption, MessageBoxIcon icon)
        {
            // Any answer other than Yes returns false.
            return MessageBox.Show(text, caption, MessageBoxButtons.YesNo, icon) == DialogResult.Yes;
        }
    }
}
