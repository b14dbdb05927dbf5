/*
 * One nested option level under Option: it carries a label, tree path, count, selection flag and
 * numeric range bounds with a step, and has Child1 entries below it.
 */
namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Child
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
		public Child1[] Children { get; set; }
	}
}
