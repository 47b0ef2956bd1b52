/*
 * Runs cost activation for each item of a command and, optionally, closes out each crop's
 * formation account. For each item it checks the year and crop, saves a new AtivacaoDeCustosBO and
 * posts the activation entry built from the costs of the item's period. When the command asks to
 * zero the accounts, it spreads the formation balance over later balance years as CMV and stock
 * adjustments. Repository changes are submitted once per item.
 */
using DataTransfer.DTO;
using Infra.TypeExtension;
using System;
using System.Collections.Generic;
using System.Linq;
using Domain.service;
using Domain.interfaces;

namespace Domain.ContabilidadeGerencial
{
    public class AtivacaoDeCustosService : BasicService
    {
        /// <summary>
        /// Set by AtivaCustos and read by the private methods, so they hold the state of the call
        /// in progress.
        /// </summary>
        private ComandoDeAtivacaoDeCustosDTO comando;
        private int idUsuario;

        public ICustoAAtivarReader CustoAAtivarReader { get; set; }
        public IMovimentoContabilReader MovimentoContabilReader { get; set; }
        public ISumarioDeProducaoPorAnoDeBalancoReader SumarioDeProducaoReader { get; set; }
        public ISumarioDeVendasPorAnoDeBalancoReader SumarioDeVendasReader { get; set; }
        public ISaldoEmEstoquePorAnoDeBalancoReader SaldoEmEstoqueReader { get; set; }

        public void AtivaCustos(ComandoDeAtivacaoDeCustosDTO comando, int idUsuario)
        {
            this.comando = comando;
            this.idUsuario = idUsuario;

            // Items are handled by agricultural year, then by period end date; the sorted list
            // replaces comando.Itens on the caller's object.
            comando.Itens = comando.Itens.OrderBy(i => i.IdAnoAgricola).ThenBy(i => i.Periodo.DataFinal).ToList();

            foreach (var item in comando.Itens)
            {
                ativaCustos(item);
            }
        }

        private void ativaCustos(ComandoDeAtivacaoDeCustosDTO.ItemDTO itemDeComando)
        {
            var anoAgricola = repositorio.AnosAgricolas.ConsultaAno(itemDeComando.IdAnoAgricola);

            if (anoAgricola == null)
                throw new Exception("Ano agrícola não encontrado!");

            anoAgricola.Repositorio = repositorio;

            var cultura = repositorio.Culturas.Consulta(itemDeComando.IdCultura);

            if (cultura == null)
                throw new Exception("Cultura não encontrada!");

            // Only a null account id is rejected here; a zero id passes this check and is rejected
            // later by ContabilizaAtivacao.
            if (cultura.IdContaCulturasEmFormacao == null)
                throw new Exception("Cultura não parametrizada!");

            cultura.Repositorio = repositorio;
            
            var ativacao = new AtivacaoDeCustosBO
            {
                IdEmpresa = itemDeComando.IdEmpresa,
                IdAnoAgricola = itemDeComando.IdAnoAgricola,
                IdCultura = itemDeComando.IdCultura,
                Repositorio = repositorio
            };

            repositorio.AtivacoesDeCustos.SalvaAtivacao(ativacao);

            var custos = CustoAAtivarReader.ListaCustosAAtivar(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura, itemDeComando.Periodo);
            // Formation account movements by balance year, read before the activation entry is
            // saved; ajusta adds the costs back for that reason.
            var movimentosContabeis = MovimentoContabilReader.ListaMovimentosPorAnoDeBalanco((int)cultura.IdContaCulturasEmFormacao, itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola);

            var lancamento = ativacao.ContabilizaAtivacao(custos, itemDeComando.Periodo.DataFinal);
            Repositorio.LancamentosContabeis.Salva(lancamento);

            if(comando.IsZerarContasDeCulturasEmFormacao)
                ajusta(ativacao, itemDeComando, custos, movimentosContabeis);

            // Because changes are submitted per item, items before a failing one have already been
            // submitted.
            Repositorio.SubmitChanges();
        }

