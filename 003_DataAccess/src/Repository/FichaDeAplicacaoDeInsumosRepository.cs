using DataAccess.Entity;
using Domain.ControleAgricola;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class FichaDeAplicacaoDeInsumosRepository : RepositoryBase, IFichaDeAplicacaoDeInsumosRepository
    {
        public FichaDeAplicacaoDeInsumosBO.Aplicacao ConsultaAplicacao(Guid uidAplicacao)
        {
            throw new NotImplementedException();
        }

        public FichaDeAplicacaoDeInsumosBO ConsultaFicha(int idFicha)
        {
            throw new NotImplementedException();
        }

        public FichaDeAplicacaoDeInsumosBO ConsultaFicha(int idAnoAgricola, int idFazenda, int idLocalDeArmazenagem, DateTime data)
        {
            throw new NotImplementedException();
        }

        public FichaDeAplicacaoDeInsumosBO ConsultaFichaQueContemAAplicacao(int idOrigem)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Books the entries of each sheet (its stock exits by crop) and writes them at once.
        /// </summary>
        public void Contabiliza(IEnumerable<FichaDeAplicacaoDeInsumosBO> fichas)
        {
            var repositorio = new DataAccess.Context.Repositorio();
            var lancamentos = new LancamentoContabilRepository();
            foreach (var ficha in fichas)
            {
                ficha.Repositorio = ficha.Repositorio ?? repositorio;
                lancamentos.Salva(ficha.Contabiliza());
            }
            Db.SubmitChanges();
        }

        public void SalvaFicha(FichaDeAplicacaoDeInsumosBO ficha)
        {
            throw new NotImplementedException();
        }

        public void SalvaFichas(IEnumerable<FichaDeAplicacaoDeInsumosBO> fichasDeAplicacao)
        {
            throw new NotImplementedException();
        }
    }
}
