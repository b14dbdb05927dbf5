/*
 * Deepest typed option level, with the same fields as Child; its Children array holds untyped
 * objects, so nesting below this level is not modelled.
 */
namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Child1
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
		public object[] Children { get; set; }
	}
}
