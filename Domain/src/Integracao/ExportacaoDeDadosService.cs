/*
 * Builds export batches of payments or receipts as ExportacaoDeDadosBO objects whose items are
 * semicolon-separated text lines and whose Sumario holds the count and column totals.
 * ExportaPagamentos loads the payments itself for a business unit and period, ordered by Id.
 * ExportaRecebimentos formats receipts supplied by the caller, in the order given. Both stamp the
 * current time and the session user's Id, number the lines from 1 through Sequencia, and attach
 * each line with AdicionaItem so it follows later Id or repository changes on the export.
 */
using Domain.Financeiro;
using Domain.service;
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
namespace Domain.Integracao
{
    public class ExportacaoDeDadosService : BasicService
    {

        /// <summary>
        /// The repository serves the session-user lookup and the payment queries, and is handed to
        /// every export and item created here.
        /// </summary>
        public ExportacaoDeDadosService(Domain.interfaces.IRepositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public ExportacaoDeDadosBO ExportaPagamentos(ParametrosDeExportacaoDeDadosDTO parametros)
        {
            var exportacao = new ExportacaoDeDadosBO
            {
                DataEHora = DateTime.Now,
                DataInicial = parametros.Periodo.DataInicial,
                DataFinal = parametros.Periodo.DataFinal,
                IdUnidadeDeNegocio = parametros.IdUnidadeDeNegocio,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Repositorio = repositorio,
                Tipo = "Pagamentos"
            };
           
            // Ordering by Id makes Sequencia follow payment Id. ToList runs the query once, so the
            // loop, Count and the seven Sum calls all see the same rows.
            var pagamentos = repositorio.PagamentosDeTitulosParaExportacao.ListaPagamentos(parametros.IdUnidadeDeNegocio, parametros.Periodo).OrderBy(p => p.Id).ToList();

            // Both calls run before the loop, which reads ContaAPagar.IdOrigem from each payment.
            repositorio.Associa(pagamentos);
            repositorio.ContasAPagar.CarregaPool(parametros.IdUnidadeDeNegocio, parametros.Periodo);

            int seq = 0;
            foreach (var pagamento in pagamentos)
            {
                // Produces 15 fields; absent nullable ids and null texts become empty fields. No
                // format provider is passed, so the current culture decides the separators: 1234.5
                // prints as "1,234.50" under an English culture or "1.234,50" under pt-BR, and the
                // date separator may differ as well.
                string linha = string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12};{13};{14}",
                    pagamento.Id,
                    pagamento.ContaAPagar.IdOrigem.HasValue ? pagamento.ContaAPagar.IdOrigem.Value.ToString() : string.Empty,
                    pagamento.DataPagamento.ToString("dd/MM/yyyy"),
                    pagamento.FormaPagamento,
                    pagamento.NumeroCheque ?? string.Empty,
                    pagamento.NumeroComprovante ?? string.Empty,
                    pagamento.IdMovimentacaoFinanceira.HasValue ? pagamento.IdMovimentacaoFinanceira.ToString() : string.Empty,
                    pagamento.ValorPrincipal.ToString("#,##0.00"),
                    pagamento.ValorDosJuros.ToString("#,##0.00"),
                    pagamento.ValorDaMulta.ToString("#,##0.00"),
                    pagamento.ValorDeOutrosAcrescimos.ToString("#,##0.00"),
                    pagamento.ValorDosDescontos.ToString("#,##0.00"),
                    pagamento.ValorDaVariacaoCambial.ToString("#,##0.00"),
                    pagamento.ValorBaixaProvisaoJuros.ToString("#,##0.00"),
                    pagamento.IdContaCorrente.HasValue ? pagamento.IdContaCorrente.ToString() : string.Empty);

                var item = new ExportacaoDeDadosBO.Item()
                {
                    Dados = linha,
                    Repositorio = repositorio,
                    Sequencia = ++seq,
                };
                
                exportacao.AdicionaItem(item);
            }

