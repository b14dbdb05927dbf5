/*
 * Holds one used-vehicle listing record as a flat set of public auto-properties, with no methods,
 * constructor, validation or computed members. Nearly every value has a sibling string property
 * with a DisplayName_ prefix declared directly above it. A caller that shows a value with its
 * label reads both members of a pair by their shared suffix. Most values are strings, some are
 * object and one is bool, and nothing here parses, converts or checks them. Any numeric, date,
 * flag or unit meaning must therefore be applied by the code that reads the object. A new instance
 * starts with every reference property null and the bool false, and members can be set in any
 * order.
 */
namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
    /// <summary>
    /// The type enforces no grouping of members. Body, location, salesperson, price and engine
    /// fields are interleaved, so declaring a new property anywhere has no effect on the others.
    /// Keeping each DisplayName_ member directly above its value keeps the pairing readable.
    /// Renaming a property changes its public name, which any code that matches members by name
    /// would see.
    /// </summary>
    public class Vehicle
    {
        /// <summary>
        /// A DisplayName_ property is a plain string linked to its value property only by the
        /// shared suffix. Setting one never changes the other, and either can be null while the
        /// other holds text.
        /// </summary>
        public string DisplayName_AIR_RIDE_SLIDING_REAR_AXLE { get; set; }
        public string AIR_RIDE_SLIDING_REAR_AXLE { get; set; }
        public string DisplayName_AIR_RIDE_SPREAD_AXLE { get; set; }
        /// <summary>
        /// This value is typed object rather than string, like several others below. It accepts any
        /// value or null, so a reader must test its runtime type before treating it as text, a
        /// number or a flag.
        /// </summary>
        public object AIR_RIDE_SPREAD_AXLE { get; set; }
        public string DisplayName_ALL_ALUMINUM { get; set; }
        public object ALL_ALUMINUM { get; set; }
        public string DisplayName_ALUMINUM_WHEELS { get; set; }
        public string ALUMINUM_WHEELS { get; set; }
        public string DisplayName_BELLY_BOX { get; set; }
        public string BELLY_BOX { get; set; }
        /// <summary>
        /// The _ISO suffix marks one of two parallel measurement sets. The _USA counterparts and
        /// the matching _UNIT_CODE members further down are independent properties. Nothing in this
        /// class keeps the two sets consistent or converts one into the other.
        /// </summary>
        public string DisplayName_BODY_HEIGHT_ISO { get; set; }
        public string BODY_HEIGHT_ISO { get; set; }
        public string DisplayName_BODY_MANUFACTURER { get; set; }
        public string BODY_MANUFACTURER { get; set; }
        public string DisplayName_BODY_MODEL { get; set; }
        public string BODY_MODEL { get; set; }
        public string DisplayName_BODY_TYPE { get; set; }
        public string BODY_TYPE { get; set; }
        public string DisplayName_BODY_WIDTH_ISO { get; set; }
        public string BODY_WIDTH_ISO { get; set; }
        public string DisplayName_BRAKE_TYPE { get; set; }
        public string BRAKE_TYPE { get; set; }
        public string DisplayName_COLD_PLATE { get; set; }
        public string COLD_PLATE { get; set; }
        public string DisplayName_COLOR { get; set; }
        public string COLOR { get; set; }
        public string DisplayName_CURB_SIDE_DOOR { get; set; }
        public string CURB_SIDE_DOOR { get; set; }
        public string DisplayName_CURTAIN_SIDE_DOOR { get; set; }
        public string CURTAIN_SIDE_DOOR { get; set; }
        public string DisplayName_DOUBLE_SIDE_DOOR { get; set; }
        public string DOUBLE_SIDE_DOOR { get; set; }
        public string DisplayName_DROP_DECK { get; set; }
        public string DROP_DECK { get; set; }
        public string DisplayName_ELECTRIC_STANDBY { get; set; }
        public string ELECTRIC_STANDBY { get; set; }
        public string DisplayName_ETRAC { get; set; }
        public string ETRAC { get; set; }
        public string DisplayName_EXTENDED { get; set; }
        public string EXTENDED { get; set; }
        public string DisplayName_FIXED_TANDEM { get; set; }
        public object FIXED_TANDEM { get; set; }
        public string DisplayName_FLOOR_TYPE { get; set; }
        public string FLOOR_TYPE { get; set; }
        public string DisplayName_GVW_ISO { get; set; }
        public string GVW_ISO { get; set; }
        public string DisplayName_HEADBOARD { get; set; }
        public object HEADBOARD { get; set; }
        public string DisplayName_INSULATED_BODY { get; set; }
        public object INSULATED_BODY { get; set; }
        public string DisplayName_LIFT_GATE_TYPE { get; set; }
        public object LIFT_GATE_TYPE { get; set; }
        public string DisplayName_LIFT_GATE_MODEL { get; set; }
        public string LIFT_GATE_MODEL { get; set; }
        public string DisplayName_LOGISTIC_POSTS { get; set; }
        public string LOGISTIC_POSTS { get; set; }
        /// <summary>
        /// The manufacturer code and MANUFACTURER_NAME are separate members declared far apart.
        /// Setting one does not fill the other.
        /// </summary>
        public string DisplayName_MANUFACTURER_CODE { get; set; }
        public string MANUFACTURER_CODE { get; set; }
        public string DisplayName_ODOMETER_READING_ISO { get; set; }
        public string ODOMETER_READING_ISO { get; set; }
        public string DisplayName_MULTI_TEMP { get; set; }
        public string MULTI_TEMP { get; set; }
        public string DisplayName_PLYWOOD_LINING { get; set; }
        public string PLYWOOD_LINING { get; set; }
        public string DisplayName_RAMP { get; set; }
        public string RAMP { get; set; }
        public string DisplayName_REAR_AXLE_MANUFACTURER { get; set; }
        public string REAR_AXLE_MANUFACTURER { get; set; }
        public string DisplayName_REAR_AXLE_MODEL { get; set; }
        public string REAR_AXLE_MODEL { get; set; }
        public string DisplayName_REAR_AXLE_TYPE { get; set; }
        public string REAR_AXLE_TYPE { get; set; }
        public string DisplayName_REAR_DOOR_TYPE { get; set; }
        public string REAR_DOOR_TYPE { get; set; }
        public string DisplayName_REEFER_ENGINE_HOURS { get; set; }
        public object REEFER_ENGINE_HOURS { get; set; }
        public string DisplayName_REFRIGERATOR_MANUFACTURER { get; set; }
        public string REFRIGERATOR_MANUFACTURER { get; set; }
        public string DisplayName_REFRIGERATOR_MODEL { get; set; }
        public string REFRIGERATOR_MODEL { get; set; }
        public string DisplayName_ROAD_READY_PACKAGE { get; set; }
        public object ROAD_READY_PACKAGE { get; set; }
        public string DisplayName_ROAD_SIDE_DOOR { get; set; }
        public string ROAD_SIDE_DOOR { get; set; }
        public string DisplayName_SIDE_GATE { get; set; }
        public string SIDE_GATE { get; set; }
        public string DisplayName_SIDE_KIT_TARP { get; set; }
        public object SIDE_KIT_TARP { get; set; }
        public string DisplayName_STEEL_CONSTRUCTION { get; set; }
        public object STEEL_CONSTRUCTION { get; set; }
        public string DisplayName_SUSPENSION_MANUFACTURER { get; set; }
        public string SUSPENSION_MANUFACTURER { get; set; }
        public string DisplayName_SUSPENSION_MODEL { get; set; }
        public string SUSPENSION_MODEL { get; set; }
        public string DisplayName_SUSPENSION_TYPE { get; set; }
        public string SUSPENSION_TYPE { get; set; }
        public string DisplayName_TRANSLUCENT_ROOF { get; set; }
        public string TRANSLUCENT_ROOF { get; set; }
        public string DisplayName_BODY_LENGTH_ISO { get; set; }
        public string BODY_LENGTH_ISO { get; set; }
        /// <summary>
        /// The year is stored as a string, so ordering by year is textual unless a reader parses it
        /// first. In ordinal comparison "999" sorts after "2015" because its first character, 9, is
        /// greater than 2.
        /// </summary>
        public string DisplayName_YEAR { get; set; }
        public string YEAR { get; set; }
        public string DisplayName_VIN_NUMBER { get; set; }
        /// <summary>
        /// This member has no DisplayName_ partner of its own; DisplayName_VIN_NUMBER sits above it
        /// but pairs with VIN_NUMBER by suffix. Code that builds label-value pairs from matching
        /// suffixes finds no label for this value.
        /// </summary>
        public string COMPLETE_VALUE_VIN_NUMBER { get; set; }
        public string VIN_NUMBER { get; set; }
        public string DisplayName_WHEEL_BASE { get; set; }
        public string WHEEL_BASE { get; set; }
        public string DisplayName_WOOD_SLATS { get; set; }
        public string WOOD_SLATS { get; set; }
        public string DisplayName_CDL_REQUIRED { get; set; }
        public string CDL_REQUIRED { get; set; }
        public string DisplayName_WHEEL_TYPE { get; set; }
        public string WHEEL_TYPE { get; set; }
        public string DisplayName_CAB_TO_AXLE_USA { get; set; }
        public string CAB_TO_AXLE_USA { get; set; }
        public string DisplayName_MODEL { get; set; }
        public string MODEL { get; set; }
        /// <summary>
        /// Dates in this class, including SOLD_DATE and HIGHEST_PRIORITY_CHANGE_DATE, are strings
        /// with no format enforced here. Ordering them or doing date arithmetic needs an explicit
        /// parse by the reader.
        /// </summary>
        public string DisplayName_ACCEPTED_DATE { get; set; }
        public string ACCEPTED_DATE { get; set; }
        public string DisplayName_CHASSIS_TYPE { get; set; }
        public string CHASSIS_TYPE { get; set; }
        public string DisplayName_COMMENTS { get; set; }
        /// <summary>
        /// COMMENTS is object-typed, so its content may be text or something else entirely. A
        /// reader must check its type before concatenating or displaying it.
        /// </summary>
        public object COMMENTS { get; set; }
        public string DisplayName_FUEL_TYPE { get; set; }
        public string FUEL_TYPE { get; set; }
        /// <summary>
        /// The IS_ flags are strings, not bools, and each holds whatever text the producer
        /// supplied; nothing here maps it to true or false. IS_ROAD_READY and IS_EXCLUDED are
        /// object-typed instead, so the flags do not even share one type, and only
        /// SELECTED_FOR_COMPARE is a real bool.
        /// </summary>
        public string DisplayName_IS_AS_IS { get; set; }
        public string IS_AS_IS { get; set; }
        public string DisplayName_IS_IN_SALES_PROCESS { get; set; }
        public string IS_IN_SALES_PROCESS { get; set; }
        public string DisplayName_IS_MANAGER_SPECIAL { get; set; }
        public string IS_MANAGER_SPECIAL { get; set; }
        public string DisplayName_IS_NEW { get; set; }
        public string IS_NEW { get; set; }
        public string DisplayName_IS_ROAD_READY { get; set; }
        public object IS_ROAD_READY { get; set; }
        public string DisplayName_IS_SPECIAL_EQUIPMENT { get; set; }
        public string IS_SPECIAL_EQUIPMENT { get; set; }
        /// <summary>
        /// Each price is spread across the class: the amount here, its currency code in the
        /// _CURRENCY_CODE member, and four _FORMATTED strings at the end. Because the amount is
        /// text, summing or comparing prices needs parsing. A null amount and an empty one remain
        /// distinct states that this class does not merge.
        /// </summary>
        public string DisplayName_MANAGER_SPECIAL_PRICE { get; set; }
        public string MANAGER_SPECIAL_PRICE { get; set; }
        public string DisplayName_MANAGER_SPECIAL_PRICE_CURRENCY_CODE { get; set; }
        public string MANAGER_SPECIAL_PRICE_CURRENCY_CODE { get; set; }
        public string DisplayName_PRICE { get; set; }
        public string PRICE { get; set; }
        public string DisplayName_PRICE_CURRENCY_CODE { get; set; }
        public string PRICE_CURRENCY_CODE { get; set; }
        public string DisplayName_SALES_ASK_PRICE { get; set; }
        public string SALES_ASK_PRICE { get; set; }
        public string DisplayName_SALES_ASK_PRICE_CURRENCY_CODE { get; set; }
        public string SALES_ASK_PRICE_CURRENCY_CODE { get; set; }
        public string DisplayName_SOLD_DATE { get; set; }
        public string SOLD_DATE { get; set; }
        public string DisplayName_TAKE_PRICE { get; set; }
        public string TAKE_PRICE { get; set; }
        public string DisplayName_TAKE_PRICE_CURRENCY_CODE { get; set; }
        public string TAKE_PRICE_CURRENCY_CODE { get; set; }
        /// <summary>
        /// The type, subtype, supplier, product, language and special-equipment category codes are
        /// declared here, while their _NAME partners sit much further down. Each code-name pair is
        /// set independently, and nothing checks that a name matches its code.
        /// </summary>
        public string DisplayName_PRODUCT_SUBTYPE_CODE { get; set; }
        public string PRODUCT_SUBTYPE_CODE { get; set; }
        public string DisplayName_PRODUCT_TYPE_CODE { get; set; }
        public string PRODUCT_TYPE_CODE { get; set; }
        public string DisplayName_SUPPLIER_CODE { get; set; }
        public string SUPPLIER_CODE { get; set; }
        public string DisplayName_PRODUCT_CODE { get; set; }
        public string PRODUCT_CODE { get; set; }
        public string DisplayName_LANGUAGE_CODE { get; set; }
        public string LANGUAGE_CODE { get; set; }
        public string DisplayName_SPECIAL_EQUIPMENT_CATEGORY_CODE { get; set; }
        public string SPECIAL_EQUIPMENT_CATEGORY_CODE { get; set; }
        /// <summary>
        /// Two largely mirrored location sets start here: PHYSICAL_LOCATION_ members and
        /// SALES_CENTER_LOCATION_ members, with name, code, alias, address lines, city, state,
        /// country, phone, area, branch, district and business-unit pieces.
        /// PHYSICAL_LOCATION_HIERARCHY and SALES_CENTER_LOCATION_LANGUAGES_SPOKEN have no
        /// counterpart in the other set. Filling one set never populates the other, even when both
        /// describe the same place.
        /// </summary>
        public string DisplayName_PHYSICAL_LOCATION_ZIPCODE { get; set; }
        public string PHYSICAL_LOCATION_ZIPCODE { get; set; }
        /// <summary>
        /// The salesperson fields are scattered rather than grouped: title, first and last name,
        /// code, email, phone, mobile number and the manager flag. SALESPERSON_MOBILE_NUMBER is
        /// object-typed while SALESPERSON_PHONE_NUMBER is a string, so one string code path cannot
        /// handle both without a type check.
        /// </summary>
        public string DisplayName_SALESPERSON_TITLE { get; set; }
        public string SALESPERSON_TITLE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_PHONE_AREA_CODE { get; set; }
        public string PHYSICAL_LOCATION_PHONE_AREA_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_ADDRESS { get; set; }
        public string PHYSICAL_LOCATION_ADDRESS { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_PHONE_AREA_CODE { get; set; }
        public string SALES_CENTER_LOCATION_PHONE_AREA_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_STATE_CODE { get; set; }
        public string SALES_CENTER_LOCATION_STATE_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_ZIPCODE { get; set; }
        public string SALES_CENTER_LOCATION_ZIPCODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_PHONE { get; set; }
        public string PHYSICAL_LOCATION_PHONE { get; set; }
        public string DisplayName_SALESPERSON_MOBILE_NUMBER { get; set; }
        public object SALESPERSON_MOBILE_NUMBER { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_PHONE { get; set; }
        public string SALES_CENTER_LOCATION_PHONE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_ADDRESS { get; set; }
        public string SALES_CENTER_LOCATION_ADDRESS { get; set; }
        public string DisplayName_SALESPERSON_FIRST_NAME { get; set; }
        public string SALESPERSON_FIRST_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_NAME { get; set; }
        public string PHYSICAL_LOCATION_NAME { get; set; }
        public string DisplayName_MANUFACTURER_NAME { get; set; }
        public string MANUFACTURER_NAME { get; set; }
        public string DisplayName_SALESPERSON_LAST_NAME { get; set; }
        public string SALESPERSON_LAST_NAME { get; set; }
        public string DisplayName_IS_SALESPERSON_MANAGER { get; set; }
        public string IS_SALESPERSON_MANAGER { get; set; }
        public string DisplayName_SALESPERSON_EMAIL_ADDRESS { get; set; }
        public string SALESPERSON_EMAIL_ADDRESS { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_CITY_NAME { get; set; }
        public string PHYSICAL_LOCATION_CITY_NAME { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_NAME { get; set; }
        public string SALES_CENTER_LOCATION_NAME { get; set; }
        public string DisplayName_LIFT_GATE { get; set; }
        public string LIFT_GATE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_STATE_CODE { get; set; }
        public string PHYSICAL_LOCATION_STATE_CODE { get; set; }
        public string DisplayName_SALESPERSON_PHONE_NUMBER { get; set; }
        public string SALESPERSON_PHONE_NUMBER { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_CITY_NAME { get; set; }
        public string SALES_CENTER_LOCATION_CITY_NAME { get; set; }
        public string DisplayName_SALESPERSON_CODE { get; set; }
        public string SALESPERSON_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_CODE { get; set; }
        public string PHYSICAL_LOCATION_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_CODE { get; set; }
        public string SALES_CENTER_LOCATION_CODE { get; set; }
        /// <summary>
        /// Unit codes are kept apart from the values they qualify, so a value such as GVW_ISO is
        /// meaningful only together with GVW_ISO_UNIT_CODE. Changing one without the other leaves a
        /// number labelled with the wrong unit, and this class does nothing to keep them in step.
        /// </summary>
        public string DisplayName_GVW_ISO_UNIT_CODE { get; set; }
        public string GVW_ISO_UNIT_CODE { get; set; }
        public string DisplayName_BODY_HEIGHT_ISO_UNIT_CODE { get; set; }
        public string BODY_HEIGHT_ISO_UNIT_CODE { get; set; }
        public string DisplayName_BODY_WIDTH_ISO_UNIT_CODE { get; set; }
        public string BODY_WIDTH_ISO_UNIT_CODE { get; set; }
        public string DisplayName_BODY_LENGTH_ISO_UNIT_CODE { get; set; }
        public string BODY_LENGTH_ISO_UNIT_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_COUNTRY_ISO_CODE2 { get; set; }
        public string PHYSICAL_LOCATION_COUNTRY_ISO_CODE2 { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_COUNTRY_ISO_CODE2 { get; set; }
        public string SALES_CENTER_LOCATION_COUNTRY_ISO_CODE2 { get; set; }
        public string DisplayName_REGION_CODE { get; set; }
        public string REGION_CODE { get; set; }
        public string DisplayName_BODY_HEIGHT_USA_UNIT_CODE { get; set; }
        public string BODY_HEIGHT_USA_UNIT_CODE { get; set; }
        public string DisplayName_BODY_WIDTH_USA_UNIT_CODE { get; set; }
        public string BODY_WIDTH_USA_UNIT_CODE { get; set; }
        public string DisplayName_BODY_LENGTH_USA_UNIT_CODE { get; set; }
        public string BODY_LENGTH_USA_UNIT_CODE { get; set; }
        /// <summary>
        /// These _USA body dimensions are a second copy of the _ISO ones declared near the top. If
        /// both sets are filled, the class offers no rule for which one a reader should prefer.
        /// </summary>
        public string DisplayName_BODY_HEIGHT_USA { get; set; }
        public string BODY_HEIGHT_USA { get; set; }
        public string DisplayName_BODY_WIDTH_USA { get; set; }
        public string BODY_WIDTH_USA { get; set; }
        public string DisplayName_BODY_LENGTH_USA { get; set; }
        public string BODY_LENGTH_USA { get; set; }
        public string DisplayName_GVW_USA_UNIT_CODE { get; set; }
        public string GVW_USA_UNIT_CODE { get; set; }
        public string DisplayName_GVW_USA { get; set; }
        public string GVW_USA { get; set; }
        /// <summary>
        /// The USA odometer reading and its unit code are independent of ODOMETER_READING_ISO, so
        /// updating the reading in one system leaves the other unchanged.
        /// </summary>
        public string DisplayName_ODOMETER_READING_USA { get; set; }
        public string ODOMETER_READING_USA { get; set; }
        public string DisplayName_ODOMETER_READING_USA_UNIT_CODE { get; set; }
        public string ODOMETER_READING_USA_UNIT_CODE { get; set; }
        public string DisplayName_ODOMETER_READING_ISO_UNIT_CODE { get; set; }
        public string ODOMETER_READING_ISO_UNIT_CODE { get; set; }
        public string DisplayName_REGION_NAME { get; set; }
        public string REGION_NAME { get; set; }
        public string DisplayName_SUPPLIER_NAME { get; set; }
        public string SUPPLIER_NAME { get; set; }
        public string DisplayName_PRODUCT_TYPE_NAME { get; set; }
        public string PRODUCT_TYPE_NAME { get; set; }
        public string DisplayName_PRODUCT_SUBTYPE_NAME { get; set; }
        public string PRODUCT_SUBTYPE_NAME { get; set; }
        /// <summary>
        /// PRODUCT_GROUP_NAMES is a single string beside the numbered members PRODUCT_GROUP_NAME1
        /// to PRODUCT_GROUP_NAME5, and neither form is built from the other. Only NAME1 is a
        /// string; NAME2 through NAME5 are object-typed, so code that walks the numbered series
        /// must handle both types.
        /// </summary>
        public string DisplayName_PRODUCT_GROUP_NAMES { get; set; }
        public string PRODUCT_GROUP_NAMES { get; set; }
        public string DisplayName_PRODUCT_GROUP_NAME1 { get; set; }
        public string PRODUCT_GROUP_NAME1 { get; set; }
        public string DisplayName_PRODUCT_GROUP_NAME2 { get; set; }
        public object PRODUCT_GROUP_NAME2 { get; set; }
        public string DisplayName_PRODUCT_GROUP_NAME3 { get; set; }
        public object PRODUCT_GROUP_NAME3 { get; set; }
        public string DisplayName_PRODUCT_GROUP_NAME4 { get; set; }
        public object PRODUCT_GROUP_NAME4 { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_STATE_NAME { get; set; }
        public string SALES_CENTER_LOCATION_STATE_NAME { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_COUNTRY_NAME { get; set; }
        public string SALES_CENTER_LOCATION_COUNTRY_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_COUNTRY_NAME { get; set; }
        public string PHYSICAL_LOCATION_COUNTRY_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_STATE_NAME { get; set; }
        public string PHYSICAL_LOCATION_STATE_NAME { get; set; }
        public string DisplayName_SPECIAL_EQUIPMENT_CATEGORY_NAME { get; set; }
        public string SPECIAL_EQUIPMENT_CATEGORY_NAME { get; set; }
        public string DisplayName_PRODUCT_NAME { get; set; }
        public string PRODUCT_NAME { get; set; }
        public string DisplayName_LANGUAGE_NAME { get; set; }
        public string LANGUAGE_NAME { get; set; }
        public string DisplayName_CAMPAIGN_NAME { get; set; }
        public string CAMPAIGN_NAME { get; set; }
        public string DisplayName_CAMPAIGN_CODE { get; set; }
        public string CAMPAIGN_CODE { get; set; }
        /// <summary>
        /// This member belongs to the numbered product-group series even though it is declared
        /// apart from NAME1 to NAME4. Like NAME2 to NAME4 it is typed object.
        /// </summary>
        public string DisplayName_PRODUCT_GROUP_NAME5 { get; set; }
        public object PRODUCT_GROUP_NAME5 { get; set; }
        /// <summary>
        /// Unlike the individual prices, PRICE_RANGE has no _CURRENCY_CODE partner. Its only
        /// related members are the two formatted strings at the end of the class.
        /// </summary>
        public string DisplayName_PRICE_RANGE { get; set; }
        public string PRICE_RANGE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_HIERARCHY { get; set; }
        public string PHYSICAL_LOCATION_HIERARCHY { get; set; }
        /// <summary>
        /// The ISO cab-to-axle value and its unit code sit here, while CAB_TO_AXLE_USA is declared
        /// much earlier. The two systems are separate properties, and nothing converts or
        /// reconciles them.
        /// </summary>
        public string DisplayName_CAB_TO_AXLE_ISO { get; set; }
        public string CAB_TO_AXLE_ISO { get; set; }
        public string DisplayName_CAB_TO_AXLE_ISO_UNIT_CODE { get; set; }
        public string CAB_TO_AXLE_ISO_UNIT_CODE { get; set; }
        public string DisplayName_CAB_TO_AXLE_USA_UNIT_CODE { get; set; }
        public string CAB_TO_AXLE_USA_UNIT_CODE { get; set; }
        public string DisplayName_PRODUCT_STATUS { get; set; }
        public string PRODUCT_STATUS { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_ALIAS { get; set; }
        public string SALES_CENTER_LOCATION_ALIAS { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_ALIAS { get; set; }
        public string PHYSICAL_LOCATION_ALIAS { get; set; }
        /// <summary>
        /// The name is plural but the type is object, so whether it holds one value or a collection
        /// depends on whatever sets it. Readers must test the runtime type before enumerating it.
        /// </summary>
        public string DisplayName_WARRANTY_TYPES_NAMES { get; set; }
        public object WARRANTY_TYPES_NAMES { get; set; }
        /// <summary>
        /// The image members differ in type: the thumbnail and detail images are strings, while
        /// PROMOTION_IMAGES is object-typed. PRODUCT_DETAIL_IMAGES is a single string despite its
        /// plural name, and this class defines no separator for splitting it into a list.
        /// </summary>
        public string DisplayName_PRODUCT_THUMBNAIL_IMAGE { get; set; }
        public string PRODUCT_THUMBNAIL_IMAGE { get; set; }
        public string DisplayName_PRODUCT_DETAIL_IMAGES { get; set; }
        public string PRODUCT_DETAIL_IMAGES { get; set; }
        public string DisplayName_PROMOTION_IMAGES { get; set; }
        public object PROMOTION_IMAGES { get; set; }
        public string DisplayName_TIER { get; set; }
        public string TIER { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_AREA_CODE { get; set; }
        public string SALES_CENTER_LOCATION_AREA_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_AREA_NAME { get; set; }
        public string SALES_CENTER_LOCATION_AREA_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_AREA_CODE { get; set; }
        public string PHYSICAL_LOCATION_AREA_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_AREA_NAME { get; set; }
        public string PHYSICAL_LOCATION_AREA_NAME { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_BRANCH_CODE { get; set; }
        public string SALES_CENTER_LOCATION_BRANCH_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_BRANCH_NAME { get; set; }
        public string SALES_CENTER_LOCATION_BRANCH_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_BRANCH_CODE { get; set; }
        public string PHYSICAL_LOCATION_BRANCH_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_BRANCH_NAME { get; set; }
        public string PHYSICAL_LOCATION_BRANCH_NAME { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_DISTRICT_CODE { get; set; }
        public string SALES_CENTER_LOCATION_DISTRICT_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_DISTRICT_NAME { get; set; }
        public string SALES_CENTER_LOCATION_DISTRICT_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_DISTRICT_CODE { get; set; }
        public string PHYSICAL_LOCATION_DISTRICT_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_DISTRICT_NAME { get; set; }
        public string PHYSICAL_LOCATION_DISTRICT_NAME { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_CUSTOMER_BUSINESS_UNIT_CODE { get; set; }
        public string PHYSICAL_LOCATION_CUSTOMER_BUSINESS_UNIT_CODE { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_CUSTOMER_BUSINESS_UNIT_NAME { get; set; }
        public string PHYSICAL_LOCATION_CUSTOMER_BUSINESS_UNIT_NAME { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_CUSTOMER_BUSINESS_UNIT_CODE { get; set; }
        public string SALES_CENTER_LOCATION_CUSTOMER_BUSINESS_UNIT_CODE { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_CUSTOMER_BUSINESS_UNIT_NAME { get; set; }
        public string SALES_CENTER_LOCATION_CUSTOMER_BUSINESS_UNIT_NAME { get; set; }
        /// <summary>
        /// The languages spoken at the sales center are one string, not a collection, so any
        /// splitting into separate languages is left to the reader.
        /// </summary>
        public string DisplayName_SALES_CENTER_LOCATION_LANGUAGES_SPOKEN { get; set; }
        public string SALES_CENTER_LOCATION_LANGUAGES_SPOKEN { get; set; }
        public string DisplayName_ENGINE_BRAKE_TYPE { get; set; }
        public string ENGINE_BRAKE_TYPE { get; set; }
        public string DisplayName_DOT_INSPECTION { get; set; }
        public object DOT_INSPECTION { get; set; }
        public string DisplayName_IS_EXCLUDED { get; set; }
        public object IS_EXCLUDED { get; set; }
        /// <summary>
        /// PRODUCT_TYPE_NAMES is a separate string from PRODUCT_TYPE_NAME, and neither is derived
        /// from the other.
        /// </summary>
        public string DisplayName_PRODUCT_TYPE_NAMES { get; set; }
        public string PRODUCT_TYPE_NAMES { get; set; }
        /// <summary>
        /// RECENT_CHANGES and NOTIFICATIONS_RECENT_CHANGES are independent strings. Updating one
        /// leaves the other and HIGHEST_PRIORITY_CHANGE_DATE untouched.
        /// </summary>
        public string DisplayName_RECENT_CHANGES { get; set; }
        public string RECENT_CHANGES { get; set; }
        public string DisplayName_HIGHEST_PRIORITY_CHANGE_DATE { get; set; }
        public string HIGHEST_PRIORITY_CHANGE_DATE { get; set; }
        public string DisplayName_WHEEL_PLAN { get; set; }
        public object WHEEL_PLAN { get; set; }
        public string DisplayName_NOTIFICATIONS_RECENT_CHANGES { get; set; }
        public string NOTIFICATIONS_RECENT_CHANGES { get; set; }
        public string DisplayName_PHYSICAL_LOCATION_ADDRESS2 { get; set; }
        public object PHYSICAL_LOCATION_ADDRESS2 { get; set; }
        public string DisplayName_SALES_CENTER_LOCATION_ADDRESS2 { get; set; }
        public object SALES_CENTER_LOCATION_ADDRESS2 { get; set; }
        public string DisplayName_TIER_IMAGE { get; set; }
        public string TIER_IMAGE { get; set; }
        public string DisplayName_PRODUCT_CONDITION { get; set; }
        public string PRODUCT_CONDITION { get; set; }
        /// <summary>
        /// FINAL_PRICE is a fifth amount alongside PRICE, SALES_ASK_PRICE, TAKE_PRICE and
        /// MANAGER_SPECIAL_PRICE, each with its own currency code. The class holds them side by
        /// side and never derives one from another, so they can disagree.
        /// </summary>
        public string DisplayName_FINAL_PRICE { get; set; }
        public string FINAL_PRICE { get; set; }
        public string DisplayName_FINAL_PRICE_CURRENCY_CODE { get; set; }
        public string FINAL_PRICE_CURRENCY_CODE { get; set; }
        public string DisplayName_PRODUCT_LINE { get; set; }
        public string PRODUCT_LINE { get; set; }
        /// <summary>
        /// These three flags are strings like the IS_ flags above, so their true or false meaning
        /// is whatever text the producer put there.
        /// </summary>
        public string DisplayName_PRE_SELL { get; set; }
        public string PRE_SELL { get; set; }
        public string DisplayName_NOT_YET_OUT_SERVICED { get; set; }
        public string NOT_YET_OUT_SERVICED { get; set; }
        public string DisplayName_HAS_RIG_DIG { get; set; }
        public string HAS_RIG_DIG { get; set; }
        /// <summary>
        /// This is the only bool in the class and one of the few values with no DisplayName_
        /// partner. It starts false on a new instance and, unlike the string flags, can never be
        /// null.
        /// </summary>
        public bool SELECTED_FOR_COMPARE { get; set; }
        /// <summary>
        /// From here to the odometer ranges, the members describe cab, engine and transmission
        /// attributes in the same label-and-value pairs. AIR_FAIRINGS, FIFTH_WHEEL_TYPE,
        /// LITER_ENGINE, SEAT_TYPE and SLEEPER_TYPE are object-typed among otherwise string values.
        /// </summary>
        public string DisplayName_AIR_CONDITIONER { get; set; }
        public string AIR_CONDITIONER { get; set; }
        public string DisplayName_AIR_FAIRINGS { get; set; }
        public object AIR_FAIRINGS { get; set; }
        public string DisplayName_AIR_RIDE_CAB { get; set; }
        public string AIR_RIDE_CAB { get; set; }
        public string DisplayName_ALUMINUM_FUEL_TANKS { get; set; }
        public string ALUMINUM_FUEL_TANKS { get; set; }
        public string DisplayName_APU { get; set; }
        public string APU { get; set; }
        public string DisplayName_DOUBLE_BUNK { get; set; }
        public string DOUBLE_BUNK { get; set; }
        public string DisplayName_ENGINE_HORSE_POWER { get; set; }
        public string ENGINE_HORSE_POWER { get; set; }
        public string DisplayName_ENGINE_MANUFACTURER { get; set; }
        public string ENGINE_MANUFACTURER { get; set; }
        public string DisplayName_ENGINE_MODEL { get; set; }
        public string ENGINE_MODEL { get; set; }
        public string DisplayName_FIFTH_WHEEL_TYPE { get; set; }
        public object FIFTH_WHEEL_TYPE { get; set; }
        public string DisplayName_GEAR_RATIO { get; set; }
        public string GEAR_RATIO { get; set; }
        public string DisplayName_ENGINE_BRAKE { get; set; }
        public string ENGINE_BRAKE { get; set; }
        public string DisplayName_LITER_ENGINE { get; set; }
        public object LITER_ENGINE { get; set; }
        public string DisplayName_POWER_LOCKS { get; set; }
        public string POWER_LOCKS { get; set; }
        public string DisplayName_POWER_MIRRORS { get; set; }
        public string POWER_MIRRORS { get; set; }
        public string DisplayName_POWER_WINDOWS { get; set; }
        public string POWER_WINDOWS { get; set; }
        public string DisplayName_PTO_PUMP { get; set; }
        public string PTO_PUMP { get; set; }
        public string DisplayName_SEAT_TYPE { get; set; }
        public object SEAT_TYPE { get; set; }
        public string DisplayName_SINGLE_FUEL_TANK { get; set; }
        public string SINGLE_FUEL_TANK { get; set; }
        public string DisplayName_SLEEPER_SIZE_USA { get; set; }
        public string SLEEPER_SIZE_USA { get; set; }
        public string DisplayName_SLEEPER_TYPE { get; set; }
        public object SLEEPER_TYPE { get; set; }
        public string DisplayName_TRANSMISSION_MANUFACTURER { get; set; }
        public string TRANSMISSION_MANUFACTURER { get; set; }
        public string DisplayName_TRANSMISSION_MODEL { get; set; }
        public string TRANSMISSION_MODEL { get; set; }
        public string DisplayName_TRANSMISSION_SPEEDS { get; set; }
        public string TRANSMISSION_SPEEDS { get; set; }
        public string DisplayName_TRANSMISSION_TYPE { get; set; }
        public string TRANSMISSION_TYPE { get; set; }
        public string DisplayName_WET_KIT { get; set; }
        public string WET_KIT { get; set; }
        /// <summary>
        /// The odometer range strings are separate from the raw readings. Nothing here computes a
        /// range from ODOMETER_READING_ISO or ODOMETER_READING_USA, so a range goes stale if only
        /// the reading is updated.
        /// </summary>
        public string DisplayName_ODOMETER_READING_ISO_RANGE { get; set; }
        public string ODOMETER_READING_ISO_RANGE { get; set; }
        public string DisplayName_ODOMETER_READING_USA_RANGE { get; set; }
        public string ODOMETER_READING_USA_RANGE { get; set; }
        /// <summary>
        /// The ISO sleeper size is declared far from SLEEPER_SIZE_USA. As with the other paired
        /// measurements the two are independent, and neither has a unit-code member.
        /// </summary>
        public string DisplayName_SLEEPER_SIZE_ISO { get; set; }
        public string SLEEPER_SIZE_ISO { get; set; }
        /// <summary>
        /// The _FORMATTED block has no DisplayName_ partners and no link to the raw amounts above.
        /// Each string must be set on its own, so after a change to MANAGER_SPECIAL_PRICE the old
        /// formatted text stays until something rewrites it.
        /// </summary>
        public string MANAGER_SPECIAL_PRICE_FORMATTED { get; set; }
        /// <summary>
        /// Each price carries a plain _FORMATTED string and a _FORMATTED_CURRENCY string. The class
        /// does not say how the two differ, so the code that formats prices must fill both.
        /// </summary>
        public string MANAGER_SPECIAL_PRICE_FORMATTED_CURRENCY { get; set; }
        /// <summary>
        /// Formatted variants exist even for the currency-code members. Each of
        /// MANAGER_SPECIAL_PRICE, PRICE, SALES_ASK_PRICE, TAKE_PRICE and FINAL_PRICE therefore has
        /// four formatted strings: two for the amount and two for its code.
        /// </summary>
        public string MANAGER_SPECIAL_PRICE_CURRENCY_CODE_FORMATTED { get; set; }
        public string MANAGER_SPECIAL_PRICE_CURRENCY_CODE_FORMATTED_CURRENCY { get; set; }
        /// <summary>
        /// The same four-string shape applies to PRICE. A change to PRICE or PRICE_CURRENCY_CODE
        /// needs the matching formatted strings refreshed for display to agree with the raw value.
        /// </summary>
        public string PRICE_FORMATTED { get; set; }
        public string PRICE_FORMATTED_CURRENCY { get; set; }
        public string PRICE_CURRENCY_CODE_FORMATTED { get; set; }
        public string PRICE_CURRENCY_CODE_FORMATTED_CURRENCY { get; set; }
        public string SALES_ASK_PRICE_FORMATTED { get; set; }
        public string SALES_ASK_PRICE_FORMATTED_CURRENCY { get; set; }
        public string SALES_ASK_PRICE_CURRENCY_CODE_FORMATTED { get; set; }
        public string SALES_ASK_PRICE_CURRENCY_CODE_FORMATTED_CURRENCY { get; set; }
        public string TAKE_PRICE_FORMATTED { get; set; }
        public string TAKE_PRICE_FORMATTED_CURRENCY { get; set; }
        public string TAKE_PRICE_CURRENCY_CODE_FORMATTED { get; set; }
        public string TAKE_PRICE_CURRENCY_CODE_FORMATTED_CURRENCY { get; set; }
        /// <summary>
        /// PRICE_RANGE gets only the two amount variants, matching the absence of any PRICE_RANGE
        /// currency-code property above.
        /// </summary>
        public string PRICE_RANGE_FORMATTED { get; set; }
        public string PRICE_RANGE_FORMATTED_CURRENCY { get; set; }
        /// <summary>
        /// The final price follows the same four-string shape as the other prices. A change to
        /// FINAL_PRICE or FINAL_PRICE_CURRENCY_CODE needs these refreshed too, or the formatted and
        /// raw values will differ.
        /// </summary>
        public string FINAL_PRICE_FORMATTED { get; set; }
        public string FINAL_PRICE_FORMATTED_CURRENCY { get; set; }
        public string FINAL_PRICE_CURRENCY_CODE_FORMATTED { get; set; }
        public string FINAL_PRICE_CURRENCY_CODE_FORMATTED_CURRENCY { get; set; }
    }
}
