/*
 * Splits a parcelled financial movement DTO into one MovimentacaoFinanceiraBO per installment.
 * Every new movement copies the shared fields of the origin, including its Data, and takes only
 * its due date and value from its own installment. Movements come back in the order of Parcelas
 * and are not saved here.
 */
using Constants.VO;
using System;
using System.Collections.Generic;

namespace Domain.Financeiro
{
    public class MovimentacaoFinanceiraFactory
    {
        public List<MovimentacaoFinanceiraBO> CriaMovimentacaoParcelada(DataTransfer.DTO.MovimentacaoFinanceiraDTO movimentacaoDeOrigem)
        {
            // Only a null Parcelamento throws; an empty Parcelas list produces an empty result.
            if (movimentacaoDeOrigem.Parcelamento == null)
                throw new Exception("A movimentação não é parcelada!");

            List<MovimentacaoFinanceiraBO> lista = new List<MovimentacaoFinanceiraBO>();
            foreach (var parcela in movimentacaoDeOrigem.Parcelamento.Parcelas)
            {
                // The description gets the installment number and the total count appended: for
                // Descricao "ALUGUEL", Numero 2 and three installments it becomes "ALUGUEL
                // PARC.2/3". Natureza must be exactly "ENTRADA" to map to Recebimento; any other
                // text, null or different casing maps to Pagamento. IdEmpresa is read through
                // LancamentoContabil, so that object must be set on the origin.
                MovimentacaoFinanceiraBO novaMovimentacao = new MovimentacaoFinanceiraBO()
                {
                    CodigoDoTipoDeDocumento = movimentacaoDeOrigem.CodigoDoTipoDeDocumento,
                    Data = movimentacaoDeOrigem.Data,
                    DataVencimento = parcela.Vencimento,
                    Descricao = $"{movimentacaoDeOrigem.Descricao} PARC.{parcela.Numero}/{movimentacaoDeOrigem.Parcelamento.Parcelas.Count}",
                    IdAnoAgricola = movimentacaoDeOrigem.IdAnoAgricola,
                    IdClienteFornecedor = movimentacaoDeOrigem.IdClienteFornecedor,
                    IdContaCorrente = movimentacaoDeOrigem.IdContaCorrente,
                    IdEmpresa = movimentacaoDeOrigem.LancamentoContabil.IdEmpresa,
                    IdOperacao = movimentacaoDeOrigem.Natureza == "ENTRADA" ? OperacaoFinanceiraVO.Recebimento.Id : OperacaoFinanceiraVO.Pagamento.Id,
                    Natureza = movimentacaoDeOrigem.Natureza,
                    NomeFavorecido = movimentacaoDeOrigem.NomeFavorecido,
                    NumeroDoDocumento = movimentacaoDeOrigem.NumeroDoDocumento,
                    NumeroDoDocumentoBancario = movimentacaoDeOrigem.NumeroDoDocumentoBancario,
                    Situacao = movimentacaoDeOrigem.Situacao,
                    Valor = parcela.Valor,
                };
                lista.Add(novaMovimentacao);
            }
            return lista;
        }
    }
}
