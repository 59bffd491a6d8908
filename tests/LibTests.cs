/*
 * Exercises the language and picture libraries directly, with no form involved. getLabels is fed a
 * small ini file; a half-black picture is turned both ways and its dark half is located; a resize
 * to an unproportional size is saved and read back.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using libLang;
using libXpPic;
using Xunit;

[Collection("ui")]
public class LibTests
{
	[Fact]
	public void GetLabels_ReadsKeyValueLines_AndPassesOverOthers()
	{
		string vDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		Directory.CreateDirectory(vDir + "/Languages");
		// Only key=value lines count: the section header and the line with a second '=' are passed
		// over, which gives 2. An empty value is kept as "".
		File.WriteAllText(vDir + "/Languages/lang_T.ini", "[labels]\nFile=Fichier\nEmpty=\nSum=1=1\n");
		Hashtable vLabels = LangFile.getLabels(vDir, "T");
		Assert.Equal(2, vLabels.Count);
		Assert.Equal("Fichier", vLabels["File"]);
		Assert.Equal("", vLabels["Empty"]);
	}

	[Fact]
	public void RotatePicture_SwapsSides_EachWayItsOwnDirection()
	{
		Bitmap vSource = new Bitmap(200, 100);
		using (Graphics vG = Graphics.FromImage(vSource))
		{
			vG.Clear(Color.White);
			// The left half is black and the right half stays white.
			vG.FillRectangle(Brushes.Black, 0, 0, 100, 100);
		}
		Bitmap vRight = (Bitmap)XpPic.rotatePicture(vSource, 1);
		Bitmap vLeft = (Bitmap)XpPic.rotatePicture(vSource, -1);
		Assert.Equal(new Size(100, 200), vRight.Size);
		Assert.Equal(new Size(100, 200), vLeft.Size);
		// the left half goes to the top when turned right, to the bottom when turned left
		Assert.True(vRight.GetPixel(50, 20).R < 128 && vRight.GetPixel(50, 180).R > 128);
		Assert.True(vLeft.GetPixel(50, 180).R < 128 && vLeft.GetPixel(50, 20).R > 128);
	}

	[Fact]
	public void ResizeAndSavePicture_WritesJpegOfTheAskedSize()
	{
		string vPath = Path.GetTempFileName();
		// 300x200 down to 150x75: the aspect ratio is not kept, so the output must match the asked
		// size exactly.
		XpPic.resizeAndSavePicture(new Bitmap(300, 200), 150, 75, vPath);
		using (Image vImg = Image.FromFile(vPath))
		{
			Assert.Equal(new Size(150, 75), vImg.Size);
			// Compares the format GUID, since the temp file's extension says nothing about the
			// content.
			Assert.Equal(System.Drawing.Imaging.ImageFormat.Jpeg.Guid, vImg.RawFormat.Guid);
		}
	}
}
