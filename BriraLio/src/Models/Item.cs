/*
 * Plain data holder for an identifier, text and description.
 */
namespace BriraLio.Models
{
	public class Item
	{
		public string Id { get; set; }
		public string Text { get; set; }
		public string Description { get; set; }
	}
}