        /// <summary>
        /// Spreads the formation balance over balance years by production share, then within each
        /// year between quantity sold (CMV) and stock still held. A positive balance is credited
        /// out of the formation account; a negative one is debited back.
        /// </summary>
        private void ajusta(AtivacaoDeCustosBO ativacao, ComandoDeAtivacaoDeCustosDTO.ItemDTO itemDeComando, List<CustoAAtivarDTO> custos, IEnumerable<MovimentoContabilDTO> movimentosContabeis)
        {
            var sumariosDeProducao = SumarioDeProducaoReader.ListaSumarios(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura);
            var sumariosDeVendas = SumarioDeVendasReader.ListaSumarios(itemDeComando.IdEmpresa, itemDeComando.IdAnoAgricola, itemDeComando.IdCultura);
            var saldosEmEstoque = SaldoEmEstoqueReader.ListaSaldos(itemDeComando.IdEmpresa, itemDeComando.IdCultura);

            // With no production there is nothing to share by, so pending changes are submitted
            // and nothing is adjusted.
            decimal quantidadeProduzida = sumariosDeProducao.Any() ? sumariosDeProducao.Sum(p => p.Quantidade) : 0;

            if (quantidadeProduzida == 0)
            {
                Repositorio.SubmitChanges();
                return;
            }

            decimal valorTotalAjustar = custos.Sum(c => c.Valor);
            // Existing net debit plus the activation entry's net effect on the formation account,
            // which is the sum of the costs. Example: past movements netting 500 and costs of 200
            // give 700.
            decimal diferenca = movimentosContabeis.Sum(m => (m.ValorDebito - m.ValorCredito)) + valorTotalAjustar;

            if (diferenca == 0)
                return;

            var mesInicialDoAnoAgricola = repositorio.ParametrosDeSistema.ValorDeParametroAsInt("MES_INICIAL_DO_ANO_AGRICOLA");
            // Month before the configured start month, wrapping to December: 7 gives 6, and 1 or
            // less gives 12. Adjustments are dated on the last day of that month in each balance
            // year.
            var mesInicial = mesInicialDoAnoAgricola <= 1 ? 12 : mesInicialDoAnoAgricola - 1;

            // ToDictionary throws if two production summaries share an AnoDeBalanco.
            var sumariosDeProducaoPorAno = sumariosDeProducao.ToDictionary(p => p.AnoDeBalanco);
            var sumariosDeVendasPorAno = sumariosDeVendas.ToLookup(p => p.AnoDeBalanco);
            var sumariosDeSaldosEmEstoquePorAno = saldosEmEstoque.ToLookup(e => e.AnoDeBalanco);

            // Only balance years from the period's end year onward are adjusted.
            movimentosContabeis = movimentosContabeis.Where(m => m.AnoDeBalanco >= itemDeComando.Periodo.DataFinal.Year).OrderBy(s => s.AnoDeBalanco).ToList();

            foreach (var movimentoContabil in movimentosContabeis)
            {
                decimal quantidadeProduzidaNoAno = sumariosDeProducaoPorAno.ContainsKey(movimentoContabil.AnoDeBalanco) ? sumariosDeProducaoPorAno[movimentoContabil.AnoDeBalanco].Quantidade : 0;

                // A single movement takes the whole difference; otherwise the share is that year's
                // production over the total, e.g. 300 of 1000 gives 0.3, and 700 × 0.3 = 210.
                decimal percentualDoAno = movimentosContabeis.Count() == 1 ? 1 : quantidadeProduzidaNoAno / quantidadeProduzida;

                decimal sumIcms = decimal.Round(diferenca * percentualDoAno, 2);

                if (sumIcms == 0)
                    continue;

                decimal quantidadeVendidaNoAno = sumariosDeVendasPorAno.Contains(movimentoContabil.AnoDeBalanco) ? sumariosDeVendasPorAno[movimentoContabil.AnoDeBalanco].Sum(v => v.Quantidade) : 0;
                decimal saldoEmEstoqueNoAno = sumariosDeSaldosEmEstoquePorAno.Contains(movimentoContabil.AnoDeBalanco) ? sumariosDeSaldosEmEstoquePorAno[movimentoContabil.AnoDeBalanco].Sum(e => e.Saldo) : 0;

                decimal saldoTotal = quantidadeVendidaNoAno + saldoEmEstoqueNoAno;

                // A year with neither sales nor stock is skipped, and its share stays in the
                // formation account.
                if (saldoTotal == 0)
                    continue;

                DateTime dataDeReferencia = MyDate.UltimoDiaDoMes(mesInicial, movimentoContabil.AnoDeBalanco);

                // Part owed to sales: 210 with 60 sold and 40 in stock gives cmv 126, leaving 84
                // for stock.
                decimal cmv = quantidadeVendidaNoAno == 0 ? 0 : decimal.Round(sumIcms * (quantidadeVendidaNoAno / saldoTotal), 2);

                if (cmv != 0)
                {
                    var sumariosDeVendasNoAno = sumariosDeVendasPorAno[movimentoContabil.AnoDeBalanco].ToList();
                    var lancamentoDeAjusteDeCmv = ativacao.ContabilizaAjusteDeCmv(cmv, sumariosDeVendasNoAno, dataDeReferencia);
                    Repositorio.LancamentosContabeis.Salva(lancamentoDeAjusteDeCmv);
                }

                if (saldoEmEstoqueNoAno == 0)
                    continue;

                decimal saldoAjustarDeEstoque = sumIcms - cmv;

                var valoresDosAjustes = new List<decimal>();
                var saldosDeEstoqueNoAno = sumariosDeSaldosEmEstoquePorAno[movimentoContabil.AnoDeBalanco].ToList();

                foreach (var saldo in saldosDeEstoqueNoAno)
                {
                    decimal ajuste = decimal.Round(saldoAjustarDeEstoque * (saldo.Saldo / saldoEmEstoqueNoAno), 2);
                    valoresDosAjustes.Add(ajuste);
                }

                // The rounding gap goes to the last balance: 10 spread over three equal balances
                // gives 3.33 each, and the last one becomes 3.34.
                decimal somaAjustesOriginais = valoresDosAjustes.Sum() + cmv;
                decimal diferencaAjustes = sumIcms - somaAjustesOriginais;
                if (diferencaAjustes != 0)
                    valoresDosAjustes[valoresDosAjustes.Count - 1] += diferencaAjustes;

                // One entry covers all of the year's stock balances. Each balance then gets a
                // value-only movement with the same amount, in the same order.
                var lancamentoDeAjusteFinanceiro = ativacao.ContabilizaAjusteFinanceiroDeEstoque(saldosDeEstoqueNoAno, valoresDosAjustes, dataDeReferencia);
                Repositorio.LancamentosContabeis.Salva(lancamentoDeAjusteFinanceiro);

                for (int i = 0; i < saldosDeEstoqueNoAno.Count; i++)
                {
                    var saldo = saldosDeEstoqueNoAno[i];
                    var valor = valoresDosAjustes[i];

                    var movimento = ativacao.CriaMovimentoDeAjusteFinanceiroDeEstoque(saldo, idUsuario, valor, dataDeReferencia);
                    Repositorio.MovimentosDeEstoque.SalvaMovimento(movimento);
                }
            }
        }
    }
}
