namespace Domain
{
    public class PropertyChangedArgs : global::Constants.PropsName { }
}
