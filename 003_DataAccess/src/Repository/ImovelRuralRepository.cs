using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ImovelRuralRepository : RepositoryBase, IImovelRuralRepository
    {
        public ImovelRuralBO ConsultaImovel(int idImovel)
        {
            throw new NotImplementedException();
        }

        public void ExcluiImoveis(IEnumerable<int> idsImoveis)
        {
            throw new NotImplementedException();
        }

        public List<ImovelRuralBO> ListaImoveisDaInscricao(int idInscricaoEstadual)
        {
            throw new NotImplementedException();
        }

        public void SalvaImovel(ImovelRuralBO imovel)
        {
            throw new NotImplementedException();
        }
    }
}
