namespace Infra.Type
{
    /// <summary>
    /// Edit state of a row held on the client: untouched, new, changed or marked for removal.
    /// </summary>
    public enum State
    {
        Default,
        NEW,
        Added,
        Modified,
        Deleted,
        Removed,
        Excluido
    }
}
