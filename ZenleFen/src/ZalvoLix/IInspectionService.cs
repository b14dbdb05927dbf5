/*
 * Declares inspection calls: fetch items with a post string, and submit results along with
 * coordinate strings.
 */
using System.Threading.Tasks;
using ZenleFen.Models;

namespace ZenleFen.ZalvoLix
{
    public interface IInspectionService
    {
        Task<GraphqlResponse> GetInspectionItems(string postData);
        Task<CreateInspection> SubmitInspection(string[] coordinates, Inspection inspections);
    }
}
