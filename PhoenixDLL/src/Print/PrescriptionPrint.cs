/*
 * Prints one patient's prescriptions over as many pages as needed, with ProcessPrint called once
 * per page. The first page draws the header, date and patient line, then fills Buffer with each
 * drug label and flattened remark and sets MaxWidth, the x where same-line remarks start. Rows are
 * drawn until one would pass the bottom limit. The unprinted rows then move into a new Buffer,
 * HasMorePages is set, and vHeaderDone stops the next page from redrawing the header. After the
 * last row the flag is reset and a signature line is drawn.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Printing;
using PhoenixDLL.Print.Root;
using PhoenixDLL.Class;
using PhoenixDLL.Class.Managers;

namespace PhoenixDLL.Print
{
    /// <summary>
    /// Summary description for PrescriptionPrint.
    /// </summary>
    public class PrescriptionPrint : RootPrint
    {
        /// <summary>
        /// False while the next page is a job's first; true between pages, so ProcessPrint skips
        /// the header and reuses Buffer and MaxWidth.
        /// </summary>
        private bool vHeaderDone = false;

        private List<PrescriptionManager> vList = new List<PrescriptionManager>();

        private string vHeader = "Jean DUPONT D.O. \r\n" +
            "Ostéopathe M.S.B.O., REO\r\n" +
            "Rue de l'Exemple, 1\r\n" +
            "0000 VILLE - Tél. 00/000.00.00";

        private string vVille = "Liège ";
        /// <summary>
        /// Rows still to print: column 0 is the drug label, column 1 its remark; Buffer.Length / 2
        /// is the row count.
        /// </summary>
        private string[,] Buffer;
        private SizeF MaxWidth;

        public PrescriptionPrint()
            : base()
        {
        }

        public PrescriptionPrint(List<PrescriptionManager> _Prescriptions)
            : base()
        {
            // Keeps the same list object, so later changes to it are seen by the print.
            vList = _Prescriptions;
        }


        /// <summary>
        /// Specific function to print the datas
        /// </summary>
        /// <param name="e">Handle on the object who send the event. 
        /// e is send in the event raised (like PrintPage...)</param>
        protected override void ProcessPrint(PrintPageEventArgs e)
        {
            try
            {
                Font printFont = new Font("Times New Roman", 12);
                PointF location = new PointF(e.PageSettings.Margins.Left, e.PageSettings.Margins.Top);

                if (!vHeaderDone)
                {
                    Buffer = new string[vList.Count, 2];
                    MaxWidth = new SizeF(e.PageSettings.Margins.Left, 0);

                    // With no prescriptions nothing is drawn and no further page is requested.
                    if (vList.Count < 1) { return; }

                    printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Bold);
                    string pDateName = vVille + ", " + vList[0].Date.ToLongDateString();
                    SizeF pDateNameSize = e.Graphics.MeasureString(pDateName, printFont);
                    // Right-aligns the date: x = page width − right margin − text width, for
                    // example 850 − 100 − 250 = 500.
                    e.Graphics.DrawString(pDateName, printFont, new SolidBrush(Color.Black), new PointF(e.PageBounds.Width - (e.PageSettings.Margins.Right + pDateNameSize.Width), location.Y));
                    e.Graphics.DrawString(vHeader, printFont, new SolidBrush(Color.Black), location);

                    printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Regular);
                    // Skips the four-line header plus 20 units before the first rule.
                    location = new PointF(e.PageSettings.Margins.Left, (location.Y + printFont.Height * 4) + 20);
                    e.Graphics.DrawLine(new Pen(Color.Gray), location, new PointF(e.MarginBounds.Right, location.Y));

                    printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Italic);
                    location = new PointF(location.X, location.Y + printFont.Height);
                    string title = "madame ";
                    // Any sex other than Male gets the "madame" title.
                    if (vList[0].PatientManager.Sex == PhysicalGender.Male) { title = "monsieur "; }
                    e.Graphics.DrawString("Pour " + title + " " + vList[0].PatientManager.ToString(), printFont, new SolidBrush(Color.Black), location);

                    printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Regular);
                    location = new PointF(location.X, location.Y + printFont.Height * 2);
                    e.Graphics.DrawLine(new Pen(Color.Gray), location, new PointF(e.MarginBounds.Right, location.Y));
                    location = new PointF(location.X, location.Y + printFont.Height * 2);

                    //Initialize the array and the maxwidth
                    for (int i = 0; i < vList.Count; i++)
                    {
                        Buffer[i, 0] = vList[i].DrugsManager.Name + " (" + vList[i].DrugsManager.DrugsType.Type + ")";
                        // Line breaks become spaces so the remark measures and draws as a single
                        // line.
                        Buffer[i, 1] = vList[i].Remark.Replace("\r\n", " ");
                        SizeF labelSize = e.Graphics.MeasureString(Buffer[i, 0], printFont);
                        if (e.PageSettings.Margins.Left + labelSize.Width > MaxWidth.Width)
                        {
                            // The remark column starts past the left margin plus the widest
                            // measured label.
                            MaxWidth = new SizeF(e.PageSettings.Margins.Left + labelSize.Width, 0);
                        }
                    }
                }

                // Prefix increment: with 3 rows the loop body sees j = 0, 1, 2.
                int j = -1;
                while (++j < Buffer.Length / 2)
                {
                    SizeF remarkSize = e.Graphics.MeasureString(Buffer[j, 1], printFont);

                    // A remark fits beside its label when MaxWidth plus its width still lies
                    // inside MarginBounds; otherwise the label gets its own line and the remark
                    // wraps below.
                    if (e.MarginBounds.Contains(new System.Drawing.Point((int)(MaxWidth.Width + remarkSize.Width), (int)location.Y)))
                    {
                        location = new PointF(location.X, location.Y + printFont.Height * 2);

                        // Page break when the next line plus 60 units would pass
                        // MarginBounds.Height. Rows j onward move to a smaller Buffer: with 5 rows
                        // and j = 3 it holds rows 3 and 4, and the next call starts there without
                        // the header.
                        if (location.Y + printFont.Height + 60 > e.MarginBounds.Height)
                        {
                            string[,] temp = new string[Buffer.Length / 2 - j, 2];
                            for (int i = j, k = 0; i < Buffer.Length / 2; i++, k++)
                            {
                                temp[k, 0] = Buffer[i, 0];
                                temp[k, 1] = Buffer[i, 1];
                            }

                            Buffer = temp;
                            j = 0;
                            e.HasMorePages = true;
                            vHeaderDone = true;

                            return;
                        }

                        printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Underline);
                        e.Graphics.DrawString(Buffer[j, 0], printFont, new SolidBrush(Color.Black), location);
                        printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Regular);
                        e.Graphics.DrawString(Buffer[j, 1], printFont, new SolidBrush(Color.Black), new PointF(MaxWidth.Width, location.Y));
                    }
                    else
                    {
                        location = new PointF(location.X, location.Y + printFont.Height * 2);

                        // Number of margin widths the remark spans, rounded up; for example a
                        // 1500-wide remark in a 600 margin gives 3.
                        int lineCount = (int)Math.Ceiling(remarkSize.Width / e.MarginBounds.Width);

                        // If the margin height is below twice the non-margin page height plus the
                        // remark's lines and 61 units, the remark could never be placed, so
                        // printing stops rather than requesting another page.
                        if (e.MarginBounds.Height < ((e.PageBounds.Height - e.MarginBounds.Height) * 2) + (printFont.Height * lineCount + 1) + 60)
                        {
                            throw new OutOfPageException();
                        }

                        // Same page break as above, but reserving lineCount lines for the wrapped
                        // remark.
                        if (location.Y + printFont.Height * lineCount + 60 > e.MarginBounds.Height)
                        {
                            string[,] temp = new string[Buffer.Length / 2 - j, 2];
                            for (int i = j, k = 0; i < Buffer.Length / 2; i++, k++)
                            {
                                temp[k, 0] = Buffer[i, 0];
                                temp[k, 1] = Buffer[i, 1];
                            }

                            Buffer = temp;
                            j = 0;
                            e.HasMorePages = true;
                            vHeaderDone = true;

                            return;
                        }

                        printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Underline);
                        e.Graphics.DrawString(Buffer[j, 0], printFont, new SolidBrush(Color.Black), location);
                        printFont = new Font(printFont.Name, printFont.SizeInPoints, FontStyle.Regular);

                        location = new PointF(location.X, location.Y + printFont.Height * 2);

                        // A rectangle one margin wide and lineCount lines tall makes DrawString
                        // wrap the remark.
                        e.Graphics.DrawString(Buffer[j, 1], printFont, new SolidBrush(Color.Black), new RectangleF(location, new SizeF(e.MarginBounds.Width, lineCount * printFont.Height)));
                        location = new PointF(location.X, location.Y + lineCount * printFont.Height);
                    }
                }

                // All rows are done: no further page, and the flag is cleared so the next job
                // starts with the header.
                e.HasMorePages = false;
                vHeaderDone = false;

                // The signature sits two font heights plus 60 units below the last row.
                e.Graphics.DrawString("Signature:", printFont, new SolidBrush(Color.Black), new PointF(location.X, location.Y + 2 * (printFont.Height + 30)));
            }
            catch (OutOfPageException OutOfPage)
            {
                // The page is cleared to white before the warning, erasing what was drawn on it.
                e.Graphics.Clear(Color.White);
                MessageBox.Show(OutOfPage.Message, "Attention", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        #region Getter and Setter
        public List<PrescriptionManager> PrescriptionList
        {
            get
            {
                return vList;
            }
            set
            {
                vList = value;
            }
        }
        #endregion
    }
}
