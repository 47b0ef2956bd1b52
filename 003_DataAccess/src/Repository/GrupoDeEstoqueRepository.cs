using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class GrupoDeEstoqueRepository : RepositoryBase, IGrupoDeEstoqueRepository
    {
        public GrupoDeEstoqueBO ConsultaGrupo(int _idGrupo)
        {
            throw new NotImplementedException();
        }

        public GrupoDeEstoqueBO ConsultaGrupoSemUsarCahe(int idGrupo)
        {
            throw new NotImplementedException();
        }

        public void ExcluiGrupo(int idGrupo)
        {
            throw new NotImplementedException();
        }

        public void SalvaGrupo(GrupoDeEstoqueBO grupo)
        {
            throw new NotImplementedException();
        }
    }
}
