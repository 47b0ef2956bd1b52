using DataAccess.Entity;
using Domain.Packing;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EntradaDeMateriaPrimaPackingRepository : RepositoryBase, IEntradaDeMateriaPrimaPackingRepository
    {
        public EntradaDeMateriaPrimaPackingBO ConsultaEntrada(int idEntrada)
        {
            throw new NotImplementedException();
        }

        public void ExcluiEntrada(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaEntrada(EntradaDeMateriaPrimaPackingBO entradaBO)
        {
            throw new NotImplementedException();
        }
    }
}
