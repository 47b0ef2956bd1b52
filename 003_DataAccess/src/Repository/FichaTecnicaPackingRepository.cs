using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FichaTecnicaPackingRepository : RepositoryBase, IFichaTecnicaPackingRepository
    {
        public FichaTecnicaPackingBO ConsultaFicha(int idFichaTecnicaPacking)
        {
            throw new NotImplementedException();
        }

        public void ExcluiFichas(IEnumerable<int> listaIds)
        {
            throw new NotImplementedException();
        }

        public List<FichaTecnicaPackingBO> ListaFichas(IEnumerable<int> listaIds)
        {
            throw new NotImplementedException();
        }

        public void SalvaFicha(FichaTecnicaPackingBO fichaBO)
        {
            throw new NotImplementedException();
        }
    }
}
