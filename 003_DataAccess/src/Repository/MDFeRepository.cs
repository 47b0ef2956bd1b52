using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class MDFeRepository : RepositoryBase, IMDFeRepository
    {
        public MDFeBO ConsultaMDFe(int id)
        {
            throw new NotImplementedException();
        }

        public int ConsultaNumeroDoUltimoManifesto(int idInsc)
        {
            throw new NotImplementedException();
        }

        public void ExcluiMDFe(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaMDFe(MDFeBO mdfe)
        {
            throw new NotImplementedException();
        }
    }
}
