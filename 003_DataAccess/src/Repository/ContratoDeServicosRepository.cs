using DataAccess.Entity;
using Domain.Servicos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContratoDeServicosRepository : RepositoryBase, IContratoDeServicosRepository
    {
        public ContratoDeServicosBO ConsultaContrato(int idContrato)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idContrato)
        {
            throw new NotImplementedException();
        }
    }
}
