namespace Constants.VO
{
    /// <summary>
    /// Wheel set types of a road vehicle in an MDF-e (tpRod); the code keeps its leading zero.
    /// </summary>
    public class TipoDeRodadoVO
    {
        public static TipoDeRodadoVO CavaloMecanico03 = new TipoDeRodadoVO("03", "03 - Cavalo mecânico");

        public string Codigo { get; }
        public string Nome { get; }

        public TipoDeRodadoVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
