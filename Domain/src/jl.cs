namespace Domain
{
    public class jl : global::Constants.Enums.JsonLabels { }
    public class JL : global::Constants.Enums.JsonLabels { }
}
