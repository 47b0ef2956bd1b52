using DataAccess.Entity;
using Domain.Frota;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class RegraDeManutencaoRepository : RepositoryBase, IRegraDeManutencaoRepository
    {
        public RegraDeManutencaoBO Consulta(int idRegraDeManutencao)
        {
            throw new NotImplementedException();
        }

        public void Exclui(IEnumerable<int> idsManutencoes)
        {
            throw new NotImplementedException();
        }

        public List<RegraDeManutencaoBO> ListaRegrasAtivas()
        {
            throw new NotImplementedException();
        }

        public void Salva(RegraDeManutencaoBO regraDeManutencao)
        {
            throw new NotImplementedException();
        }
    }
}
