using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.ControleAgricola;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class OrdemDeServicoRepository : RepositoryBase, IOrdemDeServicoRepository
    {
        public OrdemDeServicoBO.ApontamentoBO ConsultaApontamento(int idApontamento)
        {
            throw new NotImplementedException();
        }

        public OrdemDeServicoBO ConsultaOrdem(int idOrdem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiApontamento(int idApontamento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiApontamentos(IEnumerable<int> idsApontamentos)
        {
            throw new NotImplementedException();
        }

        public void ExcluiOrdens(IEnumerable<int> idsOrdens)
        {
            throw new NotImplementedException();
        }

        public List<OrdemDeServicoBO> ListaOrdens(IEnumerable<int> idsOrigensNaoContabilizadas)
        {
            throw new NotImplementedException();
        }

        public void SalvaApontamento(OrdemDeServicoBO.ApontamentoBO apontamento)
        {
            throw new NotImplementedException();
        }

        public void SalvaOrdem(OrdemDeServicoBO ordem)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Links the authorization's source service orders to it and
        /// writes at once.
        /// </summary>
        public void VinculaAutorizacaoDePagamentoDeServicos(AutorizacaoDePagamentoDeServicosDTO autorizacao)
        {
            var ids = (autorizacao.IdsOrigens ?? new List<int>()).ToList();
            foreach (var ordem in Db.GetTable<OrdemDeServicoEntity>().Where(o => ids.Contains(o.Id)).ToList())
                ordem.IdAutorizacaoDePagamento = autorizacao.Id;
            Db.SubmitChanges();
        }

        public void DesvinculaAutorizacaoDePagamentoDeServicos(int idAutorizacao)
        {
            foreach (var ordem in Db.GetTable<OrdemDeServicoEntity>().Where(o => o.IdAutorizacaoDePagamento == idAutorizacao).ToList())
                ordem.IdAutorizacaoDePagamento = null;
            Db.SubmitChanges();
        }
    }
}
