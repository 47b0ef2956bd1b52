/*
 * Wraps one string, which the constructor sets and which stays writable afterwards.
 */
namespace DataTransfer.DTO
{
	public class TextContainerDTO
	{
		public TextContainerDTO(string text)
		{
			Text = text;
		}
		public string Text { get; set; }
	}
}
