using DataAccess.Entity;
using DataTransfer.DTO;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ParametroDeIxverencaoFrotasRepository : RepositoryBase, IParametroDeIxverencaoFrotasRepository
    {
        public RegraDeContabilizacaoDeComprasJMKDTO ConsultaRegraDeContabilizacaoDeCompras(int idClienteVinculado)
        {
            throw new NotImplementedException();
        }
    }
}
