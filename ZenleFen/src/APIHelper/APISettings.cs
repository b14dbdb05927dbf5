/*
 * Resolves per-environment settings for the API layer and builds GraphQL request bodies. The
 * constructor reads the environment number from ResourceFile once, and each header, URL and key
 * method switches on it to pick the matching resource. The two CreateGraphQLRequest overloads fill
 * a GraphQLRequest with the query, a fresh Variables object and a Customer built from the stored
 * user plus fields for the request type, then return it as JSON. Instance builds a new object on
 * every access, so each caller sees the environment as read at that moment. The GraphQLRequest
 * taken from ViewModelLocator is the state shared across calls.
 */
using ZenleFen.DBModels;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;
using ZenleFen.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZenleFen.Views;
using Newtonsoft.Json;
using System.Text.RegularExpressions;
using Group = ZenleFen.Models.Group;

namespace ZenleFen.APIHelper
{
    [ExcludeFromCodeCoverage]
    public class APISettings
    {
        static APISettings instance;


        /// <summary>
        /// Parsed once in the constructor and read by every switch below; a value other than Dev,
        /// QA or Prod falls into the default branches, which use QA resources, or, in
        /// PrepareNonSSOHeader, into no branch at all.
        /// </summary>
        CurrentEnvironment environment;

        /// <summary>
        /// Reassigned by each header method; because it is a field, PrepareNonSSOHeader returns the
        /// previous dictionary, or null on a fresh instance, when the environment matches none of
        /// its cases.
        /// </summary>
        Dictionary<string, string> HeaderParams;

        public APISettings()
        {
            // Convert.ToInt32 throws FormatException if the resource string is not an integer, so
            // a bad setting fails construction; the cast itself does no range check, so an
            // undefined number reaches only the default branches.
            environment = (CurrentEnvironment)Convert.ToInt32(ResourceFile.CurrentEnvironment);
            
        }

        /// <summary>
        /// Builds the subscription-key and API-version pair: Dev and QA share one subscription
        /// value, Prod has its own, and the API version is the same in every environment.
        /// </summary>
        public Dictionary<string, string> PrepareNonSSOHeader()
        {
            switch (environment)
            {
                case CurrentEnvironment.Dev:
                case CurrentEnvironment.QA:
                    HeaderParams = new Dictionary<string, string>
                    {
                        { ResourceFile.SubscriptionKey, ResourceFile.SubscriptionValue },
                        { ResourceFile.APIVersionKey, ResourceFile.APIVersionValue}
                    };
                    break;
                case CurrentEnvironment.Prod:
                    HeaderParams = new Dictionary<string, string>
                    {
                        { ResourceFile.SubscriptionKey, ResourceFile.ProdSubscriptionValue },
                        { ResourceFile.APIVersionKey, ResourceFile.APIVersionValue}
                    };
                    break;
            }
            return HeaderParams;
        }

        /// <summary>
        /// Returns a new dictionary with the two X-Parse header names, replacing HeaderParams;
        /// unlike the other methods it does not depend on the environment.
        /// </summary>
        public Dictionary<string, string> PrepareSSOHeder()
        {
            HeaderParams = new Dictionary<string, string>
            {
                { "X-Parse-Application-Id", ""},
                { "X-Parse-REST-API-Key", ""}
            };
            return HeaderParams;
        }

        /// <summary>
        /// Like the URL methods below it, maps Dev, QA and Prod to their own resource strings and
        /// sends any other environment to the QA value.
        /// </summary>
        public string FormLocationBaseUrl()
        {
            string url = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    url = ResourceFile.DevGeoLocationAPIURL;
                    break;
                case CurrentEnvironment.QA:
                    url = ResourceFile.TestGeoLocationAPIURL;
                    break;
                case CurrentEnvironment.Prod:
                    url = ResourceFile.ProdGeoLocationAPIURL;
                    break;
                default:
                    url = ResourceFile.TestGeoLocationAPIURL;
                    break;
            }
            return url;
        }

