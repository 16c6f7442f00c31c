/*
 * PropertyGrid editor for DoctorManager values. It declares a modal style, opens fr_DoctorSeeker
 * when editing, and replaces the value with the doctor picked there; a cancelled dialog keeps the
 * original value.
 */
using System;
using System.Drawing.Design;
using PhoenixDLL.GUI.Seekers;
using System.Windows.Forms.Design;
using System.ComponentModel;
using PhoenixDLL.Class.Managers;

namespace PhoenixDLL.Editors
{
    class UIDoctorEditor : UITypeEditor
    {
        protected DoctorManager dm;

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;            
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return false;
		}
    
		public override Object EditValue(ITypeDescriptorContext context, IServiceProvider provider, Object value)
		{
			if(provider != null)
			{
				// Without the Windows Forms editor service no dialog is shown and the value is
				// returned unchanged.
				IWindowsFormsEditorService WFES = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
				if(WFES != null)
				{
					fr_DoctorSeeker fr_ds = new fr_DoctorSeeker();
					System.Windows.Forms.DialogResult DR = fr_ds.ShowDialog();
					if(DR == System.Windows.Forms.DialogResult.OK)
					{
                        value = fr_ds.SelectedItem;
                        // Remembered so ToString can show the last picked doctor's name.
                        dm = fr_ds.SelectedItem;
					}
					fr_ds.Dispose();
				}
			}
			return value;
		}
    
		public override String ToString()
		{
            return dm.Prenom + " " + dm.Nom;
		}
    }
}
