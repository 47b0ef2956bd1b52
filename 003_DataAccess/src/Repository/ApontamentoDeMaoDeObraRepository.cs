using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ApontamentoDeMaoDeObraRepository : RepositoryBase, IApontamentoDeMaoDeObraRepository
    {
        public ApontamentoDeMaoDeObraBO ConsultaApontamento(int idApontamento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiApontamentos(IEnumerable<int> idsDosApontamentos)
        {
            throw new NotImplementedException();
        }

        public void SalvaApontamento(ApontamentoDeMaoDeObraBO apontamento)
        {
            throw new NotImplementedException();
        }
    }
}
