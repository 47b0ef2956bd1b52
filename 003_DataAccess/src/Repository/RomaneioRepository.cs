using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Graos;
using Domain.entity;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class RomaneioRepository : RepositoryBase, IRomaneioRepository
    {
        public void ExcluiRomaneio(int idRomaneio)
        {
            throw new NotImplementedException();
        }

        public List<RomaneioBO> Lista(IEnumerable<int> idsRomaneios)
        {
            throw new NotImplementedException();
        }

        public List<RomaneioBO> ListaRomaneiosCoincidentes(DocumentosDeRomaneioDTO romaneio)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Marks the freight of the authorization's source romaneios as authorized for payment and
        /// writes at once.
        /// </summary>
        public void VinculaAutorizacaoDePagamentoDeServicos(AutorizacaoDePagamentoDeServicosDTO autorizacao)
        {
            var ids = (autorizacao.IdsOrigens ?? new List<int>()).ToList();
            foreach (var romaneio in Db.GetTable<Romaneio>().Where(r => ids.Contains(r.Id)).ToList())
                romaneio.IdAutorizacaoDePagamentoDoFrete = autorizacao.Id;
            Db.SubmitChanges();
        }

        public void DesvinculaAutorizacaoDePagamentoDeServicos(int idAutorizacao)
        {
            foreach (var romaneio in Db.GetTable<Romaneio>().Where(r => r.IdAutorizacaoDePagamentoDoFrete == idAutorizacao).ToList())
                romaneio.IdAutorizacaoDePagamentoDoFrete = null;
            Db.SubmitChanges();
        }
    }
}
