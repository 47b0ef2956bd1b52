/*
 * Plain user value object with Id and Nome; the empty constructor leaves Id 0 and Nome null.
 */
namespace Constants.VO
{
    public class UsuarioVO
    {
        public int Id { get; set; }
        public string Nome { get; set; }

        public UsuarioVO()
        { }

        public UsuarioVO(int id, string nome)
        {
            this.Id = id;
            this.Nome = nome;
        }
    }
}
