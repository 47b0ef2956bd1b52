using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the growth stages of the crops.
    /// </summary>
    public class FaseDeCulturaReader : BasicReader
    {
        /// <summary>
        /// All stages, by crop name and then in their sequence within the crop.
        /// </summary>
        public FasesDeCulturasDTO ListaFases()
        {
            var fases = from fase in Db.GetTable<FaseDeCulturaEntity>()
                        join cultura in Db.GetTable<CulturaEntity>() on fase.IdCultura equals cultura.Id
                        orderby cultura.Nome, fase.Sequencia
                        select new FasesDeCulturasDTO.FaseDTO
                        {
                            Id = fase.Id,
                            IdCultura = fase.IdCultura,
                            NomeDaCultura = cultura.Nome,
                            Sequencia = fase.Sequencia,
                            Nome = fase.Nome
                        };
            return new FasesDeCulturasDTO { Fases = fases.ToList() };
        }
    }
}
