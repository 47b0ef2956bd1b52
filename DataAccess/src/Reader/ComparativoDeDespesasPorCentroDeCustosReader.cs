/*
 * Builds a cost-and-expense comparison across cost centers. ListaDespesas stores the filter, loads
 * the selected cost centers into the report, then fetches the movements and hands them to
 * carregaMovimentacao. carregaMovimentacao walks the CUSTOS and DESPESAS group accounts one grade
 * above the deepest grade, and their analytic child accounts. It fills each account's array with
 * debits minus credits, one slot per cost center. The fields hold per-call state shared by these
 * methods, and the cost centers must load before the movements.
 */
using DataAccess.Context;
using Domain.ContabilidadeGerencial;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    public partial class ComparativoDeDespesasPorCentroDeCustosReader : BasicReader
    {
        private readonly Repositorio repositorio = new Repositorio();

        /// <summary>
        /// Set on every ListaDespesas call and read by the load methods, so each call replaces the
        /// previous call's report.
        /// </summary>
        FiltroDoComparativoDeDespesasPorCentroDeCustosDTO filtro;
        ComparativoDeDespesasPorCentroDeCustosDTO relatorio;
        Dictionary<int, ComparativoDeDespesasPorCentroDeCustosDTO.CentroDeCustoDTO> centrosDeCustosDic;

        public ComparativoDeDespesasPorCentroDeCustosDTO ListaDespesas(FiltroDoComparativoDeDespesasPorCentroDeCustosDTO filtro)
        {
            this.filtro = filtro;
            relatorio = new ComparativoDeDespesasPorCentroDeCustosDTO
            {
                CentrosDeCustos = new List<ComparativoDeDespesasPorCentroDeCustosDTO.CentroDeCustoDTO>(),
                GruposContabeis = new List<ComparativoDeDespesasPorCentroDeCustosDTO.GrupoContabilDTO>()
            };

            // Must run first: carregaMovimentacao sizes each account's Valores from
            // centrosDeCustosDic and indexes it by each center's Sequencia.
            carregaCentrosDeCustos();
            carregaMovimentacao(recuperaMovimentacao().ToList());

            return relatorio;
        }

        void carregaCentrosDeCustos()
        {
            // Sequencia becomes the column index into every account's Valores; three centers get
            // 0, 1 and 2.
            var seq = 0;
            var centrosDeCustos = repositorio.CentrosDeCustos.Lista(filtro.IdsCentrosDeCustos);
            foreach(var cdc in centrosDeCustos)
            {
                var n = new ComparativoDeDespesasPorCentroDeCustosDTO.CentroDeCustoDTO
                {
                    Sequencia = seq++,
                    IdCentroDeCusto = cdc.Id,
                    Nome = cdc.Nome
                };
                relatorio.CentrosDeCustos.Add(n);
            }
            // ToDictionary throws on a repeated cost-center Id.
            centrosDeCustosDic = relatorio.CentrosDeCustos.ToDictionary(s => s.IdCentroDeCusto);
        }

        void carregaMovimentacao(IEnumerable<Movimento> movimentos)
        {
            // A lookup returns an empty sequence for an account with no movements, so its values
            // stay zero.
            var movimentosContaCentro = movimentos.ToLookup(m => m.IdContaContabil);

            var grauAnalitico = repositorio.ContasContabeis.ConsultaMaiorGrau();
            // If the deepest grade is 5, groups are taken from grade 4 and their accounts from
            // grade 5.
            var grauSintetico = grauAnalitico - 1;
            var contasGrupo = repositorio.ContasContabeis.ListaContas().Where(g => g.Grau == grauSintetico && (g.GrupoDoDRE == "CUSTOS" || g.GrupoDoDRE=="DESPESAS")).OrderBy(g => g.Classificacao).ToList();
            
            var contas = repositorio.ContasContabeis.ListaContas().Where(c => c.Grau == grauAnalitico && (c.GrupoDoDRE == "CUSTOS" || c.GrupoDoDRE == "DESPESAS"));
            // Indexing this lookup by a group Id with no analytic children yields an empty
            // sequence, leaving that group with an empty Contas list.
            var contasDeUmGrupo = contas.ToLookup(c => c.IdContaMae);

            foreach (var g in contasGrupo)
            {

                var e = new ComparativoDeDespesasPorCentroDeCustosDTO.GrupoContabilDTO
                {
                    Contas = new List<ComparativoDeDespesasPorCentroDeCustosDTO.ContaContabilDTO>(),
                    Id = g.Id,
                    Nome = g.Nome
                };
                relatorio.GruposContabeis.Add(e);

                var clds = contasDeUmGrupo[g.Id];
                foreach (var c in clds)
                {
                    var newC = new ComparativoDeDespesasPorCentroDeCustosDTO.ContaContabilDTO
                    {
                        Id = c.Id,
                        Nome = c.Nome,
                        CodigoReduzido = c.CodigoReduzido,
                        Valores = new decimal[centrosDeCustosDic.Count]
                    };

                    e.Contas.Add(newC);
                    var movs = movimentosContaCentro[c.Id];
                    foreach (var m in movs)
                    {
                        // Movements for cost centers outside the selection are dropped.
                        if (!centrosDeCustosDic.ContainsKey(m.IdCentroDeCusto))
                            continue;
                        var s = centrosDeCustosDic[m.IdCentroDeCusto];
                        // Assigns rather than adds, so the last movement for an account and center
                        // sets the value. For example, debits 150 and credits 40 give 110.
                        newC.Valores[s.Sequencia] = m.TotalDeDebitos - m.TotalDeCreditos;
                    }
                }

            }
        }

        /// <summary>
        /// Totals of debits and credits for one account in one cost center.
        /// </summary>
        class Movimento
        {
            public int IdContaContabil { get; set; }
            public int IdCentroDeCusto { get; set; }
            public decimal TotalDeDebitos { get; set; }
            public decimal TotalDeCreditos { get; set; }
        }
    }
}
