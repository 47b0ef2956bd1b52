namespace Infra.Type
{
    /// <summary>
    /// Two objects kept together, e.g. a receipt and the items it was built from.
    /// </summary>
    public class Par
    {
        public object Objeto1 { get; set; }
        public object Objeto2 { get; set; }

        public Par(object objeto1, object objeto2)
        {
            Objeto1 = objeto1;
            Objeto2 = objeto2;
        }
    }
}
