using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContratoDeFinanciamentoRepository : RepositoryBase, IContratoDeFinanciamentoRepository
    {
        public ContratoDeFinanciamentoBO ConsultaContrato(int idPayload)
        {
            throw new NotImplementedException();
        }

        public void ExcluiContrato(int idContrato)
        {
            throw new NotImplementedException();
        }

        public List<ContratoDeFinanciamentoBO> ListaContratos(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void SalvaContrato(ContratoDeFinanciamentoBO contrato)
        {
            throw new NotImplementedException();
        }

        public void SalvaContratos(IEnumerable<ContratoDeFinanciamentoBO> contratos)
        {
            throw new NotImplementedException();
        }
    }
}
