/*
 * Builds unsaved ContaAPagarBO lists from the two launch DTO shapes: one account per installment,
 * or one per recurrence. Shared header fields are copied from the DTO. The amounts take one of two
 * paths. With no foreign-currency document, principal and interest are added directly. Otherwise a
 * foreign-currency document is created on the account first, and the amounts are read back from
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;

namespace Domain.Financeiro
{
    public class ContaAPagarBuilder
    {
        /// <summary>
        /// Returns one account per entry in lancamento.Parcelas, in list order, so an empty
        /// Parcelas gives an empty list. Due date, barcode and amounts come from the installment,
        /// and every other field comes from the launch.
        /// </summary>
        public List<ContaAPagarBO> CriaContasAPagar(LancamentoDeContasAPagarDTO lancamento)
        {
            List<ContaAPagarBO> retorno = new List<ContaAPagarBO>();

            //cria as contas a pagar parceladas
            foreach (LancamentoDeContasAPagarDTO.ParcelaDTO parcela in lancamento.Parcelas)
            {
                // Unlike the recurrent overload, this sets CodigoDeBarras and a fixed Tipo of
                // "Titulo", and leaves CodigoDoTipoDeDocumento unset. DataFluxoDeCaixa starts
                // equal to DataVencimento.
                ContaAPagarBO conta = new ContaAPagarBO
                {
                    CodigoDeBarras = parcela.CodigoDeBarras,
                    DataEmissao = lancamento.DataEmissao,
                    DataFluxoDeCaixa = parcela.DataVencimento,
                    DataVencimento = parcela.DataVencimento,
                    FormaDeCobranca = lancamento.FormaDeCobranca,
                    IdAnoAgricola = lancamento.IdAnoAgricola,
                    IdEmpresa = lancamento.IdEmpresa,
                    IdFornecedor = lancamento.IdFornecedor,
                    IdMoeda = lancamento.IdMoeda,
                    IdUnidadeDeNegocio = lancamento.IdUnidadeDeNegocio,
                    NumeroDocumento = lancamento.NumeroDocumento,
                    NumeroDoPedido = lancamento.NumeroDoPedido,
                    NumeroParcela = String.Format("{0}/{1}", parcela.Numero, lancamento.Parcelas.Count),
                    Observacoes = lancamento.Observacoes,
                    Origem = lancamento.Origem,
                    Tag1 = lancamento.Tag1,
                    Tag2 = lancamento.Tag2,
                    Tipo = "Titulo"
                };
                if (lancamento.DocumentoEmMoedaEstrangeira == null)
                {
                    conta.ValorPrincipal = parcela.ValorPrincipal;
                    conta.ValorDosJurosProvisionados = parcela.ValorDosJurosProvisionados;
                    // Example: principal 1000 and provisioned interest 50 give Valor 1050.
                    conta.Valor = conta.ValorPrincipal + conta.ValorDosJurosProvisionados;
                }
                else
                {
                    // This call must come before the next lines, which read
                    // conta.DocumentoEmMoedaEstrangeira. Principal and interest are taken at the
                    // initial rate, while Valor is taken at the final rate and the total exchange
                    // variation is stored apart.
                    conta.CriaDocumentoEmMoedaEstrangeira(lancamento.DocumentoEmMoedaEstrangeira, parcela.ValorPrincipal, parcela.ValorDosJurosProvisionados);
                    conta.ValorPrincipal = conta.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
                    conta.ValorDosJurosProvisionados = conta.DocumentoEmMoedaEstrangeira.ValorDosJurosAoCambioInicial;
                    conta.Valor = conta.DocumentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                    conta.ValorDaVariacaoCambial = conta.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                }
                retorno.Add(conta);
            }

            return retorno;
        }

        /// <summary>
        /// Returns one account per recurrence. Amounts, currency document, supplier and company
        /// come from the launch, so every account gets the same value. Emission date, due date,
        /// crop year and installment label come from each recurrence.
        /// </summary>
        public List<ContaAPagarBO> CriaContasAPagar(LancamentoDeContasAPagarRecorrentesDTO lancamento)
        {
            List<ContaAPagarBO> retorno = new List<ContaAPagarBO>();
            foreach (LancamentoDeContasAPagarRecorrentesDTO.RecorrenciaDTO recorrencia in lancamento.Recorrencias)
            {
                // Here Tipo and CodigoDoTipoDeDocumento come from the launch, and CodigoDeBarras
                // is not set.
                ContaAPagarBO conta = new ContaAPagarBO()
                {
                    CodigoDoTipoDeDocumento = lancamento.CodigoDoTipoDeDocumento,
                    DataEmissao = recorrencia.DataEmissao,
                    DataFluxoDeCaixa = recorrencia .DataVencimento,    
                    DataVencimento = recorrencia .DataVencimento,
                    FormaDeCobranca = lancamento.FormaDeCobranca,
                    IdAnoAgricola = recorrencia.IdAnoAgricola,
                    IdEmpresa = lancamento.IdEmpresa,
                    IdFornecedor = lancamento.IdFornecedor,
                    IdMoeda = lancamento.IdMoeda,
                    IdUnidadeDeNegocio = lancamento.IdUnidadeDeNegocio,
                    NumeroDocumento = lancamento.NumeroDocumento,
                    NumeroDoPedido = lancamento.NumeroDoPedido,
                    NumeroParcela = recorrencia.NumeroParcela,
                    Observacoes = lancamento.Observacoes,
                    Origem = lancamento.Origem,
                    Tag1 = lancamento.Tag1,
                    Tag2 = lancamento.Tag2,
                    Tipo = lancamento.Tipo
                };
                if (lancamento.DocumentoEmMoedaEstrangeira == null)
                {
                    conta.ValorPrincipal = lancamento.ValorPrincipal;
                    conta.ValorDosJurosProvisionados = lancamento.ValorDosJurosProvisionados;
                    // Valor is summed from the launch values, which equal what was just assigned
                    // to the account.
                    conta.Valor = lancamento.ValorPrincipal + lancamento.ValorDosJurosProvisionados;
                }
                else
                {
                    // A new foreign-currency document is created for each recurrence from the same
                    // launch document and amounts. The values read back follow the same
                    // initial-rate and final-rate split as the installment overload.
                    conta.CriaDocumentoEmMoedaEstrangeira(lancamento.DocumentoEmMoedaEstrangeira, lancamento.ValorPrincipal, lancamento.ValorDosJurosProvisionados);
                    conta.ValorPrincipal = conta.DocumentoEmMoedaEstrangeira.ValorPrincipalAoCambioInicial;
                    conta.ValorDosJurosProvisionados = conta.DocumentoEmMoedaEstrangeira.ValorDosJurosAoCambioInicial;
                    conta.Valor = conta.DocumentoEmMoedaEstrangeira.ValorTotalAoCambioFinal;
                    conta.ValorDaVariacaoCambial = conta.DocumentoEmMoedaEstrangeira.ValorDaVariacaoCambialTotal;
                }
                retorno.Add(conta);
            }

            return retorno;
        }
    }


   
}
