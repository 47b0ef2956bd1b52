/*
 * Sums realised accounting postings into one row per agricultural year, cost centre and account,
 * all in a single database query. The inner joins to entry, account, cost centre and year leave
 * out postings without a cost centre or with any missing related row. Each of the filter's three
 * id lists narrows the result only when it has ids; a null or empty list means no limit on that
 * field.
 */
using DataAccess.Entity;
using DataTransfer.DTO;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Reader
{
    public class DespesasPorAnoECentroDeCustosReader : BasicReader
    {
        /// <summary>
        /// The realised postings (debit minus credit) with a cost centre, summed by agricultural
        /// year, cost centre and account; each list of the filter limits the result when it has ids.
        /// </summary>
        public List<DespesasPorAnoECentroDeCustosDTO> ListaDespesas(FiltroDeDespesasPorAnoECentroDeCustosDTO filtro)
        {
            // Null lists become empty lists, so Contains can always be translated and the flags
            // below read false.
            var idsAnos = filtro.IdsAnosAgricolas ?? new List<int>();
            var idsEmpresas = filtro.IdsEmpresas ?? new List<int>();
            var idsCentros = filtro.IdsCentrosDeCustos ?? new List<int>();
            // The flags are worked out in memory and reach the query as constants; with an empty
            // list the condition holds for every row.
            bool filtrarAnos = idsAnos.Any(), filtrarEmpresas = idsEmpresas.Any(), filtrarCentros = idsCentros.Any();
            // Rows come out sorted by the year's starting year, then cost-centre name, then
            // account classification.
            return (from partida in Db.GetTable<PartidaContabilEntity>()
                    join lancamento in Db.GetTable<LancamentoContabilEntity>() on partida.IdLancamento equals lancamento.Id
                    join conta in Db.GetTable<ContaContabilEntity>() on partida.IdContaContabil equals conta.Id
                    join centro in Db.GetTable<CentroDeCustoEntity>() on partida.IdCentroDeCusto equals centro.Id
                    join ano in Db.GetTable<AnoAgricolaEntity>() on lancamento.IdAnoAgricola equals ano.Id
                    where !lancamento.IsPrevisao && !partida.IsPrevisao
                          && (!filtrarAnos || idsAnos.Contains(lancamento.IdAnoAgricola))
                          && (!filtrarEmpresas || idsEmpresas.Contains(lancamento.IdEmpresa))
                          && (!filtrarCentros || idsCentros.Contains(centro.Id))
                    group partida by new
                    {
                        // The names and codes are part of the key so they can be selected without
                        // further joins; postings with the same year, centre and account fall into
                        // one row.
                        IdAno = ano.Id, ano.AnoFormatado, ano.AnoInicial, IdCentro = centro.Id, NomeDoCentro = centro.Nome,
                        IdConta = conta.Id, conta.CodigoReduzido, conta.Classificacao, NomeDaConta = conta.Nome
                    } into partidas
                    orderby partidas.Key.AnoInicial, partidas.Key.NomeDoCentro, partidas.Key.Classificacao
                    select new DespesasPorAnoECentroDeCustosDTO
                    {
                        IdAnoAgricola = partidas.Key.IdAno,
                        AnoFormatado = partidas.Key.AnoFormatado,
                        IdCentroDeCusto = partidas.Key.IdCentro,
                        NomeDoCentroDeCusto = partidas.Key.NomeDoCentro,
                        IdConta = partidas.Key.IdConta,
                        CodigoReduzido = partidas.Key.CodigoReduzido,
                        Classificacao = partidas.Key.Classificacao,
                        NomeDaConta = partidas.Key.NomeDaConta,
                        Valor = partidas.Sum(p => p.Natureza == "DEBITO" ? p.Valor : -p.Valor)
                    }).ToList();
        }
    }
}
