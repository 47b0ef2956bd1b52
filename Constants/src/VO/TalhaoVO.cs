/*
 * Holds an Id, Codigo and Nome as settable properties; Clona returns a new instance with the same
 * three values, so later changes to either copy leave the other unchanged.
 */
namespace Constants.VO
{
    public class TalhaoVO
    {
        public int Id { get; set; }
        public string Codigo { get; set; }
        public string Nome { get; set; }

        public TalhaoVO()
        {
        }

        public TalhaoVO(int id, string codigo, string nome)
        {
            Id = id;
            Codigo = codigo;
            Nome = nome;
        }

        public TalhaoVO Clona()
        {
            return new TalhaoVO(Id, Codigo, Nome);
        }
    }
}
