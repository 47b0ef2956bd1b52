using DataAccess.Entity;
using Domain.Compras;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class MapaDeCotacoesRepository : RepositoryBase, IMapaDeCotacoesRepository
    {
        public MapaDeCotacoesBO ConsultaMapa(int idMapa)
        {
            throw new NotImplementedException();
        }

        public void ExcluiMapa(int id)
        {
            throw new NotImplementedException();
        }

        public void SalvaMapa(MapaDeCotacoesBO mapa)
        {
            throw new NotImplementedException();
        }
    }
}
