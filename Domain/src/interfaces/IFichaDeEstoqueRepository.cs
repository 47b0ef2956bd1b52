/*
 * Declares a contract for reading and writing FichaDeEstoqueBO records by storage-location id,
 * item id and an optional lote as of a reference date, with single and bulk save.
 */
using System;
using System.Collections.Generic;
using Domain.Estoques;

namespace Domain.interfaces
{
    public interface IFichaDeEstoqueRepository
    {
        /// <summary>
        /// idLote is nullable, so callers may pass no lote.
        /// </summary>
        FichaDeEstoqueBO ConsultaFicha(int idLocalDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime dataDeReferencia);
        /// <summary>
        /// This batch variant takes FichaDeEstoqueBO.Chave values and one primeiraData shared by
        /// all keys.
        /// </summary>
        List<FichaDeEstoqueBO> ListaFichas(IEnumerable<FichaDeEstoqueBO.Chave> chaves, DateTime primeiraData);
        List<FichaDeEstoqueBO> ListaFichas(int idLocalDeArmazenagem, IEnumerable<int> idsDosItens, DateTime dataDeReferencia);
        /// <summary>
        /// This variant is keyed by a single string, chavesTransacao, instead of a typed
        /// collection.
        /// </summary>
        List<FichaDeEstoqueBO> ListaFichas(string chavesTransacao, DateTime dataDeReferencia);
        /// <summary>
        /// Spans several idsLocaisDeArmazenagem for one item and an optional lote.
        /// </summary>
        List<FichaDeEstoqueBO> ListaFichas(IEnumerable<int> idsLocaisDeArmazenagem, int idItemDeEstoque, int? idLote, DateTime dataDeReferencia);
        void SalvaFicha(FichaDeEstoqueBO ficha);
        void SalvaFichas(IEnumerable<FichaDeEstoqueBO> fichas);
    }
}
