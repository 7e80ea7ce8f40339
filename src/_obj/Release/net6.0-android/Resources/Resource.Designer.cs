#pragma warning disable 1591

namespace BaseballStats.Maui {
	
	
	// Aapt-generated file. Do not edit!
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "12.3.99.85")]
	public partial class Resource {
		
		static Resource() {
			global::Android.Runtime.ResourceIdManager.UpdateIdValues();
		}
		
	}
}
