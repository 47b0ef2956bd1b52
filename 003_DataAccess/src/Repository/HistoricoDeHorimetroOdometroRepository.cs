using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class HistoricoDeHorimetroOdometroRepository : RepositoryBase, IHistoricoDeHorimetroOdometroRepository
    {
        public HistoricoDeHorimetroOdometroBO ConsultaHistorico(int idItemDeImobilizado)
        {
            throw new NotImplementedException();
        }

        public List<HistoricoDeHorimetroOdometroBO> ListaHistoricos(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }
    }
}
