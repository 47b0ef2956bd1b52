/*
 * Declares MovimentoDeEstoqueBO persistence, addressed by movimento id or by an origem string with
 * one or many idOrigem values. Besides lookups, lists, saves and deletes, it exposes
 * QueryMovimentos as an IQueryable that callers can compose further with LINQ. It also declares
 * two read helpers, one returning a nullable date and one returning
 * BalancoDeOrdemDeServicoDTO.Movimento rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataTransfer.DTO;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IMovimentoDeEstoqueRepository
    {
        MovimentoDeEstoqueBO Consulta(int idMovimento);
        MovimentoDeEstoqueBO Consulta(string origem, int idOrigem);
        /// <summary>
        /// Returns DateTime?, so callers must handle a null result.
        /// </summary>
        DateTime? ConsultaMenorDataDeReferencia(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque);
        void ExcluiMovimento(int idMovimento);
        void ExcluiMovimentos(string origem, int idOrigem);
        void ExcluiMovimentos(string origem, IEnumerable<int> idsOrigens);
        /// <summary>
        /// Deletes can be keyed by origem with one or many idOrigem values, or by movimento ids
        /// directly.
        /// </summary>
        void ExcluiMovimentos(IEnumerable<int> idsMovimentos);
        List<MovimentoDeEstoqueBO> ListaMovimentos(string origem, IEnumerable<int> idsOrigens);
        List<MovimentoDeEstoqueBO> ListaMovimentos(string origem, int idOrigem);
        List<BalancoDeOrdemDeServicoDTO.Movimento> ListaMovimentosDeOrdemDeServico(int id);
        /// <summary>
        /// This IQueryable property is why System.Linq is imported here.
        /// </summary>
        IQueryable<MovimentoDeEstoqueBO> QueryMovimentos { get; }
        void SalvaMovimento(MovimentoDeEstoqueBO novoMov);
        void SalvaMovimentos(IEnumerable<MovimentoDeEstoqueBO> movimentosNovos);
    }
}
