namespace Constants.Enums
{
    /// <summary>
    /// The property names under the name the JSON-facing objects use for them.
    /// </summary>
    public class JsonLabels : PropsName { }
}
