/*
 * Dialog that fills three boxes with the stored server URL, user and password, masking the
 * password. After it closes, Url, User and Pwd give the boxes' current text. The rows and the OK
 * and Cancel buttons come from the base dialog.
 */
using System.Windows.Forms;

namespace RedmineToolBar.Forms
{
    // Asks for the Redmine server's URL, user and password.
    public class ConfigurationForm : DialogForm
    {
        private readonly TextBox txtUrl = new TextBox();
        private readonly TextBox txtUser = new TextBox();
        private readonly TextBox txtPwd = new TextBox { UseSystemPasswordChar = true };

        public ConfigurationForm(string url, string user, string pwd) : base("Redmine server", 140)
        {
            txtUrl.Text = url;
            txtUser.Text = user;
            txtPwd.Text = pwd;
            AddField("URL", txtUrl);
            AddField("User", txtUser);
            AddField("Password", txtPwd);
            AddButtons();
        }

        /// <summary>
        /// These are read after ShowDialog returns, and they hold the typed text whichever button
        /// closed the form, so callers check the dialog result first.
        /// </summary>
        public string Url => txtUrl.Text;
        public string User => txtUser.Text;
        public string Pwd => txtPwd.Text;
    }
}
