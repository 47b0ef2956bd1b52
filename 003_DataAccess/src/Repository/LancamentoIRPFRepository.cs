using DataAccess.Entity;
using Domain.IRPF;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class LancamentoIRPFRepository : RepositoryBase, ILancamentoIRPFRepository
    {
        public LancamentoIRPFBO ConsultaLancamentoBO(int idLancamento)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idLancamento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiLancamentoDaOrigem(int idLancamento)
        {
            throw new NotImplementedException();
        }

        public void ExcluiLancamentosAPartirDe(DateTime dataInicial)
        {
            throw new NotImplementedException();
        }

        public void ExcluiLancamentosBrirenixOrigens(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void ExcluiLancamentosDoFinanciamento(int idContratoDeFinanciamento)
        {
            throw new NotImplementedException();
        }

        public List<LancamentoIRPFBO> Lista(int idEmpresa, DateTime dataInicial, DateTime dataFinal)
        {
            throw new NotImplementedException();
        }

        public List<LancamentoIRPFBO> Lista(IEnumerable<int> idsLancamentos)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<LancamentoIRPFBO> lancamentosIRPF)
        {
            throw new NotImplementedException();
        }

        public void Salva(LancamentoIRPFBO lancamentoBusiness)
        {
            throw new NotImplementedException();
        }
    }
}
