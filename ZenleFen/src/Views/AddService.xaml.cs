/*
 * A step-by-step form for adding a work request. The user picks an area, then a sub-area, a
 * position and a complaint, and finally adds comments. Each step is a stack layout, and the
 * layouts sit side by side. Each "Next" handler asks ViewModel to load the next list and makes
 * sure that list has a selected item, substituting a placeholder when it is empty. It then slides
 * the layouts left by a multiple of the screen width minus 65. The picker handlers copy the chosen
 * item into ViewModel.Model, and AddService_OnClicked submits the request built from that shared
 * state.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using ZenleFen.Helpers;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Utils;
using ZenleFen.Resources;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddService : ContentView
    {
        public AddService()
        {
            // Creates the named XAML elements (pickers, stack layouts, SelectSubAreaMessage) that
            // every handler below refers to, so it must run before any of them.
            InitializeComponent();
        }

        /// <summary>
        /// Holds the state that all handlers read and write through ViewModel.Model. Nothing in
        /// this class assigns it, so it must be set from outside before the user interacts, or
        /// every handler meets a null reference.
        /// </summary>
        public UnitViewModel ViewModel { get; set; }

        /// <summary>
        /// Tapping the drop-down image focuses the matching picker, which opens it, so the image
        /// behaves like part of the picker.
        /// </summary>
        public void ImageAreaDropDown_Tapped(object sender, EventArgs e)
        {
            this.SelectAreaPicker.Focus();
        }
        public void ImageSubAreaDropDown_Tapped(object sender, EventArgs e)
        {
            this.SelectSubAreaPicker.Focus();
        }
        public void ImagePositionDropDown_Tapped(object sender, EventArgs e)
        {
            this.SelectPositionPicker.Focus();
        }
        public void ImageComplaintDropDown_Tapped(object sender, EventArgs e)
        {
            this.SelectComplaintPicker.Focus();
        }
        
        /// <summary>
        /// Maps the picker's SelectedIndex onto AreaNodes and stores that item as SelectedArea. An
        /// index of -1 (nothing chosen) falls back to the first item, so on a three-item list -1
        /// selects item 0. Any exception is caught and ignored, leaving the previous selection in
        /// place.
        /// </summary>
        private void SelectAreaPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.AreaNodes.Count > 0)
                {
                    var item = ViewModel.Model.AreaNodes.ElementAt(SelectAreaPicker.SelectedIndex != -1 ? SelectAreaPicker.SelectedIndex : 0);
                    ViewModel.Model.SelectedArea = item;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping as the area picker, applied to SubAreaNodes and SelectedSubArea, including
        /// the fallback from -1 to index 0.
        /// </summary>
        private void SelectSubAreaPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.SubAreaNodes.Count > 0)
                {
                    var item = ViewModel.Model.SubAreaNodes.ElementAt(SelectSubAreaPicker.SelectedIndex != -1 ? SelectSubAreaPicker.SelectedIndex : 0);
                    ViewModel.Model.SelectedSubArea = item;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping, applied to PositionNodes and SelectedPosition.
        /// </summary>
        private void SelectPositionPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.PositionNodes.Count > 0)
                {
                    var item = ViewModel.Model.PositionNodes.ElementAt(SelectPositionPicker.SelectedIndex != -1 ? SelectPositionPicker.SelectedIndex : 0);
                    ViewModel.Model.SelectedPosition = item;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same mapping, applied to ComplaintNodes and SelectedComplaint.
        /// </summary>
        private void SelectComplaintPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.ComplaintNodes.Count > 0)
                {
                    var item = ViewModel.Model.ComplaintNodes.ElementAt(SelectComplaintPicker.SelectedIndex != -1 ? SelectComplaintPicker.SelectedIndex : 0);
                    ViewModel.Model.SelectedComplaint = item;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Submits the request while the busy indicator is shown. AdditionalComments is cleared
        /// only after AddWorkRequest completes without throwing. On failure the indicator is hidden
        /// and a generic alert is shown instead.
        /// </summary>
        private async void AddService_OnClicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.Model.ShowBusyIndicator = true;
                await ViewModel.AddWorkRequest();
                ViewModel.Model.AdditionalComments = string.Empty;
                ViewModel.Model.ShowBusyIndicator = false;
            }
            catch (Exception)
            {
                ViewModel.Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.InternalError, ResourceFile.AlertOkText);
            }
        }
        
        /// <summary>
        /// Moves from the area step to the sub-area step. SelectedArea.id is the key used to load
        /// the sub-area list.
        /// </summary>
        public async void NextToSubArea_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.Model.ShowBusyIndicator = true;
                ViewModel.GetSubAreaNodes(ViewModel.Model.SelectedArea.id);
                ViewModel.Model.ShowBusyIndicator = false;
                if (ViewModel.Model.AreaNodes?.Count > 0)
                {
                    // Puts the selected area's name into the SubAreaQuestion resource text, and
                    // word wrap keeps long names readable.
                    SelectSubAreaMessage.Text = string.Format(ResourceFile.SubAreaQuestion, ViewModel.Model.SelectedArea.name);
                    SelectSubAreaMessage.LineBreakMode = LineBreakMode.WordWrap;
                }

                // Guarantees that a sub-area is always selected. A null or empty list is replaced
                // by a single placeholder with id 0 and the NAText name, so the picker shows
                // something and the next step can read SelectedSubArea.id.
                if (ViewModel.Model.SubAreaNodes?.Count > 0)
                    ViewModel.Model.SelectedSubArea = ViewModel.Model.SubAreaNodes.ElementAt(0);
                else
                {
                    WorkRequest defaultnode = new WorkRequest()
                    {
                        id = 0,
                        name = ResourceFile.NAText
                    };
                    ViewModel.Model.SubAreaNodes = new ObservableCollection<WorkRequest>()
                    {
                        defaultnode
                    };
                    ViewModel.Model.SelectedSubArea = ViewModel.Model.SubAreaNodes.ElementAt(0);
                }

                // Shifts the three layouts left by screenWidth minus 65, so with screenWidth 400
                // each moves to -335. The duration is 0, so the jump is instant and the easing has
                // no visible effect.
                await stackAreaLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
                await stackSubAreaLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
                await stackPositionLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
            }
            catch (Exception)
            {
                ViewModel.Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.InternalError, ResourceFile.AlertOkText);
            }
            
        }
        
        /// <summary>
        /// Loads positions for the selected sub-area, with the same placeholder fallback as the
        /// previous step.
        /// </summary>
        public async void NextToPosition_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.Model.ShowBusyIndicator = true;
                ViewModel.GetPositionNodes(ViewModel.Model.SelectedSubArea.id);
                ViewModel.Model.ShowBusyIndicator = false;
                if (ViewModel.Model.PositionNodes?.Count > 0)
                    ViewModel.Model.SelectedPosition = ViewModel.Model.PositionNodes.ElementAt(0);
                else
                {
                    WorkRequest defaultnode = new WorkRequest()
                    {
                        id = 0,
                        name = ResourceFile.NAText
                    };
                    ViewModel.Model.PositionNodes = new ObservableCollection<WorkRequest>()
                    {
                        defaultnode
                    };
                    ViewModel.Model.SelectedPosition = ViewModel.Model.PositionNodes.ElementAt(0);
                }

                // The step-two offset is -2(w-65)-15. With w = 400 that is -685, so each later
                // panel sits 15 units beyond a plain multiple of the width.
                await stackSubAreaLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 2) - 15, 0, 0, Easing.Linear);
                await stackPositionLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 2) - 15, 0, 0, Easing.Linear);
                await stackComplaintLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 2) - 15, 0, 0, Easing.Linear);
            }
            catch (Exception)
            {
                ViewModel.Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.InternalError, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Loads complaints keyed by SelectedSubArea.id, then selects the first one or inserts the
        /// id 0 placeholder.
        /// </summary>
        public async void NextToComplaint_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.Model.ShowBusyIndicator = true;
                ViewModel.GetComplaintNodes(ViewModel.Model.SelectedSubArea.id);
                ViewModel.Model.ShowBusyIndicator = false;
                if (ViewModel.Model.ComplaintNodes?.Count > 0)
                    ViewModel.Model.SelectedComplaint = ViewModel.Model.ComplaintNodes.ElementAt(0);
                else
                {
                    WorkRequest defaultnode = new WorkRequest()
                    {
                        id = 0,
                        name = ResourceFile.NAText
                    };
                    ViewModel.Model.ComplaintNodes = new ObservableCollection<WorkRequest>()
                    {
                        defaultnode
                    };
                    ViewModel.Model.SelectedComplaint = ViewModel.Model.ComplaintNodes.ElementAt(0);
                }

                // The step-three offset is -3(w-65)-30. With w = 400 that is -1035.
                await stackPositionLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 3) - 30, 0, 0, Easing.Linear);
                await stackComplaintLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 3) - 30, 0, 0, Easing.Linear);
                await stackCommentsLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 3) - 30, 0, 0, Easing.Linear);
            }
            catch (Exception)
            {
                ViewModel.Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.InternalError, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The step-four offset is -4(w-65)-30. With w = 400 that is -1370, which reveals the
        /// comments layout. The TranslateTo calls are not awaited here. Comments are cleared so the
        /// comments step opens empty.
        /// </summary>
        public void NextToComments_Clicked(object sender, EventArgs e)
        {
            stackComplaintLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 4) - 30, 0, 0, Easing.Linear);
            stackCommentsLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 4) - 30, 0, 0, Easing.Linear);
            ViewModel.Model.AdditionalComments = string.Empty;
        }

        /// <summary>
        /// Returning to the first step is the same as a full reset of all panel offsets.
        /// </summary>
        public void BackToArea_Clicked(object sender, EventArgs e)
        {
            StartQuestionnaire();
        }

        /// <summary>
        /// Each Back handler reapplies the offsets that the matching Next handler uses, without
        /// reloading any list, so earlier selections stay as they were.
        /// </summary>
        public void BackToSubArea_Clicked(object sender, EventArgs e)
        {
            stackAreaLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
            stackSubAreaLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
            stackPositionLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
        }

        /// <summary>
        /// Restores the step-two offsets, -2(w-65)-15, on the same three layouts that
        /// NextToPosition_Clicked moves.
        /// </summary>
        public void BackToPosition_Clicked(object sender, EventArgs e)
        {
            stackSubAreaLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 2) - 15, 0, 0, Easing.Linear);
            stackPositionLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 2) - 15, 0, 0, Easing.Linear);
            stackComplaintLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 2) - 15, 0, 0, Easing.Linear);
        }

        /// <summary>
        /// Restores the step-three offsets, -3(w-65)-30, on the same three layouts that
        /// NextToComplaint_Clicked moves.
        /// </summary>
        public void BackToComplaint_Clicked(object sender, EventArgs e)
        {
            stackPositionLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 3) - 30, 0, 0, Easing.Linear);
            stackComplaintLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 3) - 30, 0, 0, Easing.Linear);
            stackCommentsLayout.TranslateTo(-((BaseContentPage.screenWidth - 65) * 3) - 30, 0, 0, Easing.Linear);
        }

        /// <summary>
        /// Translates all five layouts back to 0, which shows the area step. Because it is public,
        /// the questionnaire can also be restarted from outside this view.
        /// </summary>
        public void StartQuestionnaire()
        {
            stackAreaLayout.TranslateTo(0, 0, 0, Easing.Linear);
            stackSubAreaLayout.TranslateTo(0, 0, 0, Easing.Linear);
            stackPositionLayout.TranslateTo(0, 0, 0, Easing.Linear);
            stackComplaintLayout.TranslateTo(0, 0, 0, Easing.Linear);
            stackCommentsLayout.TranslateTo(0, 0, 0, Easing.Linear);
        }

        private void StackLayoutTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            
        }
    }
}
