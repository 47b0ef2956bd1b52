/*
 * Filters one asset's maintenances of one agricultural year by the period's optional start and
 * end. The still-unrun query goes to ManutencoesDeAtivoFixoReader.Lista, which builds the rows and
 * items, and the item values are summed into a total.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// The maintenances of one fixed asset in an agricultural year and period, with their items and
    /// total.
    /// </summary>
    public class DetalhesDasManutencoesDoAtivoFixoReader : BasicReader
    {
        public DetalhesDasManutencoesDoAtivoFixoDTO Consulta(int idItemDeImobilizado, BasicPeriodoDTO periodo, int idAnoAgricola)
        {
            var manutencoes = Db.GetTable<ManutencaoDeAtivoFixoEntity>().Where(m => m.IdItemDeImobilizado == idItemDeImobilizado && m.IdAnoAgricola == idAnoAgricola);
            // A null period, or unset flags, leaves that side of the date range open.
            if (periodo != null && periodo.ConsiderarDataInicial) manutencoes = manutencoes.Where(m => m.DataReferencia >= periodo.DataInicial.Date);
            // The exclusive next-day bound keeps the whole final day: a final date of 10/05 means
            // before 11/05 00:00.
            if (periodo != null && periodo.ConsiderarDataFinal) manutencoes = manutencoes.Where(m => m.DataReferencia < periodo.DataFinal.Date.AddDays(1));

            var lista = new ManutencoesDeAtivoFixoReader().Lista(manutencoes);
            return new DetalhesDasManutencoesDoAtivoFixoDTO
            {
                IdItemDeImobilizado = idItemDeImobilizado,
                Manutencoes = lista,
                ValorTotal = lista.SelectMany(m => m.Itens).Sum(i => i.Valor)
            };
        }
    }
}
