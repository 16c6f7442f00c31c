using System.Drawing.Printing;

namespace PhoenixDLL.Print.Root
{
    /// <summary>
    /// Base des documents imprimés de la suite : chaque page passe par ProcessPrint
    /// </summary>
    public abstract class RootPrint : PrintDocument
    {
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            ProcessPrint(e);
        }

        /// <summary>
        /// Dessine une page ; e.HasMorePages demande la suivante
        /// </summary>
        protected abstract void ProcessPrint(PrintPageEventArgs e);
    }
}
