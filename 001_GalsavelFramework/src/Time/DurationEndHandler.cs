/*
 * Declares a callback type that receives a Duration and returns nothing.
 */
namespace Galsavel.Framework.Time
{
	public delegate void DurationEndHandler(Duration duration);
}
