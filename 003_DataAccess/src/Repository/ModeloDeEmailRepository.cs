using DataAccess.Entity;
using Domain.Administracao;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ModeloDeEmailRepository : RepositoryBase, IModeloDeEmailRepository
    {
        public ModeloDeEmailBO Consulta(string origem, int idOrigem)
        {
            throw new NotImplementedException();
        }

        public ModeloDeEmailBO Consulta(int idModelo)
        {
            throw new NotImplementedException();
        }

        public void Salva(ModeloDeEmailBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
