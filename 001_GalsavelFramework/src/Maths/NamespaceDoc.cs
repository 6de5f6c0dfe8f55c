namespace Galsavel.Framework.Maths
{
    /// <summary>
    /// Music.cs imports this namespace; nothing from it is used, so it holds no other type.
    /// </summary>
    static class NamespaceDoc
    {
    }
}
