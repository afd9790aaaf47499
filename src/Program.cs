/*
 * For each directory given on the command line, the original is renamed with a suffix and an empty
 * directory is created under the old name. Each file in the renamed directory is then loaded as an
 * image, stamped in red with a date and time parsed from its file name, and saved as JPEG into the
 * new directory. Any exception while handling a file is printed and that file is skipped.
 */
using System;
using System.IO;

namespace TalbeRio
{
    internal class Program
    {
        private static void Main(string[] args)
        {
            for (int a = 0; a < args.Length; a++)
            {
                if (Directory.Exists(args[a]))
                {
                    Directory.Move(args[a], args[a] + " (原始照片)");
                    Directory.CreateDirectory(args[a]);

                    foreach (string Origin in Directory.GetFiles(args[a] + " (原始照片)"))
                    {
                        Console.Write("讀取檔案：" + Origin);

                        try
                        {
                            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(Origin))
                            using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image))
                            using (System.Drawing.Font font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, image.Size.Height / 20, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel))
                            {
                                System.Drawing.Brush brush = System.Drawing.Brushes.Red;
                                // With font height h = height/20 (integer division), x leaves
                                // about ten characters of width h before the right edge; for a
                                // 1000x800 image, h = 40 and the point is (600, 760).
                                System.Drawing.Point point = new System.Drawing.Point(image.Size.Width - 10 * image.Size.Height / 20, image.Size.Height - image.Size.Height / 20);

                                string SavedPath = args[a] + Path.DirectorySeparatorChar + Path.GetFileName(Origin);
                                // Part 0 is ignored. Part 1 holds a three-digit ROC year, month
                                // and day, and part 2 holds hours and minutes; "IMG.1120304.0915"
                                // yields 2023/03/04 09:15.
                                string[] NameParts = Path.GetFileNameWithoutExtension(Origin).Split('.');

                                // A non-numeric year becomes "0000", but parts that are too short
                                // still throw and the file is skipped.
                                string Year = int.TryParse(NameParts[1].Substring(0, 3), out int ROCYear) ? System.Convert.ToString(ROCYear + 1911) : "0000";
                                string Date = NameParts[1].Substring(3, 2) + "/" + NameParts[1].Substring(5, 2);
                                string Time = NameParts[2].Substring(0, 2) + ":" + NameParts[2].Substring(2, 2);

                                Console.Write(" -> 附加文字：" + Year + "/" + Date + " " + Time);

                                g.DrawString(Year + "/" + Date + " " + Time, font, brush, point);
                                g.Save();

                                Console.Write(" -> 儲存中");

                                // The original file name and extension are kept, but the content
                                // is always encoded as JPEG.
                                image.Save(SavedPath, System.Drawing.Imaging.ImageFormat.Jpeg);

                                Console.WriteLine(" -> 儲存完成");
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine(" -> 略過：" + e.Message);
                        }
                    }
                }
            }
        }
    }
}
