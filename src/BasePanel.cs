using System.Drawing;
using System.Windows.Forms;

namespace MelvoTro
{
	/// <summary>
	/// Summary description for BasePanel.
	/// </summary>
	public class BasePanel : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;

		public string headerTitle;
		public string headerDescription;
		/// <summary>
		/// Null until the owning form assigns it, and overrides of setPanelValues that write to it
		/// need it set first.
		/// </summary>
		public NewWebService parentForm = null;

		public BasePanel()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Default implementation does nothing; panels override it to pass their values to the parent form
		/// </summary>
		virtual public void setPanelValues()
		{
		}

		/// <summary>
		/// Checks if the provided fields are correct and that the webservice can be created
		/// </summary>
		/// <returns>True if everything is fine, false otherwise</returns>
		virtual public bool validateFields()
		{
			// Default implementation, accept values
			return true;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are disposed only on an explicit Dispose, never from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}
