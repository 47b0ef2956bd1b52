using DataAccess.Entity;
using Domain.Estoques;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class TransferenciaDeEstoqueRepository : RepositoryBase, ITransferenciaDeEstoqueRepository
    {
        public TransferenciaDeEstoqueBO Consulta(int id)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idTransferencia)
        {
            throw new NotImplementedException();
        }

        public void Salva(TransferenciaDeEstoqueBO bo)
        {
            throw new NotImplementedException();
        }
    }
}
