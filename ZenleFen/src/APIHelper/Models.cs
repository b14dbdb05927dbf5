/*
 * Declares enums that name the deployment environment and the kind of GraphQL request being sent.
 */
namespace ZenleFen.APIHelper
{
    public enum CurrentEnvironment
    {
        Dev, QA, Prod, Demo, UAT
    }

    public enum GraphQLRequestType
    {
        Locations, Vehicles, ScheduleService, FuelReceipts, Groups, Scan, RoadsideCase, Inspection, Defects, EldDefects, Default
    }

}
