/*
 * Callback receiving a VersionChecker plus the current and retrieved VersionInfo.
 */
namespace Galsavel.Framework.Networking
{
    public delegate void VersionCompareHandler(VersionChecker source, VersionInfo current, VersionInfo retrieved);
}
