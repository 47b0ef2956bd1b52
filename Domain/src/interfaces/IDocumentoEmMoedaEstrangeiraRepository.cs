/*
 * Declares the storage contract for DocumentoEmMoedaEstrangeiraBO, addressed mostly through an
 * origem string with one or many idOrigem values. CarregaPool takes already-loaded documents
 * rather than ids, and Salva takes one document or a sequence.
 */
using System.Collections.Generic;
using Domain.Financeiro;

namespace Domain.interfaces
{
    public interface IDocumentoEmMoedaEstrangeiraRepository
    {
        void CarregaPool(IEnumerable<DocumentoEmMoedaEstrangeiraBO> documentos);
        DocumentoEmMoedaEstrangeiraBO Consulta(string origem, int idOrigem);
        void Exclui(string origem, IEnumerable<int> idsOrigens);
        void Exclui(string origem, int idOrigem);
        List<DocumentoEmMoedaEstrangeiraBO> Lista(string origem, int idOrigem);
        /// <summary>
        /// Three-argument form: origem, a moeda id and an int named idEmAberto.
        /// </summary>
        List<DocumentoEmMoedaEstrangeiraBO> Lista(string origem, int idMoeda, int idEmAberto);
        List<DocumentoEmMoedaEstrangeiraBO> Lista(IEnumerable<int> ids);
        List<DocumentoEmMoedaEstrangeiraBO> Lista(string tipoDeDocumento, IEnumerable<int> idsDocumentos);
        void Salva(IEnumerable<DocumentoEmMoedaEstrangeiraBO> documentosEmMoedaEstrangeira);
        void Salva(DocumentoEmMoedaEstrangeiraBO documentoEmMoedaEstrangeira);
    }
}
