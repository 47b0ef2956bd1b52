using DataAccess.Entity;
using Domain.Imobilizado;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class MovimentoDeImobilizadoRepository : RepositoryBase, IMovimentoDeImobilizadoRepository
    {
        public MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, DateTime dataDeReferencia)
        {
            throw new NotImplementedException();
        }

        public MovimentoDeImobilizadoBO ConsultaMovimento(int idTipo, int idItemDeImobilizado, int idAnoAgricola)
        {
            throw new NotImplementedException();
        }

        public void ExcluiMovimentos(IEnumerable<int> idsMovimentosAnteriores)
        {
            throw new NotImplementedException();
        }

        public void SalvaMovimentos(IEnumerable<MovimentoDeImobilizadoBO> movimentosNovos)
        {
            throw new NotImplementedException();
        }
    }
}
