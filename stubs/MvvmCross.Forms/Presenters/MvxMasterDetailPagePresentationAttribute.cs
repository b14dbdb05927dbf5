// Stand-in for the MvvmCross.Forms package, which is not served here: only the members ZenleFen calls.
using System;

namespace MvvmCross.Forms.Presenters.Attributes
{
    public enum MasterDetailPosition
    {
        Root,
        Master,
        Detail
    }

    // Where MvxFormsPagePresenter shows a page: the master, the detail (pushed onto its NavigationPage
    // when WrapInNavigationPage) or the application's root. A NoHistory page clears the detail stack
    // under it, so there is no earlier page to go back to.
    [AttributeUsage(AttributeTargets.Class)]
    public class MvxMasterDetailPagePresentationAttribute : Attribute
    {
        public MvxMasterDetailPagePresentationAttribute(MasterDetailPosition position = MasterDetailPosition.Detail)
        {
            Position = position;
        }

        public MasterDetailPosition Position { get; set; }

        public bool NoHistory { get; set; }

        public bool WrapInNavigationPage { get; set; } = true;
    }
}
