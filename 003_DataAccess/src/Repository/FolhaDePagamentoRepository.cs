using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FolhaDePagamentoRepository : RepositoryBase, IFolhaDePagamentoRepository
    {
        /// <summary>
        /// The payroll commitments settled by the account payable.
        /// </summary>
        public List<CompromissoDeFolhaDePagamentoEntity> ListaCompromissos(Domain.entity.ContaAPagar titulo)
        {
            return Db.GetTable<CompromissoDeFolhaDePagamentoEntity>().Where(c => c.IdContaAPagar == titulo.Id).ToList();
        }

        public FolhaDePagamentoBO ConsultaFolha(int idFolha)
        {
            throw new NotImplementedException();
        }

        public void ExcluiFolhas(IEnumerable<int> idsFolhas)
        {
            throw new NotImplementedException();
        }

        public List<FolhaDePagamentoBO> ListaFolhas(IEnumerable<int> ids_lista)
        {
            throw new NotImplementedException();
        }

        public List<FolhaDePagamentoBO> ListaFolhas(IEnumerable<int> idsEmpresas, int anoDeCompetencia, int mesDeCompetencia)
        {
            throw new NotImplementedException();
        }

        public void SalvaFolha(FolhaDePagamentoBO folha)
        {
            throw new NotImplementedException();
        }

        public void SalvaFolhas(IEnumerable<FolhaDePagamentoBO> folhas)
        {
            throw new NotImplementedException();
        }

        public void UpdateRootObjects(IEnumerable<FolhaDePagamentoBO> folhas)
        {
            throw new NotImplementedException();
        }
    }
}
