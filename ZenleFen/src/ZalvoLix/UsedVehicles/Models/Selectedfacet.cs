/*
 * Facet holder with the same fields as Basicfacet, except that Metric is an untyped object and its
 * Options are Option2 entries; the class carries data only.
 */
using System;

namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Selectedfacet
	{
		public int Type { get; set; }
		public int Id { get; set; }
		public string Key { get; set; }
		public int Order { get; set; }
		public bool Advance { get; set; }
		public bool IsCollapsable { get; set; }
		public bool ShowZeroCountOption { get; set; }
		public string Name { get; set; }
		public object Metric { get; set; }
		public object CurrencyCode { get; set; }
		public string DisplayName { get; set; }
		public int Count { get; set; }
		public Option2[] Options { get; set; }
		public int WorkingFacet { get; set; }
	}
}
