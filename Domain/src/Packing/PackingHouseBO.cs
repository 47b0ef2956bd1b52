/*
 * Business object for a packing house: its name, company and business unit ids, active flag, state
 * registration as both text and optional id, acronym, and optional storage location id.
 * EntradaDeMateriaPrimaPackingBO reads IdLocalDeArmazenagem to decide where received raw material
 * is stocked.
 */
#pragma warning disable 1591

namespace Domain.Packing
{
    using DataTransfer.DTO;
    using System;
    using Infra.TypeExtension;
    using System.Xml.Serialization;
    using System.Diagnostics.CodeAnalysis;
    using Domain.ContabilidadeGerencial;
    using Domain.Administracao;
    using Domain.Estoques;
    using Domain.PlanejamentoAgricola;

    public class PackingHouseBO : BasicBO
    {
        public string Nome { get; set; }
        public int IdEmpresa { get; set; }
        public int IdUnidadeDeNegocio { get; set; }
        public bool Ativa { get; set; }
        public string InscricaoEstadual { get; set; }
        public Nullable<int> IdInscricaoEstadual { get; set; }
        public Nullable<int> IdLocalDeArmazenagem { get; set; }
        public string Sigla { get; set; }

        /// <summary>
        /// Atualiza as propriedades com os valores do DTO passados na assinatura.        
        /// </summary>
        public void Atualiza(PackingHouseDTO packingDTO)
        {
            Nome = packingDTO.Nome;
            IdEmpresa = packingDTO.IdEmpresa;
            IdUnidadeDeNegocio = packingDTO.IdUnidadeDeNegocio;
            Ativa = packingDTO.Ativa;
            InscricaoEstadual = packingDTO.InscricaoEstadual;
            IdInscricaoEstadual = packingDTO.IdInscricaoEstadual;
            IdLocalDeArmazenagem = packingDTO.IdLocalDeArmazenagem;
            Sigla = packingDTO.Sigla;
            TimeStamp = packingDTO.TimeStamp;
        }
    }

}

#pragma warning restore 1591
