namespace Constants.VO
{
    /// <summary>
    /// Body types of a road vehicle in an MDF-e (tpCar); the code keeps its leading zero.
    /// </summary>
    public class TipoDeCarroceriaVO
    {
        public static TipoDeCarroceriaVO NaoAplicavel00 = new TipoDeCarroceriaVO("00", "00 - Não aplicável");

        public string Codigo { get; }
        public string Nome { get; }

        public TipoDeCarroceriaVO(string codigo, string nome)
        {
            Codigo = codigo;
            Nome = nome;
        }
    }
}
