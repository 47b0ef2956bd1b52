/*
 * Posts sales invoices to the accounting ledger as entries made of debit and credit lines, using
 * the repository given to the constructor. Before an entry is rebuilt, the existing entries for
 * the same origin are validated and deleted, along with their IRPF entries when IRPF is active and
 * the entry date is past the IRPF closing date. A sales invoice yields one entry. For service
 * receipts there is one entry per invoice item that refers to a receipt. Each new entry is
 * validated, then saved, and changes are submitted once at the end.
 */
using System;
using System.Linq;
using DataAccess.Context;
using DataTransfer.DTO;
using Domain.Vendas;
using DataAccess.Repository;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using Domain.Financeiro;
using DataAccess.Reader;

namespace BusinessObjects.service
{
    public class ContabilizadorDeFaturas
    {
        readonly Repositorio repositorio;

        public ContabilizadorDeFaturas(Repositorio repositorio)
        {
            this.repositorio = repositorio;
        }

        public void ContabilizaFaturaDeVendas(FaturaDTO fatura)
        {
            // IdFaturaPadrao and IdAnoAgricola are read with .Value, so a null in either throws
            // InvalidOperationException.
            FaturaPadraoBO faturaPadrao = repositorio.FaturasPadrao.Consulta(fatura.IdFaturaPadrao.Value);
            if (faturaPadrao == null)
                throw new Exception("Fatura padrão não encontrada!");

            var lancamentoContabil = repositorio.LancamentosContabeis.Consulta("Fatura", fatura.Id);
            // Re-posting an invoice replaces its entry. The old entry is passed through Valida
            // before it is deleted.
            if (lancamentoContabil != null)
            {
                lancamentoContabil.Repositorio = repositorio;
                lancamentoContabil.Valida();

                repositorio.LancamentosContabeis.Exclui(lancamentoContabil.Id);
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamentoContabil.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                    repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamentoContabil.Id);
            }

            var cliente = repositorio.ClientesFornecedores.Consulta(fatura.IdCliente);
            // A client with Id 0 is treated as not found.
            if (cliente == null || cliente.Id == 0)
                throw new Exception("Cliente não encontrato!");

            cliente.Repositorio = cliente.Repositorio ?? repositorio;

            // Credits total gross plus freight, and debits total net plus the discounts. For
            // example, with gross 1000, freight 50, a commercial discount of 30 and one discount
            // of 20, the credits are 1050 and the client debit is the invoice's net value.
            lancamentoContabil = new LancamentoContabilBO()
            {
                DataReferencia = fatura.DataDeEmissao,
                Historico = $"VENDAS A {fatura.NomeDoCliente} CFE FATURA {fatura.Id} {fatura.Observacoes}",
                IdAnoAgricola = fatura.IdAnoAgricola.Value,
                IdEmpresa = fatura.IdEmpresa,
                IdOrigem = fatura.Id,
                NumeroDocumento = $"Fatura {fatura.Id}",
                Origem = "Fatura",
                Valor = fatura.ValorTotalBruto + fatura.ValorDoFrete,
                Repositorio = repositorio
            };

            var partida = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = faturaPadrao.IdContaReceita,
                IdImovelRural = fatura.IdImovelRural,
                IdUnidadeDeNegocios = fatura.IdUnidadeDeNegocio,
                ValorCredito = fatura.ValorTotalBruto
            };
            lancamentoContabil.AdicionaPartida(partida);

            // The freight line is added only when there is freight. It needs the freight account
            // from the standard invoice, and its business unit falls back to the invoice's own
            // unit.
            if (fatura.ValorDoFrete != 0)
            {
                if (!faturaPadrao.IdContaReceitaFrete.HasValue)
                    throw new Exception("Conta para crédito da receita com frete não informada na fatura padrão!");

                partida = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = faturaPadrao.IdContaReceitaFrete.Value,
                    IdImovelRural = fatura.IdImovelRural,
                    IdUnidadeDeNegocios = faturaPadrao.IdUnidadeDeNegocioFrete ?? fatura.IdUnidadeDeNegocio,
                    ValorCredito = fatura.ValorDoFrete,
                };

