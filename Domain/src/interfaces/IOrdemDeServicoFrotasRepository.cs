/*
 * Declares OrdemDeServicoFrotasBO integration. Ordens are read by int id, by uid string or through
 * an orcamento id, included in bulk, listed by ids, or listed by the parameterless
 * ListaOrdensAImportar. Other members update orcamentos, update an OS situacao for an
 * OrigemDeIntegracaoBO, and record RetornoClienteFrotasDTO notas and recebimentos for a
 * ParametrosDeIntegracaoFrotasDTO.Origem and a cnpj.
 */
using System.Collections.Generic;
using DataTransfer.DTO;
using Domain.Compras;

namespace Domain.interfaces
{
    public interface IOrdemDeServicoFrotasRepository
    {
        void AtualizaOrcamentos(IEnumerable<OrdemDeServicoFrotasBO.Orcamento> orcamentosAtualizados);
        /// <summary>
        /// Identifies the OS by an OrigemDeIntegracaoBO and an int numeroDaOS, and sets its
        /// situacao from a string.
        /// </summary>
        void AtualizaSituacaoDeOrdemDeServico(OrigemDeIntegracaoBO origem, int numeroDaOS, string situacao);
        OrdemDeServicoFrotasBO ConsultaOrdem(int idObjeto);
        OrdemDeServicoFrotasBO ConsultaOrdem(string uidOrdemDeServico);
        OrdemDeServicoFrotasBO ConsultaOrdemDoOrcamento(int idObjeto);
        void IncluiOrdens(IEnumerable<OrdemDeServicoFrotasBO> ordensDeServicos);
        List<OrdemDeServicoFrotasBO> ListaOrdensAImportar();
        List<OrdemDeServicoFrotasBO> ListaOrdensIdentificadas(IEnumerable<int> idsOrdens);
        /// <summary>
        /// Both Registra methods share one parameter shape: an origem, a cnpj string, a collection
        /// of RetornoClienteFrotasDTO and an int tipo.
        /// </summary>
        void RegistraNotasFiscaisDeServicos(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> notas, int tipo);
        void RegistraRecebimentosDeNotasFiscais(ParametrosDeIntegracaoFrotasDTO.Origem origem, string cnpj, IEnumerable<RetornoClienteFrotasDTO> recebimentos, int tipo);
        void SalvaOrdem(OrdemDeServicoFrotasBO ordem);
    }
}
