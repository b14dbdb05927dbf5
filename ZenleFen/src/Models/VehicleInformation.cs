/*
 * Holds the view data of one vehicle row as settable properties: display texts, widths, icons,
 * colours, flags and nested service data, which the list reads when it binds.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.Models
{
    /// <summary>
    /// One vehicle row of the fleet, group and fuel-receipt lists, built from a unit result. Only
    /// IsSelected tells the list when it changes.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VehicleInformation : ObservableBase
    {
        /// <summary>
        /// The three widths are doubles in Xamarin.Forms layout units, while WarningIconWidth is an
        /// int; none notify, so a width must be set before binding to take effect.
        /// </summary>
        public double ButtonWidth { get; set; }
        public string SelectionImage { get; set; }
        public string TruckAutomationId { get; set; }
        public string WarningIcon { get; set; }
        public string AccountNumber { get; set; }
        public ActiveStatusStep ActiveStatusStep { get; set; }
        /// <summary>
        /// The appointment date and times are strings, so sorting or comparing them as dates needs
        /// parsing first.
        /// </summary>
        public string AppointmentDate { get; set; }
        public string AppointmentEndTime { get; set; }
        public int AppointmentId { get; set; }
        public string AppointmentLocation { get; set; }
        public string AppointmentStartTime { get; set; }
        public string AppointmentStatus { get; set; }
        public string AppointmentText { get; set; }
        public double ColumnWidth { get; set; }
        public string CurrentMileage { get; set; }
        public string currentStatus { get; set; }
        public string CustomerUnitNumber { get; set; }
        public string Date { get; set; }
        /// <summary>
        /// A Xamarin.Forms Color, which ties this model to the UI library rather than to plain
        /// data.
        /// </summary>
        public Color DateTextColor { get; set; }
        public string DuedateAutomationId { get; set; }
        public bool HasDefects { get; set; }
        public bool HasPendingtasks { get; set; }
        public bool HideScheduleService { get; set; }
        public int Id { get; set; }
        public bool IsAppointment { get; set; }
        public bool IsFromFuelReceipts { get; set; }
        public bool IsScanned { get; set; }
        /// <summary>
        /// Starts false, so a newly built row is unselected.
        /// </summary>
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        public bool IsShared { get; set; }
        public bool IsWarningIconVisible { get; set; }
        public string LocationName { get; set; }
        public string LocationNameAutomationId { get; set; }
        public string LocationNumber { get; set; }
        public string NextPM { get; set; }
        /// <summary>
        /// Nullable: null stands for no open defect date, so readers must check HasValue before
        /// using it.
        /// </summary>
        public DateTime? openDefectDate { get; set; }
        public string separationLineAutomationId { get; set; }
        public string UnitType { get; set; }
        public string Vehicle { get; set; }
        public string VehicleAutomationId { get; set; }
        public double VehicleColumnWidth { get; set; }
        public VehicleDetailsData vehicleDetailsData { get; set; }
        public string VehicleIcon { get; set; }
        public string VehicleMake { get; set; }
        public string VehicleModel { get; set; }
        public string VehicleName { get; set; }
        public string VehicleNumber { get; set; }
        public string VehicleTag { get; set; }
        public string VehicleType { get; set; }
        public string VehicleYear { get; set; }
        public string VerticaldotsAutomationId { get; set; }
        public string VIN { get; set; }
        public string VinNumberAutomationId { get; set; }
        public string WarningIconAutomationId { get; set; }
        public int WarningIconWidth { get; set; }
        /// <summary>
        /// No initializer, so Workflows is null until a caller assigns a list; readers must check
        /// before looping.
        /// </summary>
        public List<Workflow> Workflows { get; set; }
        public string YearMakeModel { get; set; }
    }
}
