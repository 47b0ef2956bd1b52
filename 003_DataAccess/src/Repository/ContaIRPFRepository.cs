using DataAccess.Entity;
using Domain.IRPF;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContaIRPFRepository : RepositoryBase, IContaIRPFRepository
    {
        public ContaIRPFBO ConsultaConta(int idContaIRPF)
        {
            throw new NotImplementedException();
        }

        public ContaIRPFBO ConsultaContaSemUsarCache(int idConta)
        {
            throw new NotImplementedException();
        }

        public int ConsultaMaiorCodigoReduzido()
        {
            throw new NotImplementedException();
        }

        public int ConsultaMaiorGrau()
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idConta)
        {
            throw new NotImplementedException();
        }

        public List<ContaIRPFBO> ListaContas()
        {
            throw new NotImplementedException();
        }

        public void Salva(ContaIRPFBO contaBusiness)
        {
            throw new NotImplementedException();
        }

        public void Salva(IEnumerable<ContaIRPFBO> contasSubordinadasTodosOsGraus)
        {
            throw new NotImplementedException();
        }
    }
}
