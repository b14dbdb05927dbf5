// ResetPassword and RoleSelection load their own XAML (LoadFromXaml, not partial), so XamlG is kept off for them and their resource ids are declared here.
[assembly: Xamarin.Forms.Xaml.XamlResourceId("ZenleFen.src.Views.ResetPassword.xaml", "src/Views/ResetPassword.xaml", typeof(ZenleFen.Views.ResetPassword))]
[assembly: Xamarin.Forms.Xaml.XamlResourceId("ZenleFen.src.Views.RoleSelection.xaml", "src/Views/RoleSelection.xaml", typeof(ZenleFen.Views.RoleSelection))]