            // The summary has eight fields, the count followed by seven totals in the same order
            // as the money columns of each line. With no payments it is
            // "0;0.00;0.00;0.00;0.00;0.00;0.00;0.00", because Sum of an empty list is 0.
            var qtd = pagamentos.Count().ToString();
            var somaPrincipal = pagamentos.Sum(p => p.ValorPrincipal).ToString("#,##0.00");
            var somaJuros = pagamentos.Sum(p => p.ValorDosJuros).ToString("#,##0.00");
            var somaMulta = pagamentos.Sum(p => p.ValorDaMulta).ToString("#,##0.00");
            var somaOutrosAcrescimos = pagamentos.Sum(p => p.ValorDeOutrosAcrescimos).ToString("#,##0.00");
            var somaDescontos = pagamentos.Sum(p => p.ValorDosDescontos).ToString("#,##0.00");
            var somaVariacaoCambial = pagamentos.Sum(p => p.ValorDaVariacaoCambial).ToString("#,##0.00");
            var somaProvisaoJuros = pagamentos.Sum(p => p.ValorBaixaProvisaoJuros).ToString("#,##0.00");
            exportacao.Sumario = string.Format("{0};{1};{2};{3};{4};{5};{6};{7}",
                qtd,
                somaPrincipal,
                somaJuros,
                somaMulta,
                somaOutrosAcrescimos,
                somaDescontos,
                somaVariacaoCambial,
                somaProvisaoJuros);
            
            return exportacao;
        }

        /// <summary>
        /// The receipts are enumerated eight times (the loop, Count and six Sums). A lazily
        /// evaluated sequence runs again each time and must yield the same elements for the lines
        /// and totals to agree.
        /// </summary>
        public ExportacaoDeDadosBO ExportaRecebimentos(ParametrosDeExportacaoDeDadosDTO parametros, IEnumerable<RecebimentoDeTituloDTO> recebimentos)
        {
            var exportacao = new ExportacaoDeDadosBO
            {
                DataEHora = DateTime.Now,
                DataInicial = parametros.Periodo.DataInicial,
                DataFinal = parametros.Periodo.DataFinal,
                IdUnidadeDeNegocio = parametros.IdUnidadeDeNegocio,
                IdUsuario = repositorio.Usuarios.ConsultaUsuarioDaSessao().Id,
                Repositorio = repositorio,
                Tipo = "Recebimentos"
            };

            int seq = 0;
            foreach (var recebimento in recebimentos)
            {
                // Produces 13 fields; unlike payment lines it has no payment method or receipt
                // number, and it ends with DataCredito. The same culture-dependent number and date
                // formatting applies.
                string linha = string.Format("{0};{1};{2};{3};{4};{5};{6};{7};{8};{9};{10};{11};{12}",
                    recebimento.IdRecebimento,
                    recebimento.IdOrigemDaContaAReceber.HasValue ? recebimento.IdOrigemDaContaAReceber.Value.ToString() : string.Empty,
                    recebimento.DataRecebimento.ToString("dd/MM/yyyy"),
                    recebimento.NumeroDoCheque ?? string.Empty,
                    recebimento.IdMovimentacaoFinanceira.HasValue ? recebimento.IdMovimentacaoFinanceira.ToString() : string.Empty,
                    recebimento.ValorPrincipal.ToString("#,##0.00"),
                    recebimento.ValorDosJuros.ToString("#,##0.00"),
                    recebimento.ValorDaMulta.ToString("#,##0.00"),
                    recebimento.ValorDeOutrosAcrescimos.ToString("#,##0.00"),
                    recebimento.ValorDosDescontos.ToString("#,##0.00"),
                    recebimento.ValorDaVariacaoCambial.ToString("#,##0.00"),
                    recebimento.IdContaCorrente.HasValue ? recebimento.IdContaCorrente.ToString() : string.Empty,
                    recebimento.DataCredito.ToString("dd/MM/yyyy"));

                var item = new ExportacaoDeDadosBO.Item()
                {
                    Dados = linha,
                    Repositorio = repositorio,
                    Sequencia = ++seq
                };

                exportacao.AdicionaItem(item);
            }

            var qtd = recebimentos.Count().ToString();
            var somaPrincipal = recebimentos.Sum(p => p.ValorPrincipal).ToString("#,##0.00");
            var somaJuros = recebimentos.Sum(p => p.ValorDosJuros).ToString("#,##0.00");
            var somaMulta = recebimentos.Sum(p => p.ValorDaMulta).ToString("#,##0.00");
            var somaOutrosAcrescimos = recebimentos.Sum(p => p.ValorDeOutrosAcrescimos).ToString("#,##0.00");
            var somaDescontos = recebimentos.Sum(p => p.ValorDosDescontos).ToString("#,##0.00");
            var somaVariacaoCambial = recebimentos.Sum(p => p.ValorDaVariacaoCambial).ToString("#,##0.00");
            // Seven fields, the count followed by six totals; there is no provision-interest total
            // here, unlike the payment summary.
            exportacao.Sumario = string.Format("{0};{1};{2};{3};{4};{5};{6}",
                qtd,
                somaPrincipal,
                somaJuros,
                somaMulta,
                somaOutrosAcrescimos,
                somaDescontos,
                somaVariacaoCambial);

            return exportacao;
        }
    }
}
