using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Has no members beyond those inherited from the base reader.
    /// </summary>
    public class AjusteDeEstoqueReader : BasicReader
    {
        public AjusteDeEstoqueReader()
        {

        }
    }
}
