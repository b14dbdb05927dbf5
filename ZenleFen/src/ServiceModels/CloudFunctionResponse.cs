/*
 * Response with date, state, total and gallon, each kept as a string, so numeric values need
 * parsing.
 */
using System;
namespace ZenleFen.ServiceModels
{
    public class CloudFunctionResponse
    {
        public String date { get; set; }
        public String state { get; set; }
        public String total { get; set; }
        public String gallon { get; set; }
    }
}
