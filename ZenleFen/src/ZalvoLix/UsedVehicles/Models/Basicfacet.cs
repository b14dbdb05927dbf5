/*
 * Carries the same facet fields as Advancefacet but with Option entries, which nest typed Child
 * and Child1 levels beneath them. CurrencyCode stays an untyped object; the class holds data only.
 */
using System;

namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Basicfacet
	{
		public int Type { get; set; }
		public int Id { get; set; }
		public string Key { get; set; }
		public int Order { get; set; }
		public bool Advance { get; set; }
		public bool IsCollapsable { get; set; }
		public bool ShowZeroCountOption { get; set; }
		public string Name { get; set; }
		public string Metric { get; set; }
		public object CurrencyCode { get; set; }
		public string DisplayName { get; set; }
		public int Count { get; set; }
		public Option[] Options { get; set; }
		public int WorkingFacet { get; set; }
	}
}
