/*
 * Builds this registration page's visual tree from its XAML at runtime, then fills the page's
 * fields with the named controls found in that tree. The load must run first, because the names
 * only exist once the tree is built. Each field is matched to a control by its name string and
 * typed as that control's class, such as the header, entries, labels and login overlay.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views.User
{
	public partial class ExpeditedRegistration : MvvmCross.Forms.Views.MvxContentPage<ViewModels.ExpeditedRegistrationViewModel>
    {
		private void __InitComponentRuntime () {
			// Parses the XAML tied to the ExpeditedRegistration type and applies it to this page
			// instance, which also registers every named element in the page's name scope.
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof (ExpeditedRegistration));
			// Each lookup searches the page's name scope for the given string, so it must match
			// the element's name in the XAML exactly, case included. If no element has that name,
			// the field is left null.
			layoutHamburgerMenu = Xamarin.Forms.NameScopeExtensions.FindByName<Header> ((global::Xamarin.Forms.Element)this, "layoutHamburgerMenu");
			pageHeader = Xamarin.Forms.NameScopeExtensions.FindByName<PageHeader> ((global::Xamarin.Forms.Element)this, "pageHeader");
			eDVIRStack = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.StackLayout> ((global::Xamarin.Forms.Element)this, "eDVIRStack");
			// Input fields use the CustomEntry control, while their captions and hints are plain
			// Labels.
			entryUserEmail = Xamarin.Forms.NameScopeExtensions.FindByName<CustomEntry> ((global::Xamarin.Forms.Element)this, "entryUserEmail");
			lblUserEmail = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblUserEmail");
			lblUserEmailInfo = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblUserEmailInfo");
			lblYes = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblYes");
			lblNo = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblNo");
			entryUserPhone = Xamarin.Forms.NameScopeExtensions.FindByName<CustomEntry> ((global::Xamarin.Forms.Element)this, "entryUserPhone");
			lblUserPhone = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblUserPhone");
			lblUserPhoneInfo = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblUserPhoneInfo");
			entryUserFirstName = Xamarin.Forms.NameScopeExtensions.FindByName<CustomEntry> ((global::Xamarin.Forms.Element)this, "entryUserFirstName");
			lblUserFirstName = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblUserFirstName");
			entryUserLastName = Xamarin.Forms.NameScopeExtensions.FindByName<CustomEntry> ((global::Xamarin.Forms.Element)this, "entryUserLastName");
			lblUserLastName = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblUserLastName");
			txtPassword = Xamarin.Forms.NameScopeExtensions.FindByName<CustomEntry> ((global::Xamarin.Forms.Element)this, "txtPassword");
			lblPassword = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblPassword");
			txtConfirmPassword = Xamarin.Forms.NameScopeExtensions.FindByName<CustomEntry> ((global::Xamarin.Forms.Element)this, "txtConfirmPassword");
			lblConfirmPassword = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblConfirmPassword");
			lblResponsestatus = Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Label> ((global::Xamarin.Forms.Element)this, "lblResponsestatus");
			// The login overlay is looked up last, but the order among these lookups has no
			// effect, since each reads the already-built scope on its own.
			login = Xamarin.Forms.NameScopeExtensions.FindByName<LoginOverLay> ((global::Xamarin.Forms.Element)this, "login");
		}
    }
}
