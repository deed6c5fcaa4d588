// The ids of the settings in Resources/values/settings.xml that the app's code reads, in the
// 0x7f05 (bool) block of Resource.designer.cs, after the id given there to a library field.

namespace Mobile.Android {
	
	public partial class Resource {
		
		public partial class Boolean {
			public const int splash_screen_enabled = 0x7f050001;
		}
	}
}
