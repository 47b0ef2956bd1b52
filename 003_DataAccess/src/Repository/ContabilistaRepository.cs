using DataAccess.Entity;
using Domain.IRPF;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContabilistaRepository : RepositoryBase, IContabilistaRepository
    {
        public ContabilistaBO ConsultaContabilista(int idContabilista)
        {
            throw new NotImplementedException();
        }

        public void ExcluiContabilista(int idContabilista)
        {
            throw new NotImplementedException();
        }

        public void SalvaContabilista(ContabilistaBO contabilistaBusiness)
        {
            throw new NotImplementedException();
        }
    }
}
