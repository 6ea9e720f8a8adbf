/*
 * ShowSetting blocks until its dialog is closed. A timer started first finds the open form,
 * records the texts of its controls and closes it. The texts are then checked for the driver
 * caption and a version line.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

public unsafe class SettingsTests
{
	[Fact]
	public void SettingsShowTheAboutDialogUntilItIsClosed()
	{
		string[] texts = null;
		Timer timer = new Timer { Interval = 300 };
		timer.Tick += (sender, e) =>
		{
			// The timer is stopped first so the handler runs only once.
			timer.Stop();
			Form about = Application.OpenForms[0];
			texts = about.Controls.Cast<Control>().Select(c => c.Text).ToArray();
			about.Close();
		};
		timer.Start();
		Assert.Equal(0, Module1.ShowSetting(null, null));
		Assert.Contains(Meter.Caption(11000), texts);
		Assert.Contains(texts, t => t.StartsWith("Version "));
	}
}
