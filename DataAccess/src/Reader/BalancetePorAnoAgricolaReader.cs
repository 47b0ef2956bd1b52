using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    public class BalancetePorAnoAgricolaReader : BasicReader
    {
        /// <summary>
        /// The trial balance of the agricultural year's dates (see BalanceteReader); an unknown year
        /// gives an empty one.
        /// </summary>
        public BalancetePorAnoAgricolaDTO Consulta(FiltroDoBalancetePorAnoAgricolaDTO filtro)
        {
            var ano = Db.GetTable<AnoAgricolaEntity>().FirstOrDefault(a => a.Id == filtro.IdAnoAgricola);
            if (ano == null) return new BalancetePorAnoAgricolaDTO { Contas = new System.Collections.Generic.List<BalanceteDTO.Conta>() };
            return new BalanceteReader().Monta<BalancetePorAnoAgricolaDTO>(ano.AnoFormatado, ano.DataInicial, ano.DataFinal, filtro.IdsEmpresas,
                filtro.CriterioDeApuracaoDoResultado, filtro.IdGrau, filtro.IncluirContasSemSaldo, filtro.IncluirEncerramentoDeExercicio);
        }
    }
}
