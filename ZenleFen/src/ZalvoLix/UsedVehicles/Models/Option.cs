/*
 * Top-level option of a Basicfacet: it holds a label, tree path, count, selection flag, range
 * bounds and step, plus typed Child entries beneath it.
 */
namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Option
	{
		public string DisplayName { get; set; }
		public string Name { get; set; }
		public string TreeNodePath { get; set; }
		public int Count { get; set; }
		public bool Selected { get; set; }
		public double Min { get; set; }
		public double Max { get; set; }
		public int Step { get; set; }
		public double CurrentMin { get; set; }
		public double CurrentMax { get; set; }
		public Child[] Children { get; set; }
	}
}
