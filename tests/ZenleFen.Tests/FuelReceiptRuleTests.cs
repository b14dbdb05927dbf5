using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using ZenleFen.ApiServiceModel;
using ZenleFen.Interfaces;
using ZenleFen.Mocks;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xunit;

namespace ZenleFen.Tests
{
    /// <summary>
    /// The fuel-receipt rules run on a picture's read text (LogFuelReceiptViewModel.CallVisionApi): the date found in the
    /// text, refused when older than a year, and the parsed answer put in the form.
    /// </summary>
    public class FuelReceiptRuleTests
    {
        // The text recognition answer, then (for a receipt not refused) the parsed fields, come from the app's own schedule-service mock.
        static async Task<(LogFuelReceiptViewModel Receipt, Fake<IDialog> Dialog)> Read(string text, CloudFunctionResponse parsed)
        {
            ApiVehicleInfoService.CreateInstance(isTest: true);
            ScheduleServiceMock.QueueResponse(new JsonOCRResponses { responses = new List<Respons> { new Respons { fullTextAnnotation = new FullTextAnnotation { text = text } } } });
            ScheduleServiceMock.AnotherQueueResponse(parsed);
            // The page's platform, which the view model asks for: Android, as on the host.
            var platform = Fake<IPlatformServices>.Create();
            platform.Answers["get_RuntimePlatform"] = _ => Device.Android;
            Device.PlatformServices = platform.Object;
            var dialog = Fake<IDialog>.Create();
            var receipt = new LogFuelReceiptViewModel(dialog.Object, null, null, null, null, null);

            await receipt.CallVisionApi("receipt picture");

            return (receipt, dialog);
        }

        [Theory]
        [InlineData("MM/dd/yyyy", 2, true)]
        [InlineData("MM/dd/yyyy", 0, false)]
        [InlineData("M/d/yy", 2, true)]
        [InlineData("MMM d, yyyy", 2, true)]
        [InlineData("yyyy-MM-dd", 2, true)]
        [InlineData("yyyy/MM/dd", 2, true)]
        [InlineData("ddd MM dd yy", 2, true)]
        [InlineData(null, 0, false)]
        public async Task DateInText_OlderThanAYear_IsRefused(string format, int yearsAgo, bool refused)
        {
            var date = format == null ? "" : DateTime.Today.AddYears(-yearsAgo).AddDays(-1).ToString(format, CultureInfo.InvariantCulture);

            var (receipt, dialog) = await Read("FUEL STOP\n" + date + "\nTOTAL 45.67", new CloudFunctionResponse { total = "45.67", gallon = "12.345", state = "Texas" });

            var alerts = dialog.CallsTo(nameof(IDialog.Alert)).Select(a => (string)a[0]).ToList();
            Assert.Equal(refused, alerts.Contains("The receipt date cannot be more than one year old."));
            Assert.Equal(refused ? "" : "45.67", receipt.Model.Total);
            Assert.DoesNotContain(ResourceFile.InternalError, alerts);
        }

        // Total keeps two decimals and gallons three (the entries' masks); the date is the parsed one when it reads as a date.
        [Theory]
        [InlineData("45.678", "12.3456", "Texas", "12/01/2026", "45.67", "12.345", "12/01/2026")]
        [InlineData("45.6", "12.3", "Ohio", "Invalid Date", "45.6", "12.3", null)]
        [InlineData("", "", "Atlantis", "", "", "", null)]
        public async Task ParsedReceipt_FillsTheForm(string total, string gallon, string state, string date, string formTotal, string formGallons, string formDate)
        {
            var (receipt, dialog) = await Read("FUEL STOP\nTOTAL", new CloudFunctionResponse { total = total, gallon = gallon, state = state, date = date });

            var form = receipt.Model;
            Assert.Equal((formTotal, formGallons, state), (form.Total, form.Gallons, form.SelectedState));
            Assert.Equal(Math.Max(0, form.ListStates.IndexOf(state)), form.SelectedIndex);
            Assert.Equal(formDate == null ? DateTime.Today : DateTime.Parse(formDate, CultureInfo.InvariantCulture), form.FuelDate);
            Assert.Equal(formDate != null, form.IsOCRCapturedDate);
            Assert.Empty(dialog.Calls);
        }

        // With no state in the parsed answer, the state comes from a city named in the text: one state is taken, several are offered.
        [Theory]
        [InlineData("SHELL\n123 MAIN ST\nORLANDO, FL 32801", "Florida", false)]
        [InlineData("LOVES\nKANSAS CITY\nDIESEL", "Kansas", true)]
        [InlineData("FUEL STOP\nTOTAL", null, false)]
        public async Task NoParsedState_StateFromTheCityInTheText(string text, string state, bool offered)
        {
            var (receipt, dialog) = await Read(text, new CloudFunctionResponse { total = "45.67", gallon = "12.345", date = "12/01/2026" });

            var form = receipt.Model;
            Assert.Equal(offered, form.ShowSelectState);
            Assert.Equal(state, offered ? form.ListofStates[0].StateName.Split(", ")[1] : form.SelectedState);
            Assert.Empty(dialog.Calls);
        }
    }
}
