namespace Domain
{
    public class _ : global::Constants.PropsName { }
}
