using DataAccess.Entity;
using Domain.ContabilidadeGerencial;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class EnderecoDeEmpresaRepository : RepositoryBase, IEnderecoDeEmpresaRepository
    {
        public EnderecoDeEmpresaBO ConsultaEndereco(int idEndereco)
        {
            throw new NotImplementedException();
        }
    }
}
