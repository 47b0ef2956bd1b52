using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class CustoVariavelDeLavouraRepository : RepositoryBase, ICustoVariavelDeLavouraRepository
    {
        public List<CustoVariavelDeLavouraBO> ListaCustos(int idContaContabil, int idVersao)
        {
            throw new NotImplementedException();
        }

        public void SalvaCustos(int idContaContabil, int idVersao, IEnumerable<CustoVariavelDeLavouraBO> custosDeLavouraSalvos)
        {
            throw new NotImplementedException();
        }
    }
}
