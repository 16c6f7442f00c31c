using System;

namespace PhoenixDLL.Print.Root
{
    /// <summary>
    /// Levée quand une remarque ne tient pas sur une page
    /// </summary>
    public class OutOfPageException : Exception
    {
        public OutOfPageException()
            : base("La remarque est trop longue pour tenir sur une page : elle ne peut pas être imprimée.")
        {
        }
    }
}
