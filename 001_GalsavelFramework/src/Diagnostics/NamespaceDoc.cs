namespace Galsavel.Framework.Diagnostics
{
    /// <summary>
    /// Physics/Shape.cs imports this namespace; nothing from it is used, so it holds no other type.
    /// </summary>
    static class NamespaceDoc
    {
    }
}
