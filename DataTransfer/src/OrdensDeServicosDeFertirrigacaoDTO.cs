/*
 * Carries a batch of service orders in the same normalized shape as
 * OrdensDeServicosDeDefensivosDTO. Orders in Ordens refer by id to records held once in int-keyed
 * dictionaries, including Nutrientes, which holds a percentage breakdown per record. Here the
 * usage indications, active principles and checks are nested as well. Each nested class is its own
 * type, so an instance cannot be assigned to the same-named class of the other DTO without copying
 * its fields. The harvest date sits on the order, not on each input.
 */
using System;
using System.Collections.Generic;
using PropertyChanged;

namespace DataTransfer.DTO
{
    [AddINotifyPropertyChangedInterface]
    public class OrdensDeServicosDeFertirrigacaoDTO
    {
        /// <summary>
        /// Unlike its counterpart in the other DTO, this input has no date of its own;
        /// OrdemDTO.DataPermitidaColheita carries one date for the whole order. Carencia and
        /// Intervalo stay null when not given.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class InsumoDTO
        {
            public int? Carencia { get; set; }
            public decimal DosePorHectare { get; set; }
            public int IdItemDeEstoque { get; set; }
            public int? Intervalo { get; set; }
            public ItemDeEstoqueDTO ItemDeEstoque { get; set; }
            public int NumeroDaAplicacao { get; set; }
            public int TotalDeAplicacoes { get; set; }
            /// <summary>
            /// Null until set, and the flags inside default to false.
            /// </summary>
            public VerificacoesDTO Verificacoes { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class AnoAgricolaDTO
        {
            public string AnoFormatado { get; set; }
            public int Id { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class CoordenadorDeCampoDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class CulturaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class FaseDeCulturaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class EquipamentoDTO
        {
            public int Id { get; set; }
            public string Descricao { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class FazendaDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// Every limit is nullable, so null means the indication gives no value for it. None of
        /// these is compared here with an input's dose or interval; that is left to whoever fills
        /// VerificacoesDTO.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class IndicacaoDeUsoDTO
        {
            public int? Carencia { get; set; }
            public int IdCultura { get; set; }
            public int? IntervaloEntreAplicacoes { get; set; }
            public decimal? MaiorDose { get; set; }
            public int? MaximoDeAplicacoes { get; set; }
            public string NomeDoAlvoBiologico { get; set; }
        }

        /// <summary>
        /// Has Classe beside Grupo, both free strings, and its two lists start empty.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class ItemDeEstoqueDTO
        {
            public string Classe { get; set; }
            public string Grupo { get; set; }
            public int Id { get; set; }
            public int IdUnidadeDeMedida { get; set; }
            public List<IndicacaoDeUsoDTO> IndicacoesDeUso { get; set; } = new List<IndicacaoDeUsoDTO>();
            public string Nome { get; set; }
            public List<PrincipioAtivoDTO> PrincipiosAtivos { get; set; } = new List<PrincipioAtivoDTO>();
        }

        [AddINotifyPropertyChangedInterface]
        public class LavouraDTO
        {
            public decimal Area { get; set; }
            public int Id { get; set; }
            public int IdEmpresa { get; set; }
            public int IdTalhao { get; set; }
            public int? IdVariedade { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class LavouraDeOrdemDTO
        {
            public decimal Area { get; set; }
            public int IdLavoura { get; set; }
            public int IdOrdemDeServico { get; set; }
            public int Sequencia { get; set; }
        }

        /// <summary>
        /// A set of decimal percentages for one stock item, linked by IdItemDeEstoque and stored
        /// under an int key in Nutrientes. Each field defaults to 0, so an element absent from the
        /// source reads the same as one present at zero. Nothing checks that the values sum to any
        /// total.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class NutrientesDTO
        {
            /// <summary>
            /// Has its own Id besides IdItemDeEstoque, and the class does not say which of the two
            /// the Nutrientes dictionary is keyed by.
            /// </summary>
            public int Id { get; set; }
            public int IdItemDeEstoque { get; set; }
            public decimal PercAf { get; set; }
            public decimal PercAh { get; set; }
            public decimal PercB { get; set; }
            public decimal PercC { get; set; }
            public decimal PercCOT { get; set; }
            public decimal PercCa { get; set; }
            public decimal PercCaO { get; set; }
            public decimal PercCn { get; set; }
            public decimal PercCo { get; set; }
            public decimal PercCu { get; set; }
            public decimal PercEHT { get; set; }
            public decimal PercFe { get; set; }
            public decimal PercIS { get; set; }
            public decimal PercK { get; set; }
            public decimal PercK2O { get; set; }
            public decimal PercMa { get; set; }
            public decimal PercMg { get; set; }
            public decimal PercMgO { get; set; }
            public decimal PercMn { get; set; }
            public decimal PercMo { get; set; }
            public decimal PercMo1 { get; set; }
            public decimal PercN { get; set; }
            public decimal PercNa { get; set; }
            public decimal PercP { get; set; }
            public decimal PercP2O { get; set; }
            public decimal PercP2O5 { get; set; }
            public decimal PercS { get; set; }
            public decimal PercSO4 { get; set; }
            public decimal PercSi { get; set; }
            public decimal PercZn { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class OperacaoDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class OperadorDTO
        {
            public string Funcao { get; set; }
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// AreaTotal and QuantidadeDeLavouras are stored, not computed from Lavouras, so they can
        /// disagree with that list.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class OrdemDTO
        {
            public decimal AreaTotal { get; set; }
            public decimal CapacidadeDoTanque { get; set; }
            public DateTime DataDeEmissao { get; set; }
            /// <summary>
            /// DataExecucaoFinal and DataPermitidaColheita are non-nullable and read as
            /// DateTime.MinValue when never set; only DataExecucaoInicial can be null.
            /// </summary>
            public DateTime DataExecucaoFinal { get; set; }
            public DateTime? DataExecucaoInicial { get; set; }
            public int Id { get; set; }
            public int IdAnoAgricola { get; set; }
            public int? IdCoordenadorDeCampo { get; set; }
            public int IdCultura { get; set; }
            public int? IdFaseDaCultura { get; set; }
            public int IdFazenda { get; set; }
            public int IdOperacaoAgricola { get; set; }
            public int? IdResponsavelTecnico { get; set; }
            /// <summary>
            /// The operating settings are free strings with no parsing, and this order has no
            /// UnidadeDePressao field, so only the PressaoNoPulverizador text is kept.
            /// </summary>
            public string MarchaDoTrator { get; set; }
            public int Numero { get; set; }
            /// <summary>
            /// A decimal rather than an int, so it can hold a fraction.
            /// </summary>
            public decimal NumeroDeTanques { get; set; }
            public string Observacao { get; set; }
            public string PressaoNoPulverizador { get; set; }
            public decimal QuantidadeDeAgua { get; set; }
            public int QuantidadeDeLavouras { get; set; }
            public string RotacaoDoMotor { get; set; }
            public string Safra { get; set; }
            public string Situacao { get; set; }
            public string TipoDeBico { get; set; }
            public decimal Vazao { get; set; }
            public DateTime DataPermitidaColheita { get; set; }
            /// <summary>
            /// These ids share the int key type of Equipamentos and Operadores and start empty;
            /// nothing checks that each id exists there.
            /// </summary>
            public List<int> IdsEquipamentos { get; set; } = new List<int>();
            public List<int> IdsOperadores { get; set; } = new List<int>();
            public List<InsumoDTO> Insumos { get; set; } = new List<InsumoDTO>();
            public List<LavouraDeOrdemDTO> Lavouras { get; set; } = new List<LavouraDeOrdemDTO>();
        }

        [AddINotifyPropertyChangedInterface]
        public class PrincipioAtivoDTO
        {
            /// <summary>
            /// Concentracao is a string, so it is neither parsed nor compared numerically here.
            /// </summary>
            public string Concentracao { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class ResponsavelTecnicoDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class TalhaoDTO
        {
            public string Codigo { get; set; }
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class UnidadeDeMedidaDTO
        {
            public string Abreviatura { get; set; }
            public int Id { get; set; }
        }

        [AddINotifyPropertyChangedInterface]
        public class VariedadeDTO
        {
            public int Id { get; set; }
            public string Nome { get; set; }
        }

        /// <summary>
        /// All four flags default to false, so a check that was never run reads like a failed one.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class VerificacoesDTO
        {
            public bool IsDoseDentroDoLimite { get; set; }
            public bool IsIntervaloDentroDoLimite { get; set; }
            public bool IsNumeroDeAplicacoesDentroDoLimite { get; set; }
            public bool IsPossuiIndicacaoDeUso { get; set; }
        }

        /// <summary>
        /// Keys are ints, and the class does not require a key to equal the stored entry's Id.
        /// </summary>
        public Dictionary<int, AnoAgricolaDTO> AnosAgricolas { get; set; } = new Dictionary<int, AnoAgricolaDTO>();
        public Dictionary<int, CoordenadorDeCampoDTO> CoordenadoresDeCampo { get; set; } = new Dictionary<int, CoordenadorDeCampoDTO>();
        public Dictionary<int, CulturaDTO> Culturas { get; set; } = new Dictionary<int, CulturaDTO>();
        public Dictionary<int, FaseDeCulturaDTO> FasesDaCulturas { get; set; } = new Dictionary<int, FaseDeCulturaDTO>();
        public Dictionary<int, EquipamentoDTO> Equipamentos { get; set; } = new Dictionary<int, EquipamentoDTO>();
        public Dictionary<int, FazendaDTO> Fazendas { get; set; } = new Dictionary<int, FazendaDTO>();
        public Dictionary<int, ItemDeEstoqueDTO> ItensDeEstoque { get; set; } = new Dictionary<int, ItemDeEstoqueDTO>();
        /// <summary>
        /// Different from OrdemDTO.Lavouras, which holds per-order links rather than whole fields.
        /// </summary>
        public Dictionary<int, LavouraDTO> Lavouras { get; set; } = new Dictionary<int, LavouraDTO>();
        /// <summary>
        /// Holds the percentage sets, one per int key, starting empty.
        /// </summary>
        public Dictionary<int, NutrientesDTO> Nutrientes { get; set; } = new Dictionary<int, NutrientesDTO>();
        public Dictionary<int, OperacaoDTO> Operacoes { get; set; } = new Dictionary<int, OperacaoDTO>();
        public Dictionary<int, OperadorDTO> Operadores { get; set; } = new Dictionary<int, OperadorDTO>();
        /// <summary>
        /// The only list among these lookups, and it starts empty.
        /// </summary>
        public List<OrdemDTO> Ordens { get; set; } = new List<OrdemDTO>();
        public Dictionary<int, ResponsavelTecnicoDTO> ResponsaveisTecnicos { get; set; } = new Dictionary<int, ResponsavelTecnicoDTO>();
        public Dictionary<int, TalhaoDTO> Talhoes { get; set; } = new Dictionary<int, TalhaoDTO>();
        public Dictionary<int, UnidadeDeMedidaDTO> UnidadesDeMedida { get; set; } = new Dictionary<int, UnidadeDeMedidaDTO>();
        public Dictionary<int, VariedadeDTO> Variedades { get; set; } = new Dictionary<int, VariedadeDTO>();
    }
}
