using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

public class ProgramTests
{
    static string Photos(params string[] names)
    {
        string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(folder);
        foreach (string name in names)
            using (Bitmap image = new Bitmap(400, 300, PixelFormat.Format24bppRgb))
            {
                using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Blue);
                image.Save(Path.Combine(folder, name), ImageFormat.Jpeg);
            }
        return folder;
    }

    static string Run(params string[] args)
    {
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The console is restored in finally so a throwing run doesn't leave later output
        // captured.
        try { AppDomain.CurrentDomain.ExecuteAssemblyByName("TalbeRio", args); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    static int RedInStampArea(string file)
    {
        int red = 0;
        using (Bitmap image = new Bitmap(file))
            for (int x = image.Width - 10 * image.Height / 20; x < image.Width; x++)
                for (int y = image.Height - image.Height / 20; y < image.Height; y++)
                {
                    Color c = image.GetPixel(x, y);
                    // Loose thresholds absorb JPEG color shifts, and the blue background never
                    // passes them, so any hit means a stamp was drawn.
                    if (c.R > 180 && c.G < 90 && c.B < 90) red++;
                }
        return red;
    }

    [Fact]
    public void StampsEachPhotoAndKeepsTheOriginals()
    {
        string[] names = { "IMG.1120305.143012.jpg", "DSC.1091231.0905.jpg" };
        string folder = Photos(names);
        // The renamed copy, the text file and the missing folder must all be passed over without
        // stopping the run.
        File.Copy(Path.Combine(folder, names[0]), Path.Combine(folder, "short.jpg"));
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "not a photo");
        string output = Run(folder, folder + "-no-such-folder");

        Assert.Contains("2023/03/05 14:30", output);
        Assert.Contains("2020/12/31 09:05", output);
        foreach (string name in names)
        {
            // The copies kept in the sibling folder must stay unstamped.
            Assert.Equal(0, RedInStampArea(Path.Combine(folder + " (原始照片)", name)));
            Assert.True(RedInStampArea(Path.Combine(folder, name)) > 0);
        }
    }

    [Fact]
    public void UnparsableYearIsStampedAsZeros()
    {
        Assert.Contains("0000/01/02 03:04", Run(Photos("X.abc0102.0304.jpg")));
    }
}
