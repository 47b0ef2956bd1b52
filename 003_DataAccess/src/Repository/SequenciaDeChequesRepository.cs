using DataAccess.Entity;
using Domain.Financeiro;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class SequenciaDeChequesRepository : RepositoryBase, ISequenciaDeChequesRepository
    {
        public void Salva(SequenciaDeChequesBO sequencia)
        {
            throw new NotImplementedException();
        }
    }
}