                lancamentoContabil.AdicionaPartida(partida);
            }

            // This check runs after the credit lines are built but before anything is saved, so a
            // missing account leaves the ledger untouched by this call.
            if (!cliente.IdContaCliente.HasValue)
                throw new Exception("Cliente sem vínculo com conta contábil!");

            partida = new LancamentoContabilBO.Partida()
            {
                IdContaContabil = cliente.IdContaCliente.Value,
                IdClienteFornecedor = fatura.IdCliente,
                ValorDebito = fatura.ValorTotalLiquido,
            };
            lancamentoContabil.AdicionaPartida(partida);

            if (fatura.ValorDescontoComercial != 0)
            {
                partida = new LancamentoContabilBO.Partida()
                {
                    IdLancamento = lancamentoContabil.Id,
                    IdContaContabil = faturaPadrao.IdContaDescontoComercial,
                    IdImovelRural = fatura.IdImovelRural,
                    IdUnidadeDeNegocios = fatura.IdUnidadeDeNegocio,
                    ValorDebito = fatura.ValorDescontoComercial,
                };
                lancamentoContabil.AdicionaPartida(partida);
            }

            foreach (var desconto in fatura.Descontos)
            {
                // Zero-valued discounts produce no line.
                if (desconto.Valor == 0)
                    continue;

                partida = new LancamentoContabilBO.Partida()
                {
                    IdLancamento = lancamentoContabil.Id,
                    IdContaContabil = desconto.IdContaContabil,
                    IdImovelRural = fatura.IdImovelRural,
                    IdUnidadeDeNegocios = fatura.IdUnidadeDeNegocio,
                    ValorDebito = desconto.Valor
                };
                lancamentoContabil.AdicionaPartida(partida);
            }

            lancamentoContabil.Repositorio = repositorio;
            lancamentoContabil.Valida();

            repositorio.LancamentosContabeis.Salva(lancamentoContabil);
            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Posts one accounting entry per invoice item whose origin is a service receipt, replacing
        /// any existing entries for those receipts.
        /// </summary>
        public void ContabilizaRecibosDeServicos(FaturaDTO faturaDTO)
        {
            // A newly created agricultural year is saved and submitted at once, and the cache is
            // cleared, so the year gets an Id. That submit is separate from the final one, so the
            // year persists even if later steps throw.
            var anoAgricola = repositorio.AnosAgricolas.ConsultaOuCriaAno(faturaDTO.DataDeEmissao);
            if (anoAgricola.Id == 0)
            {
                repositorio.AnosAgricolas.SalvaAno(anoAgricola);
                repositorio.SubmitChanges();
                repositorio.AnosAgricolas.LimpaCache();
            }

            anoAgricola.Repositorio = anoAgricola.Repositorio ?? repositorio;

            var idsRecibos = faturaDTO.Itens
                .Where(i => i.TipoDeOrigem == "RECIBO DE SERVIÇOS")
                .Select(i => i.IdOrigem)
                .ToList();

            // ToDictionary throws if the reader returns two receipts with the same Id.
            var recibos = new ReciboDeServicosReader()
                .ListaRecibos(idsRecibos)
                .ToDictionary(r => r.Id);

            // The discount account is looked up only when some receipt has a discount. Otherwise
            // it stays 0, which MontaLancamento never uses because it adds discount lines only for
            // a non-zero discount.
            int idContaDesconto = 0;
            if (recibos.Values.Where(r => r.ValorDoDesconto != 0).Count() > 0)
            {
                var contaContabilBO = new ContaContabilRepository().ConsultaContaParametrizada("CONTA_CONTABIL_DESCONTOS_CONCEDIDOS");
                if (contaContabilBO == null)
                    throw new Exception("Conta contábil para débito de descontos concedidos não encontrada!");

                idContaDesconto = contaContabilBO.Id;
            }

            var clienteFornecedorBO = repositorio.ClientesFornecedores.Consulta(faturaDTO.IdCliente);
            if (!clienteFornecedorBO.IdContaCliente.HasValue)
                throw new Exception("Conta contábil do cliente não encontrada!");
            clienteFornecedorBO.Repositorio = clienteFornecedorBO.Repositorio ?? repositorio;
            int idContaDebito = clienteFornecedorBO.IdContaCliente.Value;

            // Removes every existing entry for the listed receipts before the new ones are built.
            var lancamentos = repositorio.LancamentosContabeis.Lista("Recibo de Serviços", idsRecibos);
            foreach (var lancamento in lancamentos)
            {
                lancamento.Repositorio = repositorio;
                lancamento.Valida();

                repositorio.LancamentosContabeis.Exclui(lancamento.Id);
                if (repositorio.ParametrosDeSistema.IsIrpfAtivado && lancamento.DataReferencia > repositorio.ParametrosDeSistema.DataDeEncerramentoIrpf)
                    repositorio.LancamentosIRPF.ExcluiLancamentoDaOrigem(lancamento.Id);
            }

            // Items are processed in invoice order. A receipt listed in two items gets two
            // entries.
            foreach (var item in faturaDTO.Itens)
            {
                if (item.TipoDeOrigem != "RECIBO DE SERVIÇOS")
                    continue;

                if (!recibos.ContainsKey(item.IdOrigem))
                    throw new Exception($"Recibo {item.IdOrigem} não localizado!");

                var recibo = recibos[item.IdOrigem];

                var lancamentoContabilBO = MontaLancamento(faturaDTO, item, recibo, idContaDebito, idContaDesconto, anoAgricola);
                lancamentoContabilBO.Repositorio = repositorio;
                lancamentoContabilBO.Valida();

                repositorio.LancamentosContabeis.Salva(lancamentoContabilBO);
            }

            repositorio.SubmitChanges();
        }

        /// <summary>
        /// Builds one receipt entry. The client account is debited with the receipt's net value,
        /// the discount is spread over the receipt items as debits to the discount account, and
        /// each item's value is credited to its own account.
        /// </summary>
        private LancamentoContabilBO MontaLancamento(FaturaDTO fatura, FaturaDTO.Item itemDeFatura, ReciboDeServicosDTO recibo, int idContaDebito, int idContaDesconto, AnoAgricolaBO anoAgricola)
        {
            var lancamentoContabilBO = new LancamentoContabilBO()
            {
                IdEmpresa = fatura.IdEmpresa,
                IdOrigem = itemDeFatura.IdOrigem,
                NumeroDocumento = $"Recibo de serviços {itemDeFatura.IdOrigem}",
                Origem = "Recibo de Serviços",
                DataReferencia = fatura.DataDeEmissao,
                Historico = "SERVIÇOS PRESTADOS A " + fatura.NomeDoCliente,
                IdAnoAgricola = anoAgricola.Id,
                Valor = recibo.ValorTotal,
                Repositorio = repositorio
            };

            // The variable p is reused, so after the discount loop it points at the last discount
            // line, the line that takes the rounding remainder.
            LancamentoContabilBO.Partida p = new LancamentoContabilBO.Partida()
            {
                ValorDebito = recibo.ValorTotalLiquido,
                IdClienteFornecedor = fatura.IdCliente,
                IdContaContabil = idContaDebito
            };

            lancamentoContabilBO.AdicionaPartida(p);

            if (recibo.ValorDoDesconto != 0)
            {
                decimal rateado = 0m;
                foreach (var item in recibo.Itens)
                {
                    p = new LancamentoContabilBO.Partida()
                    {
                        IdContaContabil = idContaDesconto,
                        IdUnidadeDeNegocios = item.IdUnidadeDeNegocio,
                        ValorDebito = decimal.Round(item.Valor / recibo.ValorTotal * recibo.ValorDoDesconto, 2),
                    };
                    lancamentoContabilBO.AdicionaPartida(p);
                    rateado += p.ValorDebito.Value;
                }

                // With three items of 100 on a total of 300 and a discount of 10, each share is
                // 3.33. The sum is 9.99, so the last line becomes 3.34.
                if (rateado != recibo.ValorDoDesconto)
                {
                    decimal diferenca = recibo.ValorDoDesconto - rateado;
                    // The rounding remainder is added to the last discount debit line.
                    p.ValorDebito += diferenca;
                }
            }

            // Credits equal the item values, while the entry's Valor is the receipt's ValorTotal.
            foreach (var item in recibo.Itens)
            {
                p = new LancamentoContabilBO.Partida()
                {
                    IdContaContabil = item.IdContaCredito,
                    IdUnidadeDeNegocios = item.IdUnidadeDeNegocio,
                    ValorCredito = item.Valor,
                };
                lancamentoContabilBO.AdicionaPartida(p);
            }

            return lancamentoContabilBO;
        }
    }
}
