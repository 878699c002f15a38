using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.ComponentModel;
using System.Configuration.Install;

namespace Maestro.Interface
{
	[RunInstaller( true )]
	public class AppSettingsInstaller : Installer
	{
		private IContainer components = null;
		public AppSettingsInstaller( )
		{
			InitializeComponent( );
		}

		public override void Install( IDictionary stateSaver )
		{
			base.Install( stateSaver );
			Configuration configuration = ConfigurationManager.OpenExeConfiguration( Assembly.GetExecutingAssembly( ).Location );
			String oem = Context.Parameters["prodname"].Trim( ).ToLowerInvariant( );

      if (configuration.AppSettings.Settings.AllKeys.Contains("OEM"))
				configuration.AppSettings.Settings["OEM"].Value = oem;
			else 
        configuration.AppSettings.Settings.Add( "OEM", oem );

      if (oem != "brain")
        configuration.AppSettings.Settings["LatestVersionURL"].Value = "http://update.pridedex.com/Software/" + oem + "INSTALLER_{0}.msi";

			configuration.Save( );
		}

		/// <summary>
		/// Nettoyer les ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) )
			{
				components.Dispose( );
			}
			base.Dispose( disposing );
		}
		#region Code généré par le Concepteur de composants

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent( )
		{
			this.components = new System.ComponentModel.Container( );
		}

		#endregion
	}
}
