// The resource ids the Android build generates from Resources/, written out by hand because the Android build tools can't run here.
#pragma warning disable 1591

namespace ZenleFen.Android {
	public partial class Resource {
		
		public partial class Color {
			
			/// <summary>
			/// These ids are written by hand, so they must be redone whenever a resource under
			/// Resources/ is added, renamed or removed. Within each class the names run in
			/// alphabetical order with consecutive values.
			/// </summary>
			public const int colorAccent = 0x7f040000;
			
			public const int colorPrimary = 0x7f040001;
			
			public const int colorPrimaryDark = 0x7f040002;
			
			/// <summary>
			/// Runs once, before the first access to a static member that is not a constant. The
			/// ids are const and compiled into callers, so reading one does not run this.
			/// </summary>
			static Color() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Color() {
			}
		}
		
		public partial class Drawable {
			
			public const int dieselMarker = 0x7f020000;
			
			public const int dropdown = 0x7f020001;
			
			public const int icon = 0x7f020002;
			
			public const int infoWindowCard = 0x7f020003;
			
			public const int marker_icon_primary_orange_medium = 0x7f020004;
			
			public const int roadside_assistance_location_pin = 0x7f020005;
			
			public const int white_radius = 0x7f020006;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public const int dot = 0x7f070000;
			
			public const int fuelPrice = 0x7f070001;
			
			public const int imgKeyIcon = 0x7f070002;
			
			public const int linLayOptionsCardsPreviewTop = 0x7f070003;
			
			public const int rentals = 0x7f070004;
			
			public const int service = 0x7f070005;
			
			public const int suvRentals = 0x7f070006;
			
			public const int txtDetails = 0x7f070007;
			
			public const int txtHScrollISName = 0x7f070008;
			
			public const int txtInfoTitle = 0x7f070009;
			
			public const int txtSubTitle = 0x7f07000a;
			
			public const int txtTitle = 0x7f07000b;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
		}
		
		public partial class Layout {
			
			public const int FuelMarker = 0x7f0a0000;
			
			public const int MapInfoWindow = 0x7f0a0001;
			
			public const int MapMarker = 0x7f0a0002;
			
			public const int Tabbar = 0x7f0a0003;
			
			public const int Toolbar = 0x7f0a0004;
			
			static Layout() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Layout() {
			}
		}
		
		public partial class String {
			
			public const int app_name = 0x7f0b0000;
			
			static String() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private String() {
			}
		}
		
		public partial class Style {
			
			public const int AppTheme = 0x7f0c0000;
			
		}
	}
}
#pragma warning restore 1591
