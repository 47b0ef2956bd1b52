using System.Collections.Generic;
using System.Linq;
using DataAccess.DBView;
using DataTransfer.DTO;

namespace DataAccess.Reader
{
    /// <summary>
    /// Lists service contracts with what was billed and received on each.
    /// </summary>
    public class ContratosDeServicosReader : BasicReader
    {
        private IQueryable<ContratosDeServicosDTO.Item> QueryContratos(IQueryable<ContratoDeServicosDBView> contratos)
        {
            return from contrato in contratos
                   orderby contrato.DataContratacao, contrato.NumeroContrato
                   select new ContratosDeServicosDTO.Item
                   {
                       Id = contrato.Id,
                       IdEmpresa = contrato.IdEmpresa,
                       DataContratacao = contrato.DataContratacao,
                       NumeroContrato = contrato.NumeroContrato,
                       IdUnidadeDeNegocio = contrato.IdUnidadeDeNegocio,
                       IdCliente = contrato.IdCliente,
                       IdRepresentante = contrato.IdRepresentante,
                       DataInicio = contrato.DataInicio,
                       DataTermino = contrato.DataTermino,
                       FormaDeCobranca = contrato.FormaDeCobranca,
                       NomeDoIndiceDeReajuste = contrato.NomeDoIndiceDeReajuste,
                       DataDoUltimoReajuste = contrato.DataDoUltimoReajuste,
                       NomeDoProjeto = contrato.NomeDoProjeto,
                       SituacaoDoProjeto = contrato.SituacaoDoProjeto,
                       Ativo = contrato.Ativo,
                       ValorFaturado = contrato.ValorFaturado,
                       ValorRecebido = contrato.ValorRecebido
                   };
        }

        /// <summary>
        /// The active contracts, the inactive ones, or both; neither flag gives an empty list.
        /// </summary>
        public ContratosDeServicosDTO ListaContratos(bool incluirContratosAtivos, bool incluirContratosInativos)
        {
            var contratos = Db.GetTable<ContratoDeServicosDBView>()
                .Where(c => (incluirContratosAtivos && c.Ativo) || (incluirContratosInativos && !c.Ativo));
            return new ContratosDeServicosDTO { Itens = QueryContratos(contratos).ToList() };
        }

        public ContratosDeServicosDTO ListaContratosIdentificados(IEnumerable<int> idsContratos)
        {
            var ids = idsContratos.ToList();
            var contratos = Db.GetTable<ContratoDeServicosDBView>().Where(c => ids.Contains(c.Id));
            return new ContratosDeServicosDTO { Itens = QueryContratos(contratos).ToList() };
        }
    }
}