        /// <summary>
        /// Endpoint for resolving a location from a position, kept apart from the geolocation base
        /// URL above; same mapping, with QA as the fallback.
        /// </summary>
        public string FormUrlforLocationService()
        {
            string url = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    url = ResourceFile.GetLocationByPositionDev;
                    break;
                case CurrentEnvironment.QA:
                    url = ResourceFile.GetLocationByPositionQA;
                    break;
                case CurrentEnvironment.Prod:
                    url = ResourceFile.GetLocationByPositionProd;
                    break;
                default:
                    url = ResourceFile.GetLocationByPositionQA;
                    break;
            }
            return url;
        }

        /// <summary>
        /// SSO host used for sign-in calls; an unknown environment gets the QA host.
        /// </summary>
        public string FormUrlforSSOHost()
        {
            string url = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    url = ResourceFile.DevSSOHost;
                    break;
                case CurrentEnvironment.QA:
                    url = ResourceFile.QASSOHost;
                    break;
                case CurrentEnvironment.Prod:
                    url = ResourceFile.ProdSSOHost;
                    break;
                default:
                    url = ResourceFile.QASSOHost;
                    break;
            }
            return url;
        }

        /// <summary>
        /// GraphQL endpoint for the schedule service; an unknown environment gets the QA endpoint.
        /// </summary>
        public string FormUrlforGraphqlScheduleService()
        {
            string url = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    url = ResourceFile.DevGraphqlScheduleService;
                    break;
                case CurrentEnvironment.QA:
					url = ResourceFile.QAGraphqlScheduleService;
                    break;
                case CurrentEnvironment.Prod:
					url = ResourceFile.ProdGraphqlScheduleService;
                    break;
                default:
					url = ResourceFile.QAGraphqlScheduleService;
                    break;
            }
            return url;
        }

        /// <summary>
        /// GraphQL endpoint for inspection requests; the mapping matches the methods above.
        /// </summary>
        public string FormUrlforGraphqlEDVIR()
        {
            string url = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    url = ResourceFile.DevGraphqlEDVIR;
                    break;
                case CurrentEnvironment.QA:
                    url = ResourceFile.QAGraphqlEDVIR;
                    break;
                case CurrentEnvironment.Prod:
                    url = ResourceFile.ProdGraphqlEDVIR;
                    break;
                default:
                    url = ResourceFile.QAGraphqlEDVIR;
                    break;
            }
            return url;
        }

        /// <summary>
        /// Cloud functions base URL; an unknown environment gets the QA URL.
        /// </summary>
        public string FormUrlforCloudFunctions()
        {
            string url = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    url = ResourceFile.DevCloudFunctionsURL;
                    break;
                case CurrentEnvironment.QA:
                    url = ResourceFile.QACloudFunctionsURL;
                    break;
                case CurrentEnvironment.Prod:
                    url = ResourceFile.ProdCloudFunctionsURL;
                    break;
                default:
                    url= ResourceFile.QACloudFunctionsURL;
                    break;
            }
            return url;
        }

        /// <summary>
        /// Exposes the parsed environment so callers can branch on it without rereading
        /// ResourceFile.
        /// </summary>
        public CurrentEnvironment GetCurrentEnvironment() => environment;

        /// <summary>
        /// Set at the start of each CreateGraphQLRequest call; it holds the locator's shared
        /// request when one exists, so both overloads mutate that same object.
        /// </summary>
        GraphQLRequest graphQLRequest;

        /// <summary>
        /// Each access constructs a new APISettings, which rereads ResourceFile.CurrentEnvironment
        /// and starts with unset HeaderParams and graphQLRequest fields.
        /// </summary>
        public static APISettings Instance => instance = new APISettings();

        /// <summary>
        /// Dev and the default branch both return the QA key; only Prod gets its own.
        /// </summary>
        public string GoogleAPIKey()
        {
            var googleKey = string.Empty;

            switch (environment)
            {
                case CurrentEnvironment.Dev:
                    googleKey = ResourceFile.QAGoogleAPIKey;
                    break;
                case CurrentEnvironment.QA:
                    googleKey = ResourceFile.QAGoogleAPIKey;
                    break;
                case CurrentEnvironment.Prod:
                    googleKey = ResourceFile.ProdGoogleAPIKey;
                    break;
                default:
                    googleKey =ResourceFile.QAGoogleAPIKey;
                    break;
            }
            return googleKey;
        }


        /// <summary>
        /// Serializes a GraphQL body, reading only the optional arguments that matter for
        /// graphQLRequestType; Locations, RoadsideCase and Inspection index coordinates[0] and [1],
        /// so the array must hold at least two entries.
        /// </summary>
        public string CreateGraphQLRequest(GraphQLRequestType graphQLRequestType, string query, string nextpage = null,
            string[] coordinates = null, FuelReceipt fuelReceipt = null, List<string> scannedVehicleNumber = null,
            bool getReceiptHistory = false, List<FaultyUnit> faultyUnits = null, List<NonFaultyUnit> nonFaultyUnits = null,
            Inspection inspections = null, Filter filters = null, String accessingVehicleNumber = null,
            DefectToUpdate defectToUpdate=null, EldDefectToUpdate eldDefectToUpdate=null)
        {
            // Reuses the locator's request object when present, so its query and variables are
            // overwritten here and any other holder of that object sees the new values.
            graphQLRequest = ViewModelLocator.Locator.graphQLRequest ?? new GraphQLRequest();

            // Populating variables objects
            graphQLRequest.query = query;
            // A fresh Variables drops fields set for the previous request type before this call
            // fills its own.
            graphQLRequest.variables = new Variables();
            // Stays an empty Customer when no user is stored, yet the later steps still add a
            // token, vehicle or coordinates to it.
            Customer customer = new Customer();
            UserInformation user = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
            if (user != null)
            {
                // Null name parts concatenate as empty, so a first name alone yields that name
                // plus a trailing space; language is the current thread's UI culture name, such as
                // "en-US".
                customer = new Customer
                {
                    userName = user?.userId,
                    id = user?.transactionId,
                    ssoid = user?.Guid,
                    firstName = user?.FirstName,
                    lastName = user?.LastName,
                    language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name,
                    phoneNumber = user?.PhoneNumber,
                    email = user?.Email,
                    name = user?.FirstName + " " + user?.LastName,
                    accessingOneVehicleNumber = accessingVehicleNumber
                };
            }
      
            // On a create-appointment navigation path (matched case-insensitively), the PM token
            // and vehicle held by App override the customer's token and the accessingVehicleNumber
            // argument.
            if (!string.IsNullOrEmpty(App.NavigationPath) && App.NavigationPath.ToLower().Contains("createappointment"))
            {
                if (!string.IsNullOrEmpty(App.PMToken))
                    customer.token = App.PMToken;
                if (!string.IsNullOrEmpty(App.PMVehicle))
                    customer.accessingOneVehicleNumber = App.PMVehicle;
            }

            //Logic to remove special char from phonenumber, then drop a leading 1 when the number is longer than ten digits.
            if (!string.IsNullOrEmpty(user?.PhoneNumber))
            {
                string phoneNumberString = user.PhoneNumber;
                // The alternatives strip plus signs, parentheses, hyphens and spaces.
                Regex rgx = new Regex("[+]|[ + ]|[(]|[)]|[-]|[ - ]|[ ( ]|[ ) ]");
                string result = rgx.Replace(phoneNumberString, "");
              
                // Example: "+1 (555) 123-4567" strips to "15551234567", which starts with 1 and
                // has 11 characters, so it becomes "5551234567"; "(555) 123-4567" strips to 10
                // characters, so the original formatted string is kept, only trimmed.
                customer.phoneNumber = (result.StartsWith("1") && result.Length > 10) ? result.Remove(0, 1).Trim() : user.PhoneNumber?.Trim();
            
            }

            switch (graphQLRequestType)
            {
                case GraphQLRequestType.Locations:
                    // Convert.ToDecimal parses with the current culture, so coordinate strings
                    // must use that culture's decimal separator.
                    customer.latitude = Convert.ToDecimal(coordinates[0]);
                    customer.longitude = Convert.ToDecimal(coordinates[1]);
                     break;

                case GraphQLRequestType.Vehicles:
                    // nextpage is passed through as the units page marker for paging through
                    // vehicles.
                    customer.unitsPage = nextpage;
                    break;

                case GraphQLRequestType.ScheduleService:
                    break;

                case GraphQLRequestType.FuelReceipts:
                    // Device id: the user's Guid without hyphens in upper case, otherwise the
                    // platform MAC address, otherwise an empty result; on the MAC path
                    // GetMacAddress is called twice.
                    string macId = user?.Guid != null ? user.Guid?.Replace("-", string.Empty)?.ToUpper() : !string.IsNullOrEmpty(GetMacAddress())? GetMacAddress() : string.Empty;
                    // History requests send the raw Guid as ssoid; other receipt requests replace
                    // the user's ssoid with the derived device id.
                    customer.ssoid = getReceiptHistory ? user?.Guid : macId;
                    customer.receiptsPage = nextpage;

                    if (fuelReceipt != null)
                        graphQLRequest.variables.fuelReceipt = fuelReceipt;

                    break;

                case GraphQLRequestType.Groups:
                    break;

                case GraphQLRequestType.Scan:
                    // Scanned vehicle numbers go into variables, not into the customer.
                    graphQLRequest.variables.drivingVehicles = scannedVehicleNumber;
                    break;


                case GraphQLRequestType.RoadsideCase:
                   
                    customer.latitude = Convert.ToDecimal(coordinates[0]);
                    customer.longitude = Convert.ToDecimal(coordinates[1]);
                    // pass customer name in RSA request
                    customer.name = user?.FirstName?.Trim() + " " + user?.LastName?.Trim();

                    // Both unit lists are assigned as given, including null, so the body carries
                    // exactly what the caller passed.
                    graphQLRequest.variables.faultyUnits = faultyUnits;
                    graphQLRequest.variables.nonFaultyUnits = nonFaultyUnits;

                    break;
                case GraphQLRequestType.Inspection:
                    // A coordinate that converts to zero is replaced by a fixed fallback value, so
                    // a missing position still sends nonzero latitude and longitude.
                    customer.latitude = Convert.ToDecimal(coordinates[0]) != Convert.ToDecimal(0.0)? Convert.ToDecimal(coordinates[0]) : Convert.ToDecimal(25.868131);
                    customer.longitude = Convert.ToDecimal(coordinates[1]) != Convert.ToDecimal(0.0) ? Convert.ToDecimal(coordinates[1]) : Convert.ToDecimal(-80.38521);
                    customer.name = user?.FirstName + " " + user?.LastName;
                    customer.email = Convert.ToString(user?.Email);
                    customer.password = Convert.ToString(user?.Password);
                    customer.confirmPassword = Convert.ToString(user?.Password);
                    if (inspections != null)
                        graphQLRequest.variables.inspection = inspections;
                    break;
                // Defects always sets the filter; a single defectToUpdate is wrapped in a one-item
                // DefectsToUpdate list.
                case GraphQLRequestType.Defects:
                    graphQLRequest.variables.filter = filters;
                    if (defectToUpdate != null)
                    {
                        graphQLRequest.variables.defectsToUpdate = new DefectsToUpdate()
                        {
                            defects = new List<DefectToUpdate>() { defectToUpdate }
                        };
                       
                    }
                    break;
                // ELD defects put the update object straight into variables.defect, unlike the
                // list wrapper used for Defects.
                case GraphQLRequestType.EldDefects:
                    graphQLRequest.variables.filter = filters;
                    if (eldDefectToUpdate != null) {
                        graphQLRequest.variables.defect = eldDefectToUpdate;
                    }
                    break;
                case GraphQLRequestType.Default:
                default:
                    break;
            }

            // The customer is attached last so that every branch's changes to it, such as the
            // FuelReceipts ssoid, are included.
            graphQLRequest.variables.customer = customer;

            // Newtonsoft serializes the whole shared request, so its query together with the new
            // variables forms the returned body.
            return JsonConvert.SerializeObject(graphQLRequest);
        }

        /// <summary>
        /// Overload for group requests: only the Groups branch reads the group and vehicle
        /// arguments, and every other type sends just the customer.
        /// </summary>
        public string CreateGraphQLRequest(GraphQLRequestType graphQLRequestType,
       string query, int  groupId, string groupname = null,
       List<Vehicle> vehicles = null, List<AddVehicles> addedNumbers = null ,
            List<DeleteVehicles> deletedNumbers = null)
        {
            graphQLRequest = ViewModelLocator.Locator.graphQLRequest ?? new GraphQLRequest();

            // Populating variables objects
            graphQLRequest.query = query;
            graphQLRequest.variables = new Variables();
            UserInformation user = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();

            // Unlike the first overload, the customer is always created, with null fields when no
            // user is stored, and carries no phone, email or coordinates.
            Customer customer = new Customer
            {
                userName = user?.userId,
                id = user?.transactionId,
                ssoid = user?.Guid,
                firstName = user?.FirstName,
                lastName = user?.LastName,
                language = System.Threading.Thread.CurrentThread.CurrentUICulture.Name
            };

            switch (graphQLRequestType)
            {
                case GraphQLRequestType.ScheduleService:
                    break;

                case GraphQLRequestType.FuelReceipts:
                    break;

                case GraphQLRequestType.Groups:

                    // Three cases: a vehicle list means a group named only, sent with its
                    // vehicles; add or delete lists mean an existing group by id with those
                    // changes; otherwise just the id and name are sent.
                    if (vehicles != null)
                    {
                        graphQLRequest.variables.group = new Group
                        {
                            name = groupname
                    };
                        graphQLRequest.variables.vehicles = vehicles;
                    }
                    else if (addedNumbers != null || deletedNumbers != null)
                    {

                        graphQLRequest.variables.group = new Group
                        {
                            id = groupId,
                            name = groupname
                        };
                        graphQLRequest.variables.addVehicles = addedNumbers;
                        graphQLRequest.variables.deleteVehicles = deletedNumbers;
                        graphQLRequest.variables.vin = "";
                    }
                    else
                    {
                        graphQLRequest.variables.group = new Group
                        {
                            id = groupId,
                            name = groupname
                        };
                    }

                    break;

                case GraphQLRequestType.Default:
                default:
                    break;
            }

            graphQLRequest.variables.customer = customer;

            return JsonConvert.SerializeObject(graphQLRequest);
        }

        /// <summary>
        /// Asks the platform IAppVersionProvider through DependencyService; a missing service or
        /// address gives an empty string instead of null.
        /// </summary>
        public string GetMacAddress()
        {
            var macAddress = DependencyService.Get<IAppVersionProvider>()?.MacAddress?.ToUpper();
			if (!string.IsNullOrEmpty(macAddress)) return macAddress;
            return string.Empty;
        }

        /// <summary>
        /// On iOS the picker applies the selected value only when the user finishes choosing, not
        /// at each scroll step; this iOS-specific setting has no effect on other platforms.
        /// </summary>
        public void SetCustomPickerUpdateMode(CustomPicker customPicker)
        {
            customPicker.On<iOS>().SetUpdateMode(UpdateMode.WhenFinished);
        }
    }


}
