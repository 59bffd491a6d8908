/*
 * Checks mail sending against a real SMTP listener run as a child process, end to end through
 * MainForm. Send starts the listener and waits until its port accepts connections. It then arms
 * the answer to the email dialog before running the action, because that action blocks inside the
 * modal dialog until the dialog closes. Send finally lists the delivered mail files. Attachments
 * reads one mail file back, decodes each JPEG part and reports its pixel size by file name, so the
 * tests can compare it with what the form displayed or kept in its basket.
 */
using System;
using System.Collections;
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
	/// Fills in the email dialog and sends.
	static void Answer(Form pDialog)
	{
		// Ui.Find searches nested controls and takes the first match, so a renamed control fails
		// here with an index error rather than silently.
		Ui.Find(pDialog, "tBoxTo").Text = "friend@localhost";
		Ui.Find(pDialog, "tBoxSubject").Text = "Holiday";
		Ui.Find(pDialog, "tBoxMessage").Text = "Look at these";
		((Button)Ui.Find(pDialog, "btnSend")).PerformClick();
	}

	/// Runs pSend while Debian's aiosmtpd listens on localhost:25, answers the email dialog, and gives back the mails it kept.
	static string[] Send(string pDir, Action pSend)
	{
		string vMailDir = pDir + "mail";
		// The Mailbox handler writes each delivered message as a file under the new subfolder of
		// this Maildir, which is what the return below lists.
		Process vServer = Process.Start("/usr/bin/aiosmtpd", "-n -l localhost:25 -c aiosmtpd.handlers.Mailbox " + vMailDir);
		try
		{
			// Up to 51 connection attempts 100 ms apart, so about five seconds, before the last
			// SocketException is rethrown and fails the test.
			for (int i = 0; ; i++)
				try { new TcpClient("localhost", 25).Close(); break; }
				catch (SocketException) { if (i == 50) throw; Thread.Sleep(100); }
			// Armed before pSend because pSend only returns once the modal email dialog has
			// closed; the timer keeps ticking inside the dialog's message loop. An action that
			// arms its own WhenDialog replaces this one.
			Ui.WhenDialog(Answer);
			pSend();
			return Directory.GetFiles(vMailDir + "/new");
		}
		finally
		{
			// Runs on success and on failure alike, so the listener never keeps port 25 busy for
			// the next test.
			vServer.Kill();
		}
	}

	/// The sizes of the JPEG attachments of a mail, by file name.
	static Hashtable Attachments(string pMailFile)
	{
		Hashtable vSizes = new Hashtable();
		string vMail = File.ReadAllText(pMailFile);
		Assert.Contains("Subject: Holiday", vMail);
		Assert.Contains("Look at these", vMail);
		// Group 1 is the name, with optional quotes; header lines are skipped up to the blank
		// line, and group 2 takes the base64 body with its line breaks, ending at the first other
		// character such as the next boundary's dash. For example, a header with name="a.jpg"
		// gives the key a.jpg.
		foreach (Match vPart in Regex.Matches(vMail, "Content-Type: image/jpeg; name=\"?([^\"\\r\\n]+)\"?\\r?\\n(?:[^\\r\\n]+\\r?\\n)*\\r?\\n([A-Za-z0-9+/=\\r\\n]+)", RegexOptions.IgnoreCase))
			using (Image vImg = Image.FromStream(new MemoryStream(Convert.FromBase64String(vPart.Groups[2].Value))))
				vSizes[vPart.Groups[1].Value] = vImg.Width + "x" + vImg.Height;
		return vSizes;
	}

	[Fact]
	public void SendCurrentPicture_ArrivesAtItsDisplayedSize_AfterAFailureThatKeepsTheDialog()
	{
		// One picture, a.jpg, at 1600x800.
		string vDir = Ui.Pictures(1600, 800);
		using (MainForm vForm = Ui.Start("localhost"))
		{
			Ui.Open(vForm, vDir + "a.jpg");
			// Captured before sending, while the picture is shown at its fitted size.
			Size vShown = ((PictureBox)Ui.Get(vForm, "thePictureBox")).Size;
			string vFailure = null;
			// The WhenDialog below replaces the Answer that Send armed. The email dialog is
			// therefore answered here: first sent empty, then filled by Answer and sent again.
			string[] vMails = Send(vDir, () =>
			{
				// without a recipient the mail can't be sent: the message shows and the dialog stays
				Ui.WhenDialog(f =>
				{
					// Armed before the click, because the click only returns once the modal error
					// box is closed. Visible is read while that box is still up.
					Ui.WhenDialog(m => { vFailure = m.Text + (f.Visible ? " open" : ""); Ui.Press(m, DialogResult.OK); });
					((Button)Ui.Find(f, "btnSend")).PerformClick();
					Answer(f);
				});
				// The toolbar button at index 8 opens the email dialog for the current picture.
				Ui.Toolbar(vForm, 8);
			});
			Assert.Equal("Error open", vFailure);
			Assert.Single(vMails);
			// The attachment has the displayed size, not the 1600x800 of the file.
			Assert.Equal(vShown.Width + "x" + vShown.Height, Attachments(vMails[0])["a.jpg"]);
			// Without this, the size comparison above would pass even if the picture were sent
			// unresized.
			Assert.True(vShown.Width < 1600);
		}
	}

	[Fact]
	public void SendBasket_WithNoPictureOpen_SendsEachAtItsBasketSize()
	{
		// a.jpg at 1600x800 and b.jpg at 800x1600, so their fitted sizes differ.
		string vDir = Ui.Pictures(1600, 800, 800, 1600);
		using (MainForm vForm = Ui.Start("localhost"))
		{
			Ui.Open(vForm, vDir + "a.jpg");
			// B adds the current picture to the basket; Right moves to b.jpg, which is added too.
			Ui.Key(vForm, Keys.B);
			Ui.Key(vForm, Keys.Right);
			Ui.Key(vForm, Keys.B);
			// A snapshot of the path-to-size map, taken before Escape closes the picture.
			Hashtable vBasket = (Hashtable)((Hashtable)Ui.Get(vForm, "thePictureBasket")).Clone();
			Ui.Key(vForm, Keys.Escape);
			// Sent from the menu with no picture open; Send's armed Answer fills in the dialog.
			string[] vMails = Send(vDir, () => Ui.Menu(vForm, "mnuSendByEmail").PerformClick());
			Assert.Single(vMails);
			Hashtable vSent = Attachments(vMails[0]);
			Assert.Equal(2, vSent.Count);
			Assert.Equal(vBasket[vDir + "a.jpg"], vSent["a.jpg"]);
			Assert.Equal(vBasket[vDir + "b.jpg"], vSent["b.jpg"]);
			Assert.NotEqual(vSent["a.jpg"], vSent["b.jpg"]);
			// The bare title confirms that no picture was open during the send.
			Assert.Equal("ViewNResize 3.0", vForm.Text);
		}
	}

	[Fact]
	public void WithoutSmtpServer_TheProgramStopsBeforeAnyDialog()
	{
		string vDir = Ui.Pictures(200, 100);
		// An empty SmtpServer setting.
		using (MainForm vForm = Ui.Start(""))
		{
			Ui.Open(vForm, vDir + "a.jpg");
			string vShown = null;
			// The first modal window must be the error message box, named by its form type, and
			// not the email dialog.
			Ui.WhenDialog(f => { vShown = f.GetType().Name + " " + f.Text; Ui.Press(f, DialogResult.OK); });
			Ui.Toolbar(vForm, 8);
			Assert.Equal("MessageBoxForm Error", vShown);
		}
	}
}
