/*
 * Option shape used by Selectedfacet; it has the same fields as Option except Children, which is a
 * single untyped object rather than an array.
 */
namespace ZenleFen.ZalvoLix.UsedVehicles.Models
{
	public class Option2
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
		public object Children { get; set; }
	}
}
