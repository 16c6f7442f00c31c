/*
 * Prints PrescriptionPrint documents into a PreviewPrintController and checks the rendered page
 * images. Before each page, a handler also reads the document's private Buffer field by
 * reflection. Prescriptions builds the input list, and Print runs the job, records the first
 * buffered row and the count of rows left, and returns the pages. Pixels and InkBands turn a page
 * image into runs of dark rows, which the layout test measures from the signature upward.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Reflection;
using System.Runtime.InteropServices;
using PhoenixDLL.Class;
using PhoenixDLL.Class.Managers;
using PhoenixDLL.Print;
using Xunit;

namespace PhoenixTests
{
    public class PrescriptionPrintTests
    {
        /// <summary>
        /// Every item shares one patient and date. Drug names are numbered from "Remède 0", so the
        /// first label on a page shows how many rows came before it. Each remark holds a CRLF.
        /// </summary>
        private static List<PrescriptionManager> Prescriptions(int _Count)
        {
            PatientManager patient = new PatientManager { Nom = "Dupont", Prenom = "Jean", Sex = PhysicalGender.Male };
            List<PrescriptionManager> list = new List<PrescriptionManager>();
            for (int i = 0; i < _Count; i++)
            {
                DrugsManager drug = new DrugsManager { Name = "Remède " + i, DrugsType = new DrugsTypeManager { Type = "granules" } };
                list.Add(new PrescriptionManager { Date = new DateTime(2024, 3, 5), PatientManager = patient, DrugsManager = drug, Remark = "3 fois\r\npar jour" });
            }
            return list;
        }

        /// <summary>
        /// Prints to a preview, as a caller shows it; gives the pages and, for each, the first row
        /// left to print when the page starts.
        /// </summary>
        private static PreviewPageInfo[] Print(PrescriptionPrint _Document, List<string> _FirstRows)
        {
            PrintPageEventHandler handler = delegate
            {
                string[,] buffer = (string[,])typeof(PrescriptionPrint).GetField("Buffer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_Document);
                // Length / 2 counts the rows, since Buffer is read as two columns per row: 15 rows
                // left give a Length of 30 and "|15". A null Buffer is recorded as null.
                _FirstRows.Add(buffer == null ? null : buffer[0, 0] + "|" + buffer.Length / 2);
            };
            _Document.PrintPage += handler;
            PreviewPrintController controller = new PreviewPrintController();
            _Document.PrintController = controller;
            _Document.Print();
            // The handler is removed so that a second Print on the same document records only its
            // own pages.
            _Document.PrintPage -= handler;
            return controller.GetPreviewPageInfo();
        }

        private static byte[] Pixels(Image _Page)
        {
            // LockBits in 32bppArgb gives four bytes per pixel in blue, green, red, alpha order.
            // At four bytes per pixel the stride equals the width times four, which InkBands
            // relies on when it indexes.
            Bitmap bitmap = new Bitmap(_Page);
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] bytes = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            bitmap.UnlockBits(data);
            return bytes;
        }

        /// <summary>
        /// The runs of page rows that hold black ink, top to bottom, each as wide as its ink.
        /// </summary>
        private static List<Rectangle> InkBands(Image _Page)
        {
            byte[] pixels = Pixels(_Page);
            List<Rectangle> bands = new List<Rectangle>();
            for (int y = 0; y < _Page.Height; y++)
            {
                int left = -1, right = -1;
                for (int x = 0; x < _Page.Width; x++)
                {
                    // Offset 2 is the red byte, and any red value below 100 counts as ink.
                    if (pixels[(y * _Page.Width + x) * 4 + 2] < 100)
                    {
                        left = left < 0 ? x : left;
                        right = x;
                    }
                }
                if (left < 0)
                {
                    continue;
                }
                Rectangle last = bands.Count > 0 ? bands[bands.Count - 1] : Rectangle.Empty;
                // A row with ink directly below the current band widens that band through Union. A
                // blank row ends the band. For example, ink on rows 10 to 12 forms one band of
                // height 3, and ink again at row 14 starts a new band.
                if (bands.Count > 0 && last.Bottom == y)
                {
                    bands[bands.Count - 1] = Rectangle.Union(last, new Rectangle(left, y, right - left + 1, 1));
                }
                else
                {
                    bands.Add(new Rectangle(left, y, right - left + 1, 1));
                }
            }
            return bands;
        }

        /// <summary>
        /// Appends " au coucher" until the text measures at least _Width, so the result is just
        /// over the target width.
        /// </summary>
        private static string Remark(Graphics _Graphics, Font _Font, float _Width)
        {
            string remark = "le soir";
            while (_Graphics.MeasureString(remark, _Font).Width < _Width)
            {
                remark += " au coucher";
            }
            return remark;
        }

        [Fact]
        public void RemarksStartAfterTheWidestLabelAndStayInsideTheMargins()
        {
            List<PrescriptionManager> list = Prescriptions(3);
            list[0].DrugsManager = new DrugsManager { Name = "Nux vomica", DrugsType = new DrugsTypeManager { Type = "granules" } };
            list[0].Remark = "le soir";
            list[1].DrugsManager = new DrugsManager { Name = "Teinture mère de calendula officinalis", DrugsType = new DrugsTypeManager { Type = "flacon de 125 ml" } };
            PrescriptionPrint document = new PrescriptionPrint(list);
            // Both edges come from the page settings, so right is the paper width minus the right
            // margin.
            int left = document.DefaultPageSettings.Margins.Left;
            int right = document.DefaultPageSettings.PaperSize.Width - document.DefaultPageSettings.Margins.Right;
            Font font = new Font("Times New Roman", 12);
            float label, first;
            using (Graphics graphics = Graphics.FromImage(new Bitmap(1, 1)))
            {
                // The widest label is the drug name with its type in parentheses. The first remark
                // is expected to start at the end of that label.
                label = graphics.MeasureString("Teinture mère de calendula officinalis (flacon de 125 ml)", font).Width;
                first = graphics.MeasureString("le soir", font).Width;
                // Beside the widest label this one would pass the right margin; the last one takes
                // more than one line, not two whole ones.
                list[1].Remark = Remark(graphics, font, (right - left) * 0.7f);
                list[2].Remark = Remark(graphics, font, (right - left) * 1.35f);
            }

            List<Rectangle> bands = InkBands(Print(document, new List<string>())[0].Image);

            // No ink may pass the right margin by more than 2 units.
            Assert.All(bands, band => Assert.InRange(band.Right, 0, right + 2));
            // Bands are counted back from the last one, which is taken as the signature. The two
            // bands above it must match in height within 1. The band six above it must end where
            // "le soir" ends when it starts after the widest label, within 5.
            int signature = bands.Count - 1;
            Assert.InRange(bands[signature - 1].Height, bands[signature - 2].Height - 1, bands[signature - 2].Height + 1);
            Assert.InRange(bands[signature - 6].Right, left + label + first - 5, left + label + first + 5);
        }

        [Fact]
        public void ShortListPrintsOnOnePage()
        {
            List<string> firstRows = new List<string>();
            // Three prescriptions are expected to fit on a single preview page.
            Assert.Single(Print(new PrescriptionPrint(Prescriptions(3)), firstRows));
        }

        [Fact]
        public void LongListGoesOnWithTheRowsLeftAndPrintsAgainWithItsHeader()
        {
            PrescriptionPrint document = new PrescriptionPrint(Prescriptions(40));
            List<string> firstRows = new List<string>();
            PreviewPageInfo[] pages = Print(document, firstRows);

            Assert.True(pages.Length > 1);
            Assert.StartsWith("Remède ", firstRows[1]);
            // "Remède " is 7 characters, so the digits up to the next space give the number of
            // rows on page one. For example, if 25 rows are printed, page two starts at "Remède
            // 25" and the record ends with "|15".
            int printed = int.Parse(firstRows[1].Substring(7, firstRows[1].IndexOf(' ', 7) - 7));
            Assert.InRange(printed, 1, 39);
            Assert.EndsWith("|" + (40 - printed), firstRows[1]);

            List<string> againRows = new List<string>();
            // Printing the same document again must give the same page count, the same break and a
            // pixel-identical first page, so the document has to restart from the full list on
            // each print.
            PreviewPageInfo[] again = Print(document, againRows);
            Assert.Equal(pages.Length, again.Length);
            Assert.Equal(firstRows[1], againRows[1]);
            Assert.Equal(Pixels(pages[0].Image), Pixels(again[0].Image));
        }
    }
}
