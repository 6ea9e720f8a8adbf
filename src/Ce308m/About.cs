/*
 * Builds the About dialog entirely in code: a fixed-size, centered box showing a caption from
 * TPO.Tools.GetCaption, the assembly's version and an OK button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Ce308m
{
	/// <summary>
	/// Окно "О программе": наименование драйвера и его версия.
	/// </summary>
	internal class About : Form
	{
		public About()
		{
			Text = "About";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterScreen;
			ClientSize = new Size(360, 110);
			MaximizeBox = false;
			MinimizeBox = false;

			Label name = new Label();
			name.Text = TPO.Tools.GetCaption(11000);
			name.SetBounds(12, 12, 336, 36);
			Controls.Add(name);

			Label version = new Label();
			version.Text = "Version " + typeof(About).Assembly.GetName().Version;
			version.SetBounds(12, 48, 336, 20);
			Controls.Add(version);

			Button ok = new Button();
			ok.Text = "OK";
			ok.DialogResult = DialogResult.OK;
			ok.SetBounds(273, 76, 75, 25);
			Controls.Add(ok);
			// When the form is shown with ShowDialog, OK closes it with DialogResult.OK; as the
			// AcceptButton it is also pressed by Enter.
			AcceptButton = ok;
		}
	}
}
