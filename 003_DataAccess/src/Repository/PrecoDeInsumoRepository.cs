using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class PrecoDeInsumoRepository : RepositoryBase, IPrecoDeInsumoRepository
    {
        public void ExcluiPrecos(IEnumerable<PrecoDeInsumoBO> precosConsultados)
        {
            throw new NotImplementedException();
        }

        public List<PrecoDeInsumoBO> ListaPrecos(int idContaContabil, int idAnoAgricola, int safra)
        {
            throw new NotImplementedException();
        }

        public void SalvaPrecos(IEnumerable<PrecoDeInsumoBO> precosSalvos)
        {
            throw new NotImplementedException();
        }
    }
}
