using DataAccess.Entity;
using Domain.Racoes;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class InventarioDeRacoesEmGranjaRepository : RepositoryBase, IInventarioDeRacoesEmGranjaRepository
    {
        public InventarioDeRacoesEmGranjaBO Consulta(int idOrigem)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idInventario)
        {
            throw new NotImplementedException();
        }

        public void Salva(InventarioDeRacoesEmGranjaBO inventariosDeRacoesEmGranjaBO)
        {
            throw new NotImplementedException();
        }
    }
}
