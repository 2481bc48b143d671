/*
 * Checks the image helpers and the error box in Statics against solid red bitmaps. It covers
 * thumbnails, the four resize modes, a round trip through BMP bytes, and that Error shows a modal
 * message box. Each expected size and pixel follows from the scaling traced in the comments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VirtualDyno;
using Xunit;

public class StaticsImageTests
{
    /// <summary>
    /// Every pixel is opaque red, so alpha 0 in a result marks an area the image did not cover, and
    /// red marks one it did.
    /// </summary>
    static Bitmap Solid(int width, int height)
    {
        var bmp = new Bitmap(width, height);
        using (var g = Graphics.FromImage(bmp))
            g.Clear(Color.Red);
        return bmp;
    }

    [Fact]
    public void ThumbnailCopiesSmallFitsLargeAndGivesNullOnFailure()
    {
        var small = Solid(10, 8);
        // A source that already fits the box comes back as a new bitmap of the same size, not the
        // same object.
        var copy = Statics.CreateThumbnail(small, 100, 100);
        Assert.NotSame(small, copy);
        Assert.Equal(small.Size, copy.Size);

        // Larger sources keep their aspect ratio: 800x600 scaled by 100/800 gives 100x75.
        Assert.Equal(new Size(100, 75), Statics.CreateThumbnail(Solid(800, 600), 100, 100).Size);
        Assert.Equal(new Size(75, 100), Statics.CreateThumbnail(Solid(600, 800), 100, 100).Size);

        Assert.Null(Statics.CreateThumbnail(null, 100, 100));
        // A result of zero width cannot be drawn.
        Assert.Null(Statics.CreateThumbnail(Solid(5, 800), 100, 100));
    }

    [Fact]
    public void ResizeModes()
    {
        var image = Solid(200, 100);

        // A portrait box for a landscape image is turned: 60x80 is used as 80x60.
        Assert.Equal(new Size(80, 40), Statics.ResizeImage(image, 60, 80, Statics.ResizeMode.Normal).Size);
        Assert.Equal(new Size(80, 60), Statics.ResizeImage(image, 80, 60, Statics.ResizeMode.Stretch).Size);

        // Crop scales to 120x60 and centres it, so the whole 80x60 box is covered.
        var crop = (Bitmap)Statics.ResizeImage(image, 80, 60, Statics.ResizeMode.Crop);
        Assert.Equal(new Size(80, 60), crop.Size);
        // Opaque corners show that the crop leaves no uncovered margin.
        Assert.Equal(255, crop.GetPixel(1, 1).A);
        Assert.Equal(255, crop.GetPixel(78, 58).A);

        // Fill scales to 80x40 and centres it in 80x60: transparent bands of 10 above and below.
        var fill = (Bitmap)Statics.ResizeImage(image, 80, 60, Statics.ResizeMode.Fill);
        Assert.Equal(new Size(80, 60), fill.Size);
        Assert.Equal(0, fill.GetPixel(40, 5).A);
        Assert.Equal(Color.Red.ToArgb(), fill.GetPixel(40, 30).ToArgb());
        Assert.Equal(0, fill.GetPixel(40, 55).A);
    }

    [Fact]
    public void ImageToBmpBytesAndBack()
    {
        // A BMP file starts with the ASCII bytes BM.
        byte[] bytes = Statics.imageToByteArray(Solid(12, 7));
        Assert.Equal("BM", System.Text.Encoding.ASCII.GetString(bytes, 0, 2));

        var back = (Bitmap)Statics.byteArrayToImage(bytes);
        Assert.Equal(new Size(12, 7), back.Size);
        Assert.Equal(Color.Red.ToArgb(), back.GetPixel(6, 3).ToArgb());
    }

    [Fact]
    public void ErrorShowsTheMessageInAModalBox()
    {
        Form box = null;
        bool modal = false;
        // The Forms timer ticks through the message loop that the modal box runs, so it can
        // inspect and close the box; without it, Error would not return.
        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            timer.Stop();
            // The box is taken to be the newest open form.
            box = Application.OpenForms[Application.OpenForms.Count - 1];
            modal = box.Modal;
            box.Close();
        };
        timer.Start();

        Statics.Error(new InvalidOperationException("engine rpm missing"));

        // Mono's message box keeps its text and icon in these fields.
        var type = box.GetType();
        Assert.Equal("Error", box.Text);
        Assert.Equal("engine rpm missing", type.GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
        Assert.Equal("Error", type.GetField("alert_type", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box).ToString());
        Assert.True(modal);
    }
}
