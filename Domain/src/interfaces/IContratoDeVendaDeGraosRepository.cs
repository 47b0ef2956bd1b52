/*
 * Declares the storage contract for ContratoDeVendaDeGraosBO, plus listings of its nested
 * CargaConfirmada and CargaExpedida types for a given integer id.
 */
using System.Collections.Generic;
using Domain.Vendas;

namespace Domain.interfaces
{
    public interface IContratoDeVendaDeGraosRepository
    {
        ContratoDeVendaDeGraosBO Consulta(int idContrato);
        void Exclui(int idContrato);
        List<ContratoDeVendaDeGraosBO.CargaConfirmada> ListaCargasConfirmadas(int id);
        List<ContratoDeVendaDeGraosBO.CargaExpedida> ListaCargasExpedidas(int id);
        void Salva(ContratoDeVendaDeGraosBO contrato);
    }
}
