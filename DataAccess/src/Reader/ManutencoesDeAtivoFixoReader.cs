/*
 * Reads fixed-asset maintenances, each with its asset label, its optional supplier and its items.
 * ListaManutencoes narrows the maintenance table by period. The internal Lista does the work for
 * any pre-filtered query, and ManutencaoDeAtivoFixoReader also calls it with a single-id filter.
 * Items for all the listed maintenances are fetched in one query and grouped by maintenance id.
 */
using Constants.VO;
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Maintenances of fixed assets in a period, each with its asset, supplier and items.
    /// </summary>
    public class ManutencoesDeAtivoFixoReader : BasicReader
    {
        /// <summary>
        /// A null period lists every maintenance. Each bound applies only when its Considerar flag
        /// is set, so either end may be left open.
        /// </summary>
        public List<ManutencaoDeAtivoFixoDTO> ListaManutencoes(BasicPeriodoDTO periodo)
        {
            var manutencoes = Db.GetTable<ManutencaoDeAtivoFixoEntity>().AsQueryable();
            if (periodo != null && periodo.ConsiderarDataInicial) manutencoes = manutencoes.Where(m => m.DataReferencia >= periodo.DataInicial.Date);
            // The end bound is exclusive of the next midnight, so the whole final day is included
            // whatever time DataReferencia holds.
            if (periodo != null && periodo.ConsiderarDataFinal) manutencoes = manutencoes.Where(m => m.DataReferencia < periodo.DataFinal.Date.AddDays(1));
            return Lista(manutencoes);
        }

        /// <summary>
        /// The asset is an inner join, so a maintenance whose asset row is missing is not returned.
        /// The supplier is a left join. Results are ordered by reference date, then by Id.
        /// </summary>
        internal List<ManutencaoDeAtivoFixoDTO> Lista(IQueryable<ManutencaoDeAtivoFixoEntity> manutencoes)
        {
            var lista = (from m in manutencoes
                         join item in Db.GetTable<ItemDeImobilizadoEntity>() on m.IdItemDeImobilizado equals item.Id
                         join fornecedor in Db.GetTable<ClienteFornecedorEntity>() on m.IdFornecedor equals fornecedor.Id into fornecedores
                         from fornecedor in fornecedores.DefaultIfEmpty()
                         orderby m.DataReferencia, m.Id
                         select new { m, item.CodigoDeFrota, item.Descricao, NomeDoFornecedor = fornecedor.Nome }).ToList();

            var ids = lista.Select(l => l.m.Id).ToList();
            // One query loads the items of all listed maintenances, ordered by Id. The lookup then
            // gives each maintenance its own items, or an empty list.
            var itens = Db.GetTable<ItemDeManutencaoDeAtivoFixoEntity>().Where(i => ids.Contains(i.IdManutencao)).OrderBy(i => i.Id)
                          .Select(i => new ManutencaoDeAtivoFixoDTO.Item { Id = i.Id, IdManutencao = i.IdManutencao, Descricao = i.Descricao, Quantidade = i.Quantidade, Unidade = i.Unidade, Valor = i.Valor })
                          .ToList().ToLookup(i => i.IdManutencao);

            // The asset label is "code - description" when a fleet code exists, for example "T01 -
            // Tractor", and only the description when the code is empty. Fornecedor is null when
            // IdFornecedor is null. If the id is set but the supplier row is missing, it keeps the
            // id with a null name.
            return lista.Select(l => new ManutencaoDeAtivoFixoDTO
            {
                Id = l.m.Id,
                TimeStamp = l.m.TimeStamp,
                Tipo = l.m.Tipo,
                DataReferencia = l.m.DataReferencia,
                Notas = l.m.Notas,
                HorimetroOdometro = l.m.HorimetroOdometro,
                IdAnoAgricola = l.m.IdAnoAgricola,
                ItemDeImobilizado = new GenericoVO(l.m.IdItemDeImobilizado, string.IsNullOrEmpty(l.CodigoDeFrota) ? l.Descricao : l.CodigoDeFrota + " - " + l.Descricao),
                Fornecedor = l.m.IdFornecedor.HasValue ? new GenericoVO(l.m.IdFornecedor.Value, l.NomeDoFornecedor) : null,
                Itens = itens[l.m.Id].ToList()
            }).ToList();
        }
    }
}
