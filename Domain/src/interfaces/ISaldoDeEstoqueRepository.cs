/*
 * Reads stock balances of local, item and lot combinations, either at a given date or as the
 * current balance, and declares three Valida overloads over stock movements.
 */
using System;
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface ISaldoDeEstoqueRepository
    {
        /// <summary>
        /// idLote is nullable here and defaults to null in ConsultaSaldoAtual, so a call there may
        /// leave out the lot.
        /// </summary>
        SaldoDeEstoqueBO ConsultaSaldo(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime data);
        SaldoDeEstoqueBO ConsultaSaldoAtual(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote = null);
        List<SaldoDeEstoqueBO> ListaSaldos(int idLocalDeArmazenagem, IEnumerable<int> idsItens, DateTime data);
        List<SaldoDeEstoqueBO> ListaSaldos(IEnumerable<LocalItemLoteDTO> locaisItensLotes, DateTime data);
        List<SaldoDeEstoqueBO> ListaSaldosAtuais(int idLocalDeArmazenagem, IEnumerable<int> idsItens);
        /// <summary>
        /// Unlike the other lists, this overload returns SaldoDeEstoqueDTO values in a dictionary
        /// keyed by SaldoDeEstoqueDTO.ChaveLocalItem.
        /// </summary>
        Dictionary<SaldoDeEstoqueDTO.ChaveLocalItem, SaldoDeEstoqueDTO> ListaSaldosAtuais(IEnumerable<int> idsLocaisDeArmazenagem, IEnumerable<int> idsItens);
        List<SaldoDeEstoqueDTO> ListaSaldosAtuaisDoLocal(int idLocalDeArmazenagem, IEnumerable<int> idsItens);
        void Valida(IEnumerable<MovimentoDeEstoqueBO> todosOsMovimentos);
        void Valida(MovimentoDeEstoqueBO novoMov);
        void Valida(IEnumerable<MovimentoDeEstoqueDTO> movimentosAlterados);
    }
}
