/*
 * Lists budgets, loads one budget with its amounts, and sums accounting postings per account and
 * month for comparison. Both single-budget lookups pass a filtered query to Consulta, which takes
 * the first match. Consulta fills the header, turns the comma-separated id lists into names,
 * creates the columns and loads the amount rows. Both movement lists pass a filter on the
 * posting's unit or cost centre to ListaMovimentos, which does the date and company filtering and
 * the grouping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataAccess.Entity;
using DataTransfer.DTO;
using DataTransfer.Proxy;

namespace DataAccess.Reader
{
    /// <summary>
    /// Reads the budgets (numbered and versioned, with their monthly amounts per account) and the
    /// accounting movements per account and month that a budget is compared with.
    /// </summary>
    public class OrcamentoReader : BasicReader
    {
        /// <summary>
        /// The budgets, latest number and version first.
        /// </summary>
        public List<OrcamentoProxy> ListaOrcamentos()
        {
            // Ordered by Numero and then by Versao, both descending, so the newest version of the
            // highest number comes first.
            return Db.GetTable<OrcamentoEntity>()
                .OrderByDescending(o => o.Numero).ThenByDescending(o => o.Versao)
                .Select(o => new OrcamentoProxy
                {
                    Id = o.Id,
                    Numero = o.Numero,
                    Versao = o.Versao,
                    Titulo = o.Titulo,
                    DataInicial = o.DataInicial,
                    DataFinal = o.DataFinal,
                    Abrangencia = o.Abrangencia
                }).ToList();
        }

        /// <summary>
        /// The budget with its amounts; null when there is none with this id.
        /// </summary>
        public OrcamentoDTO ConsultaOrcamento(int idOrcamento)
        {
            // Passes a query filtered by id; Consulta returns null when nothing matches.
            return Consulta(Db.GetTable<OrcamentoEntity>().Where(o => o.Id == idOrcamento));
        }

        /// <summary>
        /// The budget of this number and version with its amounts; null when there is none.
        /// </summary>
        public OrcamentoDTO ConsultaOrcamentoPorNumeroEVersao(int numero, int versao)
        {
            // Passes a query filtered by number and version; Consulta uses the first match.
            return Consulta(Db.GetTable<OrcamentoEntity>().Where(o => o.Numero == numero && o.Versao == versao));
        }

        /// <summary>
        /// The accounting movements of the companies' business units in the period, summed by
        /// account and month (credits less debits: a debit is negative).
        /// </summary>
        public List<MovimentoContabilPorContaEMesDTO> ListaMovimentoContabilPorContaMesEUnidadeDeNegocio(IEnumerable<int> idsEmpresas, IEnumerable<int> idsUnidades, DateTime dataInicial, DateTime dataFinal)
        {
            // The ids are copied to a list for the Contains inside the filter. Postings with no
            // business unit never match.
            var unidades = idsUnidades.ToList();
            return ListaMovimentos(idsEmpresas, dataInicial, dataFinal, p => p.IdUnidadeDeNegocio != null && unidades.Contains(p.IdUnidadeDeNegocio.Value));
        }

        /// <summary>
        /// The accounting movements of the companies' cost centres in the period, summed by
        /// account and month (credits less debits: a debit is negative).
        /// </summary>
        public List<MovimentoContabilPorContaEMesDTO> ListaMovimentoContabilPorContaMesECentroDeCusto(IEnumerable<int> idsEmpresas, IEnumerable<int> idsCentrosDeCustos, DateTime dataInicial, DateTime dataFinal)
        {
            var centros = idsCentrosDeCustos.ToList();
            // Postings with no cost centre never match.
            return ListaMovimentos(idsEmpresas, dataInicial, dataFinal, p => p.IdCentroDeCusto != null && centros.Contains(p.IdCentroDeCusto.Value));
        }

        /// <summary>
        /// The filter is an expression, so it is applied to the posting table inside the query.
        /// Forecast entries and balance transfer entries are excluded.
        /// </summary>
        private List<MovimentoContabilPorContaEMesDTO> ListaMovimentos(IEnumerable<int> idsEmpresas, DateTime dataInicial, DateTime dataFinal, System.Linq.Expressions.Expression<Func<PartidaContabilEntity, bool>> filtro)
        {
            var empresas = idsEmpresas.ToList();
            // Whole days, with the day after dataFinal as an exclusive end.
            var inicio = dataInicial.Date;
            var fim = dataFinal.Date.AddDays(1);
            var movimentos = from partida in Db.GetTable<PartidaContabilEntity>().Where(filtro)
                             join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                             where empresas.Contains(lancamento.IdEmpresa) && lancamento.DataReferencia >= inicio && lancamento.DataReferencia < fim
                                   && !lancamento.IsPrevisao && !lancamento.IsTransferenciaDeSaldo
                             select new { partida.IdContaContabil, lancamento.DataReferencia, partida.Natureza, partida.Valor };
            // Grouping runs in memory and uses only the account and the month number. The year is
            // not part of the key, so the same month of two different years falls into one group.
            // Credits add, debits subtract and any other nature counts as zero, so a credit of 300
            // and a debit of 120 give 180.
            return movimentos.ToList()
                .GroupBy(p => new { p.IdContaContabil, p.DataReferencia.Month })
                .Select(grupo => new MovimentoContabilPorContaEMesDTO
                {
                    IdConta = grupo.Key.IdContaContabil,
                    Mes = grupo.Key.Month,
                    Valor = grupo.Sum(p => p.Natureza == "CREDITO" ? p.Valor : p.Natureza == "DEBITO" ? -p.Valor : 0m)
                }).ToList();
        }

        private OrcamentoDTO Consulta(IQueryable<OrcamentoEntity> query)
        {
            // Takes the first row of the query and returns null when there is none.
            var entity = query.FirstOrDefault();
            if (entity == null) return null;

            var orcamento = new OrcamentoDTO
            {
                Id = entity.Id,
                TimeStamp = entity.TimeStamp,
                Numero = entity.Numero,
                Versao = entity.Versao,
                Titulo = entity.Titulo,
                DataInicial = entity.DataInicial,
                DataFinal = entity.DataFinal,
                Abrangencia = entity.Abrangencia,
                IdsEmpresas = ListaDeIds(entity.IdsEmpresas),
                IdsUnidadesDeNegocio = ListaDeIds(entity.IdsUnidadesDeNegocio),
                IdsCentrosDeCustos = ListaDeIds(entity.IdsCentrosDeCustos)
            };
            // Names are sorted alphabetically and joined with ", ". An empty id list gives an
            // empty text.
            orcamento.NomesDasEmpresas = string.Join(", ", Db.GetTable<EmpresaEntity>().Where(e => orcamento.IdsEmpresas.Contains(e.Id)).OrderBy(e => e.Nome).Select(e => e.Nome).ToList());
            orcamento.NomesDasUnidadesDeNegocio = string.Join(", ", Db.GetTable<UnidadeDeNegocioEntity>().Where(u => orcamento.IdsUnidadesDeNegocio.Contains(u.Id)).OrderBy(u => u.Nome).Select(u => u.Nome).ToList());
            orcamento.NomesDosCentrosDeCustos = string.Join(", ", Db.GetTable<CentroDeCustoEntity>().Where(c => orcamento.IdsCentrosDeCustos.Contains(c.Id)).OrderBy(c => c.Nome).Select(c => c.Nome).ToList());
            orcamento.CriaColunas(orcamento.NumeroDeMeses + 1);

            // Amounts are listed in Id order. The account join is a left join, so an amount whose
            // account is missing keeps its row, with IsContaAtiva false through the bool? cast and
            // a null description. ValorTotal adds the twelve months, so twelve months of 10 give
            // 120.
            orcamento.Verbas = (from verba in Db.GetTable<VerbaDeOrcamentoEntity>()
                                where verba.IdOrcamento == entity.Id
                                join conta in Db.GetTable<ContaContabilEntity>() on verba.IdConta equals conta.Id into contas
                                from conta in contas.DefaultIfEmpty()
                                orderby verba.Id
                                select new OrcamentoDTO.Verba
                                {
                                    Id = verba.Id,
                                    TimeStamp = verba.TimeStamp,
                                    IdOrcamento = verba.IdOrcamento,
                                    Grupo = verba.Grupo,
                                    IdConta = verba.IdConta,
                                    IsContaAtiva = (bool?)conta.Ativa ?? false,
                                    DescricaoDaConta = conta.Nome,
                                    Valor01 = verba.Valor01,
                                    Valor02 = verba.Valor02,
                                    Valor03 = verba.Valor03,
                                    Valor04 = verba.Valor04,
                                    Valor05 = verba.Valor05,
                                    Valor06 = verba.Valor06,
                                    Valor07 = verba.Valor07,
                                    Valor08 = verba.Valor08,
                                    Valor09 = verba.Valor09,
                                    Valor10 = verba.Valor10,
                                    Valor11 = verba.Valor11,
                                    Valor12 = verba.Valor12,
                                    ValorTotal = verba.Valor01 + verba.Valor02 + verba.Valor03 + verba.Valor04 + verba.Valor05 + verba.Valor06
                                               + verba.Valor07 + verba.Valor08 + verba.Valor09 + verba.Valor10 + verba.Valor11 + verba.Valor12
                                }).ToList();
            return orcamento;
        }

        /// <summary>
        /// Parses the same way as lista in OrcadoRealizadoReader. Null or empty text gives an empty
        /// list, and an entry that is not an integer makes int.Parse throw.
        /// </summary>
        private static List<int> ListaDeIds(string lista)
        {
            return (lista ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse).ToList();
        }
    }
}
