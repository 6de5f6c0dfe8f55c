/*
 * Three font roles for notification text: title, description and subscript.
 */
namespace JaldaNor
{
	public enum NotifyFont
	{
		Title,
		Description,
		Subscript,
	}
}
