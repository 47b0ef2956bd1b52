/*
 * Builds a blank service order DTO for a new order, with every date set to today, an initial
 * status string, and empty lists for fields, inputs, machines and operators.
 */
using System;
using System.Collections.Generic;
using Domain.Financeiro;
using DataTransfer.DTO;
using Domain.ContabilidadeGerencial;

namespace Domain.ControleAgricola
{
    public class OrdemDeServicoFactory
    {
        public OrdemDeServicoDTO CriaOrdem()
        {
            var ordemDTO = new OrdemDeServicoDTO();
            ordemDTO.DataDeEmissao = DateTime.Today;
            ordemDTO.DataExecucaoInicial = DateTime.Today;
            ordemDTO.DataExecucaoFinal = DateTime.Today;
            ordemDTO.Situacao = "Em Aberto";
            // Lists start empty rather than null, so callers can add items without checking for
            // null first.
            ordemDTO.Lavouras = new List<OrdemDeServicoDTO.Lavoura>();
            ordemDTO.Insumos = new List<OrdemDeServicoDTO.Insumo>();
            ordemDTO.Maquinas = new List<OrdemDeServicoDTO.Maquina>();
            ordemDTO.Operadores = new List<OrdemDeServicoDTO.Operador>();
            return ordemDTO;
        }
    }
}
