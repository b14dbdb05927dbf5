/*
 * Option shape used by Advancefacet; it differs from Option only in that TreeNodePath is an
 * untyped object and Children is an untyped object array.
 */
namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Option1
	{
		public string DisplayName { get; set; }
		public string Name { get; set; }
		public object TreeNodePath { get; set; }
		public int Count { get; set; }
		public bool Selected { get; set; }
		public double Min { get; set; }
		public double Max { get; set; }
		public int Step { get; set; }
		public double CurrentMin { get; set; }
		public double CurrentMax { get; set; }
		public object[] Children { get; set; }
	}
}
