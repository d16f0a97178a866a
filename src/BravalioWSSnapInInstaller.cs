/*
 * Marks an MMC snap-in installer so that installation tools find and run it during setup.
 */
using System.ComponentModel;
using Microsoft.ManagementConsole; 

namespace MelvoTro
{
	[RunInstaller(true)]
	public class BravalioWSSnapInInstaller : SnapInInstaller
	{
		private System.ComponentModel.IContainer components = null;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BravalioWSSnapInInstaller));
		}

		public BravalioWSSnapInInstaller()
		{
		}
	}
}
