using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ViewNResize3;
using Xunit;

[Collection("ui")]
public class EmailTests
{
	/// Debian's aiosmtpd on localhost:25, keeping each mail as a file in the returned folder.
	static Process StartServer(string pMailDir)
	{
		Process vServer = Process.Start("/usr/bin/aiosmtpd", "-n -l localhost:25 -c aiosmtpd.handlers.Mailbox " + pMailDir);
		for (int i = 0; i < 50; i++)
		{
			try { new TcpClient("localhost", 25).Close(); return vServer; }
			catch (SocketException) { Thread.Sleep(100); }
		}
		vServer.Kill();
		throw new InvalidOperationException("aiosmtpd did not start");
	}

	[Fact]
	public void SendCurrentPicture_ArrivesAtTheServerAtItsDisplayedSize()
	{
		string vDir = Ui.Pictures(1600, 800);
		string vMailDir = vDir + "mail";
		Process vServer = StartServer(vMailDir);
		try
		{
			using (MainForm vForm = Ui.Start("localhost"))
			{
				Ui.Open(vForm, vDir + "a.jpg");
				Size vShown = ((PictureBox)Ui.Get(vForm, "thePictureBox")).Size;
				string vFailure = null;
				Ui.WhenDialog(f =>
				{
					// without a recipient the mail can't be sent: the message shows and the dialog stays
					Ui.WhenDialog(m => { vFailure = m.Text + (f.Visible ? " open" : ""); Ui.Press(m, DialogResult.OK); });
					((Button)Ui.Find(f, "btnSend")).PerformClick();
					Ui.Find(f, "tBoxTo").Text = "friend@localhost";
					Ui.Find(f, "tBoxSubject").Text = "Holiday";
					Ui.Find(f, "tBoxMessage").Text = "Look at this one";
					((Button)Ui.Find(f, "btnSend")).PerformClick();
				});
				Ui.Toolbar(vForm, 8);
				Assert.Equal("Error open", vFailure);
				string[] vMails = Directory.GetFiles(vMailDir + "/new");
				Assert.Single(vMails);
				string vMail = File.ReadAllText(vMails[0]);
				Assert.Contains("Subject: Holiday", vMail);
				Assert.Contains("Look at this one", vMail);
				Match vPart = Regex.Match(vMail, "Content-Type: image/jpeg; name=\"?a.jpg\"?[^\\n]*\\n(?:[^\\n]+\\n)*\\n([A-Za-z0-9+/=\\r\\n]+)", RegexOptions.IgnoreCase);
				Assert.True(vPart.Success);
				using (Image vImg = Image.FromStream(new MemoryStream(Convert.FromBase64String(vPart.Groups[1].Value))))
					Assert.Equal(vShown, vImg.Size);
				Assert.True(vShown.Width < 1600);
			}
		}
		finally
		{
			vServer.Kill();
		}
	}

	[Fact]
	public void WithoutSmtpServer_TheProgramStopsBeforeAnyDialog()
	{
		string vDir = Ui.Pictures(200, 100);
		using (MainForm vForm = Ui.Start(""))
		{
			Ui.Open(vForm, vDir + "a.jpg");
			string vShown = null;
			Ui.WhenDialog(f => { vShown = f.GetType().Name + " " + f.Text; Ui.Press(f, DialogResult.OK); });
			Ui.Toolbar(vForm, 8);
			Assert.Equal("MessageBoxForm Error", vShown);
		}
	}
}
