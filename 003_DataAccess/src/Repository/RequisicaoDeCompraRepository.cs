using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class RequisicaoDeCompraRepository : RepositoryBase, IRequisicaoDeCompraRepository
    {
        public RequisicaoDeCompraBO ConsultaRequisicao(string uidRequisicao)
        {
            throw new NotImplementedException();
        }

        public RequisicaoDeCompraBO ConsultaRequisicao(int idRequisicao)
        {
            throw new NotImplementedException();
        }

        public void ExcluiRequisicao(int idRequisicao)
        {
            throw new NotImplementedException();
        }

        public List<RequisicaoDeCompraBO> ListaRequisicoes(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public List<RequisicaoDeCompraBO> ListaRequisicoesContendo(IEnumerable<int> idsDeItensDeRequisicao)
        {
            throw new NotImplementedException();
        }

        public void SalvaRequisicao(RequisicaoDeCompraBO requisicao)
        {
            throw new NotImplementedException();
        }

        public void SalvaRequisicoes(IEnumerable<RequisicaoDeCompraBO> requisicoes)
        {
            throw new NotImplementedException();
        }
    }
}
