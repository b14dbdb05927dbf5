/*
 * Holds the rental registration address as a Uri; the setter raises no change notification, so
 * bound views are not told when it changes.
 */
using System;
using ZenleFen.Models;
using ZenleFen.Resources;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class RentalOnlineRegistrationModel:ObservableBase
    {
        private Uri rentalUri;
        public Uri RentalUri
        {
            get { return this.rentalUri; }
            set
            {
                this.rentalUri = value;
               
            }
        }
    }
}
