/*
 * Runs a driver's fuel receipts, the used trucks for sale and the rental page through the host,
 * with the camera fed pictures made here, and checks one inventory mapping method directly. Each
 * picture is made once per test process through a Lazy field: ImageMagick's convert draws the
 * receipt as text, and the VIN bar code is drawn by ZXing and written out as a BMP by hand. Tests
 * concatenate shared step arrays with their own lines and run them as a fresh install, then pick
 * screens with ScreenAfter, cutting the output short where a line is echoed twice and the earlier
 * screen is wanted. Receipts logged by one test stay on the shared backend, so history checks look
 * for a matching row among others.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZenleFen.UsedVehicles.Models.Dto;

namespace ZenleFen.Tests
{
    /// <summary>
    /// Fuel receipts, used trucks for sale and rentals, run from the start.
    /// </summary>
    [Collection("app")]
    public class FuelAndUsedTruckJobTests
    {
        readonly AppSession app;

        public FuelAndUsedTruckJobTests(AppSession app) => this.app = app;

        // Terms, the driver logs in (the map then shows the once-a-day fuel-rates notice) and opens the fuel receipts.
        static readonly string[] DriverToFuelReceipts =
        {
            "tap btnAgree", "wait 3000", "tap nameHamburgerMenu", "tap auLoginOrLogout",
            "type auEmailAddress driver@zenlefen.test", "type auPassword Driver#2026", "tap Submit", "wait 1000", "tap OK",
            "tap nameHamburgerMenu", "tap Log Fuel Receipts",
        };

        // The first vehicle of the fleet, the camera's receipt picture (read by OCR; the host does not
        // see the picture being read off the UI thread, hence the wait), submitted.
        static readonly string[] LogReceipt = { "tap auVechicle1", "tap Camera", "wait 2000", "tap SubmitButton" };

        /// <summary>
        /// Agrees to the terms and opens the used vehicles from the menu, without logging in.
        /// </summary>
        static readonly string[] ToUsedTrucks = { "tap btnAgree", "wait 3000", "tap nameHamburgerMenu", "tap Browse Vehicles" };

        // A fuel receipt dated two days ago, rendered as a picture the camera returns.
        static readonly DateTime ReceiptDay = DateTime.Today.AddDays(-2);
        /// <summary>
        /// With Lazy's default mode, concurrent first reads run convert once and later reads return
        /// the same path; the fixed file name is overwritten by each test process's first use.
        /// </summary>
        static readonly Lazy<string> Receipt = new Lazy<string>(() =>
        {
            var file = Path.Combine(Path.GetTempPath(), "zenlefen-test-receipt.png");
            // The tests expect the app to read the date, the state from the address line, and the
            // total, gallons and price from this text.
            var text = $"SUNSHINE FUEL STOP\n1200 NW 74TH AVE\nMIAMI, FL 33126\nDATE: {ReceiptDay.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)}\nDIESEL\nGALLONS 50.000\nPRICE/GAL $3.999\nTOTAL $199.95";
            var info = new ProcessStartInfo("convert") { UseShellExecute = false };
            // ArgumentList passes each item as one argument, so the multi-line text reaches
            // convert whole with no quoting; +30+50 offsets the text inside the 600 by 420
            // picture.
            foreach (var argument in new[] { "-size", "600x420", "xc:white", "-font", "DejaVu-Sans-Mono", "-pointsize", "26", "-fill", "black", "-annotate", "+30+50", text, file })
                info.ArgumentList.Add(argument);
            using (var convert = Process.Start(info))
                convert.WaitForExit();
            // The exit code of convert goes unchecked; only the file's presence is asserted.
            Assert.True(File.Exists(file), "ImageMagick's convert made no receipt picture");
            return file;
        });

        // The camera sees a Code 128 bar code of the Volvo tractor's VIN (a 24-bit BMP of ZXing's drawing).
        static readonly Lazy<string> VinBarcode = new Lazy<string>(() =>
        {
            // ZXing returns raw pixels at four bytes per pixel, row after row.
            var code = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.CODE_128, Options = new ZXing.Common.EncodingOptions { Width = 600, Height = 200, Margin = 20 } }.Write("4V4NC9EH5KN202001");
            // BMP rows are padded to a multiple of four bytes: 600 pixels give 1800 bytes, already
            // aligned, while 601 would give 1803, rounded up to 1804.
            var row = (code.Width * 3 + 3) / 4 * 4;
            // The 54 header bytes are the 14-byte file header followed by the 40-byte info header.
            var bmp = new byte[54 + row * code.Height];
            // Writes a 32-bit integer in the machine's byte order into the header at the given
            // offset.
            void Put(int at, int value) => BitConverter.GetBytes(value).CopyTo(bmp, at);
            // Signature, total file size, pixel data offset, info header size, then width and a
            // positive height, which marks the rows as stored bottom-up.
            bmp[0] = (byte)'B'; bmp[1] = (byte)'M'; Put(2, bmp.Length); Put(10, 54); Put(14, 40); Put(18, code.Width); Put(22, code.Height);
            // One plane and 24 bits per pixel; the compression field at offset 30 stays zero,
            // meaning uncompressed.
            bmp[26] = 1; bmp[28] = 24; Put(34, row * code.Height);
            // Keeps the first three bytes of each pixel and writes source row y into stored row
            // Height-1-y, so the top row is stored last; bars and background are grey levels, so
            // the channel order does not change the picture.
            for (int y = 0; y < code.Height; y++)
                for (int x = 0; x < code.Width; x++)
                    Array.Copy(code.Pixels, (y * code.Width + x) * 4, bmp, 54 + (code.Height - 1 - y) * row + x * 3, 3);
            var file = Path.Combine(Path.GetTempPath(), "zenlefen-test-vin-barcode.bmp");
            File.WriteAllBytes(file, bmp);
            return file;
        });

        /// <summary>
        /// The receipt day in the month/day/year form the app's labels and history rows use.
        /// </summary>
        static string Date => ReceiptDay.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);

        // Picks the days on the calendar shown (it opens on this month), going through its month arrows first.
        static IEnumerable<string> PickDays(params DateTime[] days)
        {
            // Each enumeration starts from the current month, as a freshly opened calendar does;
            // shown then carries over, so a second day in the same month needs no arrows.
            var shown = DateTime.Today;
            foreach (var day in days)
            {
                // One arrow per month toward the day's month. E.g. when today is the 3rd,
                // ReceiptDay-1 and ReceiptDay yield "tap previous.png", a pick, "tap next", a
                // pick.
                for (; shown.Month != day.Month || shown.Year != day.Year; shown = shown.AddMonths(day < shown ? -1 : 1))
                    yield return day < shown ? "tap previous.png" : "tap next";
                yield return "pick calendar " + day.ToString("yyyy-MM-dd");
            }
        }

        [Fact]
        public void LogFuelReceipt_PhotoSharedAndSubmitted_ShowsReadValuesAndConfirmation()
        {
            // The camera option hands the receipt picture to the host; the driver reads it for the
            // fleet's first vehicle, shares it to an address, then submits.
            var output = app.Run($"--location 25.76,-80.19 --camera {Receipt.Value}", DriverToFuelReceipts.Concat(new[]
            {
                "tap auVechicle1", "tap Camera", "wait 2000", "tap ShareLabel", "type txtEmail boss@zenlefen.test", "tap auShareSubmitAndroid", "tap SubmitButton",
            }).ToArray());

            // After the read wait, the form holds the values taken from the picture, the date in
            // year-first form.
            var read = AppSession.ScreenAfter(output, "wait 2000");
            Assert.Contains("DatePicker#SelectDatePicker: " + ReceiptDay.ToString("yyyy-MM-dd"), read);
            Assert.Contains("CustomPicker#SelectStatePicker: Florida", read);
            Assert.Contains("CustomEntry#entryTotal: \"199.95\"", read);
            Assert.Contains("CustomEntry#entryGallons: \"50.000\"", read);
            Assert.Contains("CustomEntry#entryPrice: \"3.999\"", read);
            var confirmation = AppSession.ScreenAfter(output, "tap SubmitButton");
            Assert.Contains("Label#headerLabel: Confirmation", confirmation);
            // Sharing before submitting makes the confirmation name the address.
            Assert.Contains("The receipt will be shared with boss@zenlefen.test.", confirmation);
            Assert.Contains("Label#auFuelDate: " + Date, confirmation);
            Assert.Contains("Label#auTotal: $ 199.95", confirmation);
        }

        [Fact]
        public void LogFuelReceipt_OnACommaDecimalDeviceThenAUnitTypedAfterATap_KeepsAmountsAndTheTappedVehicle()
        {
            // The device formats numbers with decimal commas (German), its app in English.
            Environment.SetEnvironmentVariable("LC_ALL", "de_DE.UTF-8");
            // LC_ALL is set in this test process, and the host started by Run inherits it because
            // a started process copies the parent's environment by default.
            string output;
            try
            {
                // After logging a receipt, the driver searches unit 101003 and cancels its
                // receipt, then taps the list's first vehicle, cancels, and opens the history.
                output = app.Run($"--location 25.76,-80.19 --camera {Receipt.Value}", DriverToFuelReceipts.Concat(LogReceipt).Concat(new[]
                {
                    "tap imageDelete", "type searchEntry 101003", "enter searchEntry", "tap Cancel", "tap imageDelete",
                    "tap auVechicle1", "tap Cancel", "tap imageDelete", "tap HistoryLabel",
                }).ToArray());
            }
            finally
            {
                // Cleared in finally, so later runs in this process get the default locale back
                // even when Run fails.
                Environment.SetEnvironmentVariable("LC_ALL", null);
            }

            // The price read under the comma locale keeps its decimal point in the entry.
            Assert.Contains("CustomEntry#entryPrice: \"3.999\"", AppSession.ScreenAfter(output, "wait 2000"));
            // The typed unit opens its own receipt; the list's first vehicle still opens as itself.
            Assert.Contains("Label#VehicleNumberLabel: 101001", AppSession.ScreenAfter(output, "tap Cancel"));
            // The receipt went to the server as 50 gallons for 199.95, not 50000 for 19995.
            var history = AppSession.ScreenAfter(output, "tap HistoryLabel");
            // In this history row the total carries a comma and the price a point; both are
            // matched as shown.
            Assert.Contains($"- 101001 | {Date} | FL | 199,95 | 50 | 3.999 |", history);
            // A row with 50000 gallons would mean the decimal separator was taken as a thousands
            // separator.
            Assert.DoesNotContain("| 50000 |", history);
        }

        [Fact]
        public void FuelReceiptHistory_AfterLoggingOne_ListsItWithItsDetails()
        {
            // Logs a receipt, then from the history list opens a row's picture and shares the row,
            // then opens the first vehicle's details and its picture.
            var output = app.Run($"--location 25.76,-80.19 --camera {Receipt.Value}", DriverToFuelReceipts.Concat(LogReceipt).Concat(new[]
            {
                "tap imageDelete", "tap HistoryLabel", "tap 101001/View Image", "tap CloseImageButton",
                "tap 101001/Share", "type txtEmail boss@zenlefen.test", "tap auShareSubmitAndroid", "tap OK",
                "tap auVechicle1", "tap ViewImageLayout",
            }).ToArray());

            var history = AppSession.ScreenAfter(output, "tap HistoryLabel");
            Assert.Contains("== FuelReceiptHistory", history);
            // Receipts logged for 101001 on this day by earlier runs produce the same row, so
            // Contains matches any of them.
            Assert.Contains($"- 101001 | {Date} | FL | 199.95 | 50 | 3.999 | View Image | Share", history);
            // The row's view-image and share work from the list.
            Assert.Contains("Image#ReceiptImage: (StreamImageSource)", AppSession.ScreenAfter(output, "tap 101001/View Image"));
            // The share box opens with an empty address.
            Assert.Contains("CustomEditor#txtEmail: \"\"", AppSession.ScreenAfter(output, "tap 101001/Share"));
            // The share submit is tapped once here, so this is the result of sharing from the row.
            Assert.Contains("The receipt was shared with boss@zenlefen.test.", AppSession.ScreenAfter(output, "tap auShareSubmitAndroid"));
            var details = AppSession.ScreenAfter(output, "tap auVechicle1");
            Assert.Contains("== ReceiptHistoryDetails", details);
            Assert.Contains("Label#VehicleVINLabel: 1FUJHHDR5NLAB1001", details);
            Assert.Contains("Label#DateLabel: " + Date, details);
            Assert.Contains("Image#ReceiptImage: (StreamImageSource)", AppSession.ScreenAfter(output, "tap ViewImageLayout"));
        }

        [Fact]
        public void FuelReceiptHistory_ShortSearchAndDateRanges_SaysWhyAndListsOnlyTheReceiptsInRange()
        {
            var output = app.Run($"--location 25.76,-80.19 --camera {Receipt.Value}", DriverToFuelReceipts.Concat(LogReceipt).Concat(new[]
            {
                "tap imageDelete", "tap HistoryLabel", "type searchEntry 1", "enter searchEntry", "tap OK", "tap labelDate",
            }).Concat(PickDays(ReceiptDay.AddDays(-1), ReceiptDay)).Concat(new[] { "tap GetDatesButton", "tap imageDate", "tap labelDate" })
            .Concat(PickDays(ReceiptDay.AddDays(1), DateTime.Today)).Concat(new[] { "tap GetDatesButton" }).ToArray());

            var search = AppSession.ScreenAfter(output, "enter searchEntry");
            Assert.Contains("Please enter at least 3 characters to search.", search);
            Assert.DoesNotContain("fleet manager", search);
            // Both ranges end in "tap GetDatesButton"; cutting the output at the "tap imageDate"
            // after the first one lets ScreenAfter find the first range's screen.
            var first = output.IndexOf("> tap GetDatesButton", StringComparison.Ordinal);
            Assert.Contains("- 101001 | " + Date, AppSession.ScreenAfter(output.Substring(0, output.IndexOf("> tap imageDate", first, StringComparison.Ordinal)), "tap GetDatesButton"));
            var after = AppSession.ScreenAfter(output, "tap GetDatesButton");
            // Uncut, the last echo is the second range, from the day after the receipt to today,
            // shown with two-digit years.
            Assert.Contains($"Label#labelDate: {ReceiptDay.AddDays(1):MM/dd/yy} - {DateTime.Today:MM/dd/yy}", after);
            Assert.DoesNotContain("- 101001", after);
            // The empty range shows the no-data label instead of rows.
            Assert.Contains("Label#NoDataLabel", after);
        }

        [Fact]
        public void ShareFuelReceipt_FromHistoryDetails_ConfirmsTheAddress()
        {
            var output = app.Run($"--location 25.76,-80.19 --camera {Receipt.Value}", DriverToFuelReceipts.Concat(LogReceipt).Concat(new[]
            {
                "tap imageDelete", "tap HistoryLabel", "tap auVechicle1", "tap ShareImageLayout",
                "type txtEmail not-an-address", "tap auShareSubmitAndroid",
                "type txtEmail boss@zenlefen.test", "tap auShareSubmitAndroid",
            }).ToArray());

            // The share box opens with an empty address.
            Assert.Contains("CustomEditor#txtEmail: \"\"", AppSession.ScreenAfter(output, "tap ShareImageLayout"));
            // The error left by the invalid address is still on the screen printed after the valid
            // one is typed.
            Assert.Contains("Label#auEmailAddressErrorMsg: Please enter a valid email address.", AppSession.ScreenAfter(output, "type txtEmail boss@zenlefen.test"));
            // After the final submit, the toast names the address and the share box has closed.
            var shared = AppSession.ScreenAfter(output, "tap auShareSubmitAndroid");
            Assert.Contains("toast: The receipt was shared with boss@zenlefen.test.", shared);
            Assert.DoesNotContain("CustomEditor#txtEmail", shared);
        }

        [Fact]
        public void BrowseUsedTrucks_ByTypeKeywordAndBarcode_ListsTheMatchingTrucks()
        {
            // The camera option hands the host the VIN bar code picture.
            var output = app.Run($"--location 25.76,-80.19 --camera {VinBarcode.Value}", ToUsedTrucks.Concat(new[]
            {
                "tap auTractors", "type searchEntry Isuzu", "enter searchEntry", "type searchEntry 4V4", "tap BarcodeLayout", "tap OK",
            }).ToArray());

            // Browse Vehicles opens on trucks, with no tractor rows.
            var trucks = AppSession.ScreenAfter(output, "tap Browse Vehicles");
            Assert.Contains("== UsedVehicleTypeDetails", trucks);
            // The expected price is formatted with this test process's currency format.
            Assert.Contains($"- 2020 International MV607 Truck | 148,900 mi | {46500m:C}", trucks);
            Assert.DoesNotContain("Tractor |", trucks);
            var tractors = AppSession.ScreenAfter(output, "tap auTractors");
            Assert.Contains($"- 2019 Volvo VNL 760 Tractor | 389,000 mi | {57900m:C}", tractors);
            Assert.DoesNotContain("Truck |", tractors);
            var found = AppSession.ScreenAfter(output, "enter searchEntry");
            Assert.Contains($"- 2021 Isuzu NPR HD Truck | 88,500 mi | {42900m:C}", found);
            // List rows are the lines starting with four spaces and a dash; the keyword search
            // leaves exactly one.
            Assert.Single(Regex.Matches(found, @"^    - ", RegexOptions.Multiline));
            // The scanned VIN is no fleet vehicle, which the scan says before it searches the trucks for sale.
            Assert.Contains("We could not read the barcode.", AppSession.ScreenAfter(output, "tap BarcodeLayout"));
            // Dismissing the message goes on to the search of trucks for sale, which opens the
            // scanned tractor's info.
            var scanned = AppSession.ScreenAfter(output, "tap OK");
            Assert.Contains("== UsedVehicleInfo", scanned);
            Assert.Contains("Label#YearMakeLabel: 2019 Volvo VNL 760 Tractor", scanned);
        }

        [Fact]
        public void UsedTruckInterest_WithAViewingAppointment_IsThanked()
        {
            // The first weekday of next month (the appointment calendar offers weekdays only), through the calendar's month arrow.
            var day = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1);
            // E.g. if next month starts on a Saturday, the loop stops at Monday, the third.
            while (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)
                day = day.AddDays(1);
            // Opens a tractor, its full-details link and the interest form, fills the form, asks
            // for a viewing appointment and submits, then picks the day through one month arrow
            // and a time.
            var output = app.Run("--location 25.76,-80.19", ToUsedTrucks.Concat(new[]
            {
                "tap auTractors", "tap 2019 Volvo VNL 760 Tractor", "tap ViewFullDetailsLabel", "tap auExpressInterest",
                "type entryFirstName Dana", "type entryLastName Driver", "type entryEmail dana@zenlefen.test", "type entryPhone 3055550123",
                "pick PickerHowSoon 30 days or less", "tap AppointmentCheckLayout", "tap SubmitButton",
            }).Concat(PickDays(day)).Concat(new[]
            {
                "pick SelectTimePicker 09:00 AM", "tap NextButtonAndroid",
            }).ToArray());

            var info = AppSession.ScreenAfter(output, "tap 2019 Volvo VNL 760 Tractor");
            Assert.Contains("== UsedVehicleInfo", info);
            Assert.Contains("Label#au4V4NC9EH5KN202001: 4V4NC9EH5KN202001", info);
            // Full details open outside the app, and the host prints the address it was asked to
            // open.
            Assert.Contains("open: http://127.0.0.1:5080/web/usedtrucks/details/UVS2001\n", AppSession.ScreenAfter(output, "tap ViewFullDetailsLabel"));
            Assert.Contains("Button#SubmitButton: [Submit]", AppSession.ScreenAfter(output, "tap auExpressInterest"));
            // Checking the appointment box turns the Submit button into Next.
            Assert.Contains("Button#SubmitButton: [Next]", AppSession.ScreenAfter(output, "tap AppointmentCheckLayout"));
            Assert.Contains("CustomPicker#SelectTimePicker: 09:00 AM", AppSession.ScreenAfter(output, "pick SelectTimePicker 09:00 AM"));
            var thanks = AppSession.ScreenAfter(output, "tap NextButtonAndroid");
            Assert.Contains("== alert: Success", thanks);
            Assert.Contains("Thank you for your interest.", thanks);
        }

        [Fact]
        public void RentVehicle_AsRentalCustomer_OpensTheReservationSignedIn()
        {
            var output = app.Run("--location 25.76,-80.19", "tap btnAgree", "wait 3000",
                "tap nameHamburgerMenu", "tap Rent a Vehicle", "tap imageDelete", "tap nameHamburgerMenu", "tap auLoginOrLogout",
                "type auEmailAddress rental@zenlefen.test", "type auPassword Rental#2026", "tap Submit", "wait 1000",
                "tap nameHamburgerMenu", "tap Rent a Vehicle");

            // The output is cut at the imageDelete after the first "tap Rent a Vehicle", so
            // ScreenAfter finds the page opened before logging in.
            var start = output.IndexOf("> tap Rent a Vehicle", StringComparison.Ordinal);
            var anonymous = AppSession.ScreenAfter(output.Substring(0, output.IndexOf("> tap imageDelete", start, StringComparison.Ordinal)), "tap Rent a Vehicle");
            // Before logging in, the reservation page gets an empty transaction id at the end of
            // its line.
            Assert.Contains("WebView#rentalWebView: http://127.0.0.1:5080/rental/reservation?transactionId=\n", anonymous);
            var signedIn = AppSession.ScreenAfter(output, "tap Rent a Vehicle");
            Assert.Contains("== RentalOnlineRegistration", signedIn);
            // Signed in, the id is 32 uppercase hexadecimal characters and ends the screen.
            Assert.Matches(@"WebView#rentalWebView: http://127\.0\.0\.1:5080/rental/reservation\?transactionId=[0-9A-F]{32}$", signedIn.TrimEnd());
        }

        [Fact]
        public void MapToUsedVehicleDto_CountsEachShownType_SelectsTheFirstWithVehicles()
        {
            // Product-type counts for three names: Box Truck 5, Tractor 2 and lowercase trailer 1.
            var inventory = new UVSInventory { Data = new Data { Results = new DataParentResult { Results = new DataChildResult { Count = new System.Collections.Generic.List<Count>
            {
                new Count { Name = "ProductTypeName", Values = new System.Collections.Generic.List<Value>
                {
                    new Value { Name = "Box Truck", AggregateCount = 5 }, new Value { Name = "Tractor", AggregateCount = 2 }, new Value { Name = "trailer", AggregateCount = 1 },
                } },
            } } } } };

            var types = inventory.MapToUsedVehicleDto("miami-fl");

            // The result lists these five types in this order for this input.
            Assert.Equal(new[] { "Truck", "Tractor", "Trailer", "Specialized", "VansAndCars" }, types.Select(t => t.Type));
            // Only names that match a type are counted: Box Truck adds nothing to Truck, while
            // trailer counts toward Trailer.
            Assert.Equal(new[] { 0, 2, 1, 0, 0 }, types.Select(t => t.Count));
            // Tractor, the first type in order with vehicles, is the selected one.
            Assert.Equal(new[] { false, true, false, false, false }, types.Select(t => t.IsSelected));
            Assert.All(types, t => Assert.Equal("miami-fl", t.CurrentLocationAlias));
            // An empty inventory, mapped without an alias, yields no selected type and none with a
            // count.
            Assert.DoesNotContain(new UVSInventory().MapToUsedVehicleDto(), t => t.IsSelected || t.HasCount);
        }
    }
}
