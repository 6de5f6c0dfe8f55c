/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Galsavel.Framework.Imaging
{
    public delegate void IdleDelegate();
}
