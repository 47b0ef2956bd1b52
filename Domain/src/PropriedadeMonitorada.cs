namespace Domain
{
    public class PropriedadeMonitorada : global::Constants.PropsName { }
}
