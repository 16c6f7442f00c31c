/*
 * PropertyGrid editor for MutuelleManager values that works like UIDoctorEditor: a modal edit
 * opens fr_MutuelleSeeker, and its SelectedItem replaces the value only when the dialog returns
 * OK.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using PhoenixDLL.GUI.Seekers;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace PhoenixDLL.Editors
{
    class UIMutuelleEditor : UITypeEditor
    {
		/// <summary>
		/// Starts as an empty MutuelleManager and is overwritten by each confirmed selection;
		/// EditValue returns value, not this field.
		/// </summary>
		private PhoenixDLL.Class.Managers.MutuelleManager vMutuelle = new PhoenixDLL.Class.Managers.MutuelleManager();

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
				IWindowsFormsEditorService WFES = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			
				if(WFES != null)
				{
					fr_MutuelleSeeker fr_ms = new fr_MutuelleSeeker();
					DialogResult DR = fr_ms.ShowDialog();
					if(DR == DialogResult.OK)
					{
						value = fr_ms.SelectedItem;
						vMutuelle = fr_ms.SelectedItem;
					}
					// Disposed whether or not OK was chosen, after SelectedItem has been read.
					fr_ms.Dispose();
				}
			}
			return value;
		}
    
		public override string ToString()
		{
			throw new Exception ("A implémenter");
		}
	}
}
