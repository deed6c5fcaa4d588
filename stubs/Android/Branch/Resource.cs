// Stand-in for the Branch Xamarin SDK's generated Resource class: only the fields Resource.designer.cs assigns.

namespace BranchXamarinSDK.Droid {
	
	public partial class Resource {
		public partial class String {
			public static int library_name;
		}
	}
}
