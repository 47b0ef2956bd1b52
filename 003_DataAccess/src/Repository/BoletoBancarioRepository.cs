using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class BoletoBancarioRepository : RepositoryBase, IBoletoBancarioRepository
    {
        public List<BoletoBancarioBO> ListaBoletos(ArquivoDeRetornoDeCobrancaDTO arquivo)
        {
            throw new NotImplementedException();
        }

        public List<BoletoBancarioBO> ListaBoletos(IEnumerable<int> ids)
        {
            throw new NotImplementedException();
        }

        public void SalvaBoletos(IEnumerable<BoletoBancarioBO> boletos)
        {
            throw new NotImplementedException();
        }
    }
}
