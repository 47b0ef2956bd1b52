/*
 * Holds the contract's persisted scalar fields and raises PropertyChanged for them. Every setter
 * compares with the stored value and returns early, so a notice goes out only on a real change;
 * the Entrega, Parcela and CompraVinculada children subscribe to these notices and copy Id and
 * Repositorio down. The setters for Tipo, Criterio, VolumeNegociado and PrecoDeVenda also announce
 * the computed properties that read them. The client, item and business-unit ids sit on nullable
 * fields, and setting them empties the matching cached object that the lazy Cliente, ItemDeEstoque
 * and UnidadeDeNegocio getters refill from the repository.
 */
using System;
using System.Collections.Generic;
using Constants.Enums;
using Domain.Financeiro;
using Domain.ContabilidadeGerencial;
using System.Data.Linq.Mapping;
using Domain.Estoques;
using Newtonsoft.Json;

namespace Domain.Vendas
{
    public partial class ContratoDeVendaDeGraosBO : BasicBO
    {
        /// <summary>
        /// Copied unchanged into IdAnoAgricola of each receivable forecast built by
        /// criaPrevisaoFinanceira.
        /// </summary>
        public int IdAnoAgricola
        {
            get { return idAnoAgricola; }
            set
            {
                if (idAnoAgricola == value) return;
                idAnoAgricola = value;
                OnPropertyChanged(JsonLabels.IdAnoAgricola);
            }
        }
        private int idAnoAgricola;

        /// <summary>
        /// Becomes DataEmissao of every forecast, both the new ones and those updated in place by
        /// AtualizaPrevisoesFinanceiras.
        /// </summary>
        public DateTime DataDoContrato
        {
            get { return dataDoContrato; }
            set
            {
                if (dataDoContrato == value) return;
                dataDoContrato = value;
                OnPropertyChanged(JsonLabels.DataDoContrato);
            }
        }
        private DateTime dataDoContrato;

        /// <summary>
        /// Also raises IsPrecoFixo and IsPrecoAFixar, since both are computed from Tipo and bound
        /// views need to refresh them.
        /// </summary>
        public string Tipo
        {
            get { return tipo; }
            set
            {
                if (tipo == value) return;

                tipo = value;

                // tipo is already assigned here, so a handler reacting to IsPrecoFixo or
                // IsPrecoAFixar reads the new result.
                OnPropertyChanged(JsonLabels.IsPrecoFixo);
                OnPropertyChanged(JsonLabels.IsPrecoAFixar);

                OnPropertyChanged(JsonLabels.Tipo);
            }
        }
        private string tipo;

        /// <summary>
        /// Also raises the two computed origin/destination flags that depend on Criterio.
        /// </summary>
        public string Criterio
        {
            get { return criterio; }
            set
            {
                if (criterio == value) return;

                // The flags are exact string matches against "ORIGEM" and "DESTINO", so any other
                // value, including null or a different case, leaves both false.
                criterio = value;

                OnPropertyChanged(JsonLabels.IsPesoEClassificacaoNaOrigem);
                OnPropertyChanged(JsonLabels.IsPesoEClassificacaoNoDestino);

                OnPropertyChanged(JsonLabels.Criterio);
            }
        }
        private string criterio;

        public string ResponsabilidadeDoFrete
        {
            get { return responsabilidadeDoFrete; }
            set
            {
                if (responsabilidadeDoFrete == value) return;
                responsabilidadeDoFrete = value;
                OnPropertyChanged(JsonLabels.ResponsabilidadeDoFrete);
            }
        }
        private string responsabilidadeDoFrete;

        /// <summary>
        /// Forecasts use this as NumeroDocumento with a "Contrato " prefix, so "15" becomes
        /// "Contrato 15".
        /// </summary>
        public string Numero
        {
            get { return numero; }
            set
            {
                if (numero == value) return;
                numero = value;
                OnPropertyChanged(JsonLabels.Numero);
            }
        }
        private string numero;

        public int IdEmpresa
        {
            get { return idEmpresa; }
            set
            {
                if (idEmpresa == value) return;
                idEmpresa = value;
                OnPropertyChanged(JsonLabels.IdEmpresa);
            }
        }
        private int idEmpresa;

        /// <summary>
        /// A contract that was never set reads as 0, so setting 0 at first is a no-op and leaves
        /// the field null. Reading Cliente then throws on idCliente.Value.
        /// </summary>
        public int IdCliente
        {
            get { return idCliente.GetValueOrDefault(); }
            set
            {
                if (IdCliente == value) return;
                // Once assigned, the field has a value even when it is 0, so a later read of
                // Cliente queries the repository for 0 instead of failing on Value. For example,
                // setting 5 and then 0 stores 0.
                idCliente = value;
                // Drops the cached client so the next read of Cliente loads the new one.
                cliente = null;
                OnPropertyChanged(JsonLabels.IdCliente);
            }
        }
        private int? idCliente;

        /// <summary>
        /// Same null-to-0 behaviour as IdCliente; it clears the cached item.
        /// </summary>
        public int IdItemDeEstoque
        {
            get { return idItemDeEstoque.GetValueOrDefault(); }
            set
            {
                if (IdItemDeEstoque == value) return;
                idItemDeEstoque = value;
                itemDeEstoque = null;
                OnPropertyChanged(JsonLabels.IdItemDeEstoque);
            }
        }
        private int? idItemDeEstoque;

