namespace DataAccess.Entity
{
    /// <summary>
    /// The property-name constants under the short name the entities use.
    /// </summary>
    public class Props : global::Constants.PropsName { }
}
