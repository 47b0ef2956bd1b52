using DataAccess.Entity;
using Domain.Pecuaria;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ConsumoDeRacoesDaPecuariaRepository : RepositoryBase, IConsumoDeRacoesDaPecuariaRepository
    {
        public ConsumoDeRacoesDaPecuariaBO ConsultaConsumo(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void ExcluiConsumos(IEnumerable<int> idsConsumos)
        {
            throw new NotImplementedException();
        }

        public List<ConsumoDeRacoesDaPecuariaBO> ListaConsumos(IEnumerable<int> idsConsumos)
        {
            throw new NotImplementedException();
        }

        public void SalvaConsumo(ConsumoDeRacoesDaPecuariaBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
