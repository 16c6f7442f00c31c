/*
 * Serializable holder of three visibility flags, each false by default.
 */
using System;

namespace PhoenixDLL.Class
{
    [Serializable]
    public class PataMenu
    {
        public bool PageStyleVisible;
        public bool SeekCancelVisible;
        public bool GeneralVisible;
    }
}
