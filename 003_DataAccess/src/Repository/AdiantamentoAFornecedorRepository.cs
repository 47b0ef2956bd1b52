using DataAccess.Entity;
using Domain.entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class AdiantamentoAFornecedorRepository : RepositoryBase, IAdiantamentoAFornecedorRepository
    {
        public void CarregaPool(DateTime dataInicial)
        {
            throw new NotImplementedException();
        }

        public AdiantamentoAFornecedorBO Consulta(int idAdiantamento)
        {
            throw new NotImplementedException();
        }

        public AdiantamentoAFornecedorBO ConsultaAdiantamentoVinculadoAMovimentacaoFinanceira(int idMovimentacao)
        {
            throw new NotImplementedException();
        }

        public AdiantamentoAFornecedorBO ConsultaBaixa(string origem, int idOrigem)
        {
            throw new NotImplementedException();
        }

        public AdiantamentoAFornecedorBO ConsultaUltimaBaixa(int id)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idAdiantamento)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<AdiantamentoAFornecedorBO> adiantamentos)
        {
            throw new NotImplementedException();
        }

        public void Salva(AdiantamentoAFornecedorBO adiantamentoBO)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the date of the advance and writes at once.
        /// </summary>
        public void AlteraData(int idAdiantamento, DateTime data)
        {
            var adiantamento = Db.GetTable<Adiantamento>().FirstOrDefault(a => a.Id == idAdiantamento);
            if (adiantamento == null) throw new Exception("Adiantamento não encontrado!");
            adiantamento.Data = data;
            Db.SubmitChanges();
        }
    }
}
