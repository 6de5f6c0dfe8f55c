/*
 * Declares a parameterless callback that answers a yes-or-no condition.
 */
namespace Galsavel.Framework.AI
{
	public delegate bool NodeConditionDelegate();
}
