using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ItemDeImobilizadoRepository : RepositoryBase, IItemDeImobilizadoRepository
    {
        public ItemDeImobilizadoBO Consulta(int id)
        {
            throw new NotImplementedException();
        }

        public decimal ConsultaUltimaLeituraDeHorimetroOdometro(int idItemDeImobilizado)
        {
            throw new NotImplementedException();
        }

        public void CriaPool()
        {
            throw new NotImplementedException();
        }

        public List<ItemDeImobilizadoBO> ListaItensAtivos()
        {
            throw new NotImplementedException();
        }

        public void Salva(ItemDeImobilizadoBO item)
        {
            throw new NotImplementedException();
        }
    }
}
