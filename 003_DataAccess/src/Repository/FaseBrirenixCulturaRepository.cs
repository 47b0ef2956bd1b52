using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FaseBrirenixCulturaRepository : RepositoryBase, IFaseBrirenixCulturaRepository
    {
        public FaseDeCulturaBO ConsultaFase(int idFaseDaCultura)
        {
            throw new NotImplementedException();
        }

        public void CriaPool()
        {
            throw new NotImplementedException();
        }
    }
}
