// The ids of the settings in Resources/values/settings.xml that the app's code reads, in their
// kind's block of Resource.designer.cs (0x7f05 bool, 0x7f10 string), apart from the ids given
// there to library fields and from those in Resource.Ids.cs.

namespace Mobile.Android {
	
	public partial class Resource {
		
		public partial class Boolean {
			public const int splash_screen_enabled = 0x7f050001;
		}
		
		public partial class String {
			public const int help_page_path = 0x7f100081;
		}
	}
}
