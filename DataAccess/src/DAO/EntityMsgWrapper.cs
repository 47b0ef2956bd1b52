namespace DataAccess.DAO
{
    /// <summary>
    /// The outcome of a save: HasErrors is set when the database refused the change.
    /// </summary>
    public class EntityMsgWrapper
    {
        public bool HasErrors { get; set; }
    }
}
