/*
 * Paging choices: how many page links to show and results per page.
 */
namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class PagingSettings
    {
        public int PagesToShow { get; set; }
        public int ResultsOnPage { get; set; }
    }
}
