using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ConhecimentoDeTransporteRepository : RepositoryBase, IConhecimentoDeTransporteRepository
    {
        public ConhecimentoDeTransporteBO ConsultaConhecimento(int idConhecimento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiConhecimento(int idConhecimento)
        {
            throw new NotImplementedException();
        }

        public List<ConhecimentoDeTransporteBO> ListaConhecimentos(IEnumerable<int> idsOrigens)
        {
            throw new NotImplementedException();
        }

        public List<ConhecimentoDeTransporteBO> ListaConhecimentosVinculadosAAutorizacaoDePagamento(int idAutorizacao)
        {
            throw new NotImplementedException();
        }

        public void SalvaConhecimento(ConhecimentoDeTransporteBO conhecimento)
        {
            throw new NotImplementedException();
        }

        public void SalvaConhecimentos(IEnumerable<ConhecimentoDeTransporteBO> conhecimentosDeCompra)
        {
            throw new NotImplementedException();
        }
    }
}
