/*
 * Empty observable model; all of its behavior comes from ObservableBase.
 */
using MvvmCross.ViewModels;
using ZenleFen.Models;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class TermsAndConditionsModel: ObservableBase
    {
    }
}
