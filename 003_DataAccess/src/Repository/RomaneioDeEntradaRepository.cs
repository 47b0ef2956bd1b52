using DataAccess.Entity;
using Domain.Graos;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class RomaneioDeEntradaRepository : RepositoryBase, IRomaneioDeEntradaRepository
    {
        public RomaneioDeEntradaBO ConsultaRomaneio(int idRomaneio)
        {
            throw new NotImplementedException();
        }

        public void SalvaRomaneio(RomaneioDeEntradaBO rom)
        {
            throw new NotImplementedException();
        }
    }
}
