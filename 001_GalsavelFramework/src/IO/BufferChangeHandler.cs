/*
 * Callback type that receives the BufferLogger whose buffer just gained a line.
 */
namespace Galsavel.Framework.IO
{
    public delegate void BufferChangeHandler(BufferLogger logger);
}
