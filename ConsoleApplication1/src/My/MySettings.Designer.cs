using System.Configuration;
using System.Runtime.CompilerServices;
using System.Diagnostics;
using Microsoft.VisualBasic;



namespace ConsoleApplication1.My
{
	[global::System.Runtime.CompilerServices.CompilerGenerated()]
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
	internal sealed class MySettings : global::System.Configuration.ApplicationSettingsBase
	{
		private static MySettings defaultInstance = ((MySettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new MySettings())));

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Runtime.CompilerServices.CompilerGenerated()]
        public MySettings() : base()
        {
        }



		public static MySettings Default {
			get {
				return defaultInstance;
			}
		}
	}
}
