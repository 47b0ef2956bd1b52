/*
 * Lists the cost capitalisations of one year, crop and company. For each one it finds the
 * accounting entries whose Origem is the fixed text and whose IdOrigem is its id. It reports the
 * earliest date and the total value of those entries, computed by subqueries in the same database
 * query. Names come from left joins.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    /// <summary>
    /// Holds no state of its own; each call builds and runs a new query.
    /// </summary>
    public class AtivacoesDeCustosReader : BasicReader
    {
        /// <summary>
        /// The capitalisations of the crop's costs of the year in the company, with the first date
        /// and the total value of the entries they generated, latest first.
        /// </summary>
        public List<AtivacaoDeCustosDTO> ListaAtivacoes(int idAnoAgricola, int idCultura, int idEmpresa)
        {
            // The left joins keep a capitalisation whose company, year or crop row is missing,
            // with that name null. Newest is taken to mean highest id.
            return (from ativacao in Db.GetTable<AtivacaoDeCustosEntity>()
                    join empresa in Db.GetTable<EmpresaEntity>() on ativacao.IdEmpresa equals empresa.Id into empresas
                    from empresa in empresas.DefaultIfEmpty()
                    join ano in Db.GetTable<AnoAgricolaEntity>() on ativacao.IdAnoAgricola equals ano.Id into anos
                    from ano in anos.DefaultIfEmpty()
                    join cultura in Db.GetTable<CulturaEntity>() on ativacao.IdCultura equals cultura.Id into culturas
                    from cultura in culturas.DefaultIfEmpty()
                    where ativacao.IdAnoAgricola == idAnoAgricola && ativacao.IdCultura == idCultura && ativacao.IdEmpresa == idEmpresa
                    orderby ativacao.Id descending
                    select new AtivacaoDeCustosDTO
                    {
                        // Min and Sum run over nullable casts. A capitalisation with no entries
                        // then gets DataDeReferencia null and Valor 0 rather than failing. Entries
                        // of 100 and -40 give Valor 60. The link to the entries rests only on the
                        // Origem text, so both sides must use exactly the same string.
                        Id = ativacao.Id,
                        IdEmpresa = ativacao.IdEmpresa,
                        NomeDaEmpresa = empresa.Nome,
                        IdAnoAgricola = ativacao.IdAnoAgricola,
                        AnoFormatado = ano.AnoFormatado,
                        IdCultura = ativacao.IdCultura,
                        NomeDaCultura = cultura.Nome,
                        DataDeReferencia = Db.GetTable<LancamentoContabilEntity>()
                            .Where(l => l.Origem == "Ativação de custos" && l.IdOrigem == ativacao.Id).Min(l => (System.DateTime?)l.DataReferencia),
                        Valor = Db.GetTable<LancamentoContabilEntity>()
                            .Where(l => l.Origem == "Ativação de custos" && l.IdOrigem == ativacao.Id).Sum(l => (decimal?)l.Valor) ?? 0m
                    }).ToList();
        }
    }
}
