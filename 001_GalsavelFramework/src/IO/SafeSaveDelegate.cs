/*
 * Callback type taking a SafeSaveStream as its only argument.
 */
namespace Galsavel.Framework.IO
{
    public delegate void SafeSaveDelegate(SafeSaveStream stream);
}
