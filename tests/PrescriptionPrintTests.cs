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
                _FirstRows.Add(buffer == null ? null : buffer[0, 0] + "|" + buffer.Length / 2);
            };
            _Document.PrintPage += handler;
            PreviewPrintController controller = new PreviewPrintController();
            _Document.PrintController = controller;
            _Document.Print();
            _Document.PrintPage -= handler;
            return controller.GetPreviewPageInfo();
        }

        private static byte[] Pixels(Image _Page)
        {
            Bitmap bitmap = new Bitmap(_Page);
            BitmapData data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte[] bytes = new byte[data.Stride * data.Height];
            Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
            bitmap.UnlockBits(data);
            return bytes;
        }

        [Fact]
        public void ShortListPrintsOnOnePage()
        {
            List<string> firstRows = new List<string>();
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
            int printed = int.Parse(firstRows[1].Substring(7, firstRows[1].IndexOf(' ', 7) - 7));
            Assert.InRange(printed, 1, 39);
            Assert.EndsWith("|" + (40 - printed), firstRows[1]);

            List<string> againRows = new List<string>();
            PreviewPageInfo[] again = Print(document, againRows);
            Assert.Equal(pages.Length, again.Length);
            Assert.Equal(firstRows[1], againRows[1]);
            Assert.Equal(Pixels(pages[0].Image), Pixels(again[0].Image));
        }
    }
}
