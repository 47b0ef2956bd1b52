using DataAccess.Entity;
using Domain.Vendas;
using Domain.interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataAccess.Repository
{
    public class ContratoDeVendaDeGraosRepository : RepositoryBase, IContratoDeVendaDeGraosRepository
    {
        public ContratoDeVendaDeGraosBO Consulta(int idContrato)
        {
            throw new NotImplementedException();
        }

        public void Exclui(int idContrato)
        {
            throw new NotImplementedException();
        }

        public List<ContratoDeVendaDeGraosBO.CargaConfirmada> ListaCargasConfirmadas(int id)
        {
            throw new NotImplementedException();
        }

        public List<ContratoDeVendaDeGraosBO.CargaExpedida> ListaCargasExpedidas(int id)
        {
            throw new NotImplementedException();
        }

        public void Salva(ContratoDeVendaDeGraosBO contrato)
        {
            throw new NotImplementedException();
        }
    }
}