        public string LocalDeEntrega
        {
            // Stored and notified only; nothing else in this class reads it.
            get { return localDeEntrega; }
            set
            {
                if (localDeEntrega == value) return;
                localDeEntrega = value;
                OnPropertyChanged(JsonLabels.LocalDeEntrega);
            }
        }
        private string localDeEntrega;

        /// <summary>
        /// ValorTotalBruto is raised as well because it depends on the volume.
        /// </summary>
        public int VolumeNegociado
        {
            get { return volumeNegociado; }
            set
            {
                if (volumeNegociado == value) return;
                volumeNegociado = value;
                // ValorTotalBruto is announced first and already reflects the new volume, for
                // example 1500 kg at 120.00 per 60 kg gives 3000.00.
                OnPropertyChanged(JsonLabels.ValorTotalBruto);
                OnPropertyChanged(JsonLabels.VolumeNegociado);
            }
        }
        private int volumeNegociado;

        /// <summary>
        /// PrecoPorKg and ValorTotalBruto are derived from the price, so both are raised along with
        /// it.
        /// </summary>
        public decimal PrecoDeVenda
        {
            get { return precoDeVenda; }
            set
            {
                if (precoDeVenda == value) return;
                precoDeVenda = value;
                // The derived values are recomputed on each read, so setting 90.00 makes
                // PrecoPorKg 1.50 and 1000 kg worth 1500.00.
                OnPropertyChanged(JsonLabels.PrecoPorKg);
                OnPropertyChanged(JsonLabels.ValorTotalBruto);
                OnPropertyChanged(JsonLabels.PrecoDeVenda);
            }
        }
        private decimal precoDeVenda;

        public decimal Custos
        {
            get { return custos; }
            set
            {
                if (custos == value) return;
                custos = value;
                OnPropertyChanged(JsonLabels.Custos);
            }
        }
        private decimal custos;

        public string Observacoes
        {
            get { return observacoes; }
            set
            {
                if (observacoes == value) return;
                observacoes = value;
                OnPropertyChanged(JsonLabels.Observacoes);
            }
        }
        private string observacoes;

        public string NumeroDoContratoDoCliente
        {
            get { return numeroDoContratoDoCliente; }
            set
            {
                if (numeroDoContratoDoCliente == value) return;
                numeroDoContratoDoCliente = value;
                OnPropertyChanged(JsonLabels.NumeroDoContratoDoCliente);
            }
        }
        private string numeroDoContratoDoCliente;

        public string Situacao
        {
            get { return situacao; }
            set
            {
                if (situacao == value) return;
                situacao = value;
                OnPropertyChanged(JsonLabels.Situacao);
            }
        }
        private string situacao;

        /// <summary>
        /// Same null-to-0 behaviour as IdCliente; it clears the cached business unit.
        /// </summary>
        public int IdUnidadeDeNegocio
        {
            // Forecasts take the loaded unit's IdUnidadeMae rather than this id, so a change here
            // alters the forecast unit only through that lookup.
            get { return idUnidadeDeNegocio.GetValueOrDefault(); }
            set
            {
                if (IdUnidadeDeNegocio == value) return;
                idUnidadeDeNegocio = value;
                unidadeDeNegocio = null;
                OnPropertyChanged(JsonLabels.IdUnidadeDeNegocio);
            }
        }
        private int? idUnidadeDeNegocio;

        /// <summary>
        /// Nullable and used as stored; comparing two nulls counts as equal, so setting null twice
        /// raises one notice at most.
        /// </summary>
        public int? IdCorretor
        {
            get { return idCorretor; }
            set
            {
                if (idCorretor == value) return;
                idCorretor = value;
                OnPropertyChanged(JsonLabels.IdCorretor);
            }
        }
        private int? idCorretor;

        public bool DispensaFatura
        {
            get { return dispensaFatura; }
            set
            {
                if (dispensaFatura == value) return;
                dispensaFatura = value;
                OnPropertyChanged(JsonLabels.DispensaFatura);
            }
        }
        private bool dispensaFatura;

        /// <summary>
        /// Atualiza does not copy this flag from the DTO, so it keeps its current value across a
        /// refresh.
        /// </summary>
        public bool PossuiPrevisaoFinanceira
        {
            get { return possuiPrevisaoFinanceira; }
            set
            {
                if (possuiPrevisaoFinanceira == value) return;
                possuiPrevisaoFinanceira = value;
                OnPropertyChanged(JsonLabels.PossuiPrevisaoFinanceira);
            }
        }
        private bool possuiPrevisaoFinanceira;


        /// <summary>
        /// Null means not yet loaded; the Cliente getter fills it and the IdCliente setter empties
        /// it.
        /// </summary>
        ClienteFornecedorBO cliente = null;

        /// <summary>
        /// Filled by the UnidadeDeNegocio getter and emptied by the IdUnidadeDeNegocio setter, like
        /// the client cache.
        /// </summary>
        UnidadeDeNegocioBO unidadeDeNegocio = null;

        /// <summary>
        /// Filled by the ItemDeEstoque getter, which sets the item's Repositorio to this
        /// contract's, and emptied by the IdItemDeEstoque setter.
        /// </summary>
        ItemDeEstoqueBO itemDeEstoque = null;
    }
}
