/*
 * Request body wrapping a list of strings in one property named request.
 */
using System.Collections.Generic;

namespace ZenleFen.ServiceModels
{
    public class CloudFunctionRequest
    {
        public List<string> request { get; set; }
    }
}
