/*
 * Event argument carrying a DoctorManager, set at construction and replaceable through its
 * property.
 */
using System;
using PhoenixDLL.Class.Managers;

namespace PhoenixDLL.GUI.Seekers
{
    public class DoctorEventArgs : EventArgs
    {
        private DoctorManager vDoctorManager;

        public DoctorEventArgs(DoctorManager _DoctorManager)
        {
            vDoctorManager = _DoctorManager;
        }

        public DoctorManager DoctorManager
        {
            get { return vDoctorManager; }
            set { vDoctorManager = value; }
        }
    }
}
