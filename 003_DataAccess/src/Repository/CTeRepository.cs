using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class CTeRepository : RepositoryBase, ICTeRepository
    {
        public CTeBO ConsultaCTe(int id)
        {
            throw new NotImplementedException();
        }

        public int ConsultaNumeroDoUltimoCTe(int idInscricaoEstadual)
        {
            throw new NotImplementedException();
        }

        public void DesvinculaCTesDeMDFe(int idMdfe)
        {
            throw new NotImplementedException();
        }

        public void ExcluiCTe(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaCTe(CTeBO cte)
        {
            throw new NotImplementedException();
        }
    }
}
