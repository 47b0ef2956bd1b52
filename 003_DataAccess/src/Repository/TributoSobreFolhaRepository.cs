using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TributoSobreFolhaRepository : RepositoryBase, ITributoSobreFolhaRepository
    {
        public TributoSobreFolhaBO ConsultaTributo(int idTributoSobreFolha)
        {
            throw new NotImplementedException();
        }

        public void ExcluiTributos(IEnumerable<int> ids_lista)
        {
            throw new NotImplementedException();
        }

        public List<TributoSobreFolhaBO> ListaTributos(IEnumerable<int> ids_lista)
        {
            throw new NotImplementedException();
        }

        public List<TributoSobreFolhaBO> ListaTributos(int idEmpresa, int anoDeCompetenciaAnterior, int mesDeCompetenciaAnterior)
        {
            throw new NotImplementedException();
        }

        public void SalvaTributo(TributoSobreFolhaBO tributo)
        {
            throw new NotImplementedException();
        }
    }
}
