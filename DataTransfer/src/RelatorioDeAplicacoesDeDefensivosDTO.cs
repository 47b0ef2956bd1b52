/*
 * Holds a report made of application records plus lookup lists (farms, crops, varieties,
 * operations, stock groups, stock items, equipment, operators) that the records point to by id.
 * Denormaliza turns each record's ids into object references using dictionaries built from the
 * lookup lists, and Normaliza goes the other way, rebuilding six of the lookup lists from the
 * references on the records. Only the nested Aplicacao record carries a data contract, and its
 * references are excluded from it, so a record read back holds ids only until Denormaliza runs.
 * Each list property raises PropertyChanged only when the list instance is replaced.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO
{
    /// <summary>
    /// Listeners hear about whole-list replacement only; adding, removing or editing items inside a
    /// list raises nothing.
    /// </summary>
    public class RelatorioDeAplicacoesDeDefensivosDTO : INotifyPropertyChanged
    {
        /// <summary>
        /// The contract name, the empty namespace and the one-letter member names form the
        /// serialized shape; renaming a C# property keeps the data compatible, but changing any
        /// Name value does not.
        /// </summary>
        [DataContract(Name = "DC289", Namespace = "")]
        public class Aplicacao
        {
            /// <summary>
            /// With EmitDefaultValue false, default values are not written: 0, 0m, null and
            /// DateTime.MinValue are left out, and on reading an absent member keeps its default,
            /// so IdMovimento 0 goes out as nothing and comes back as 0.
            /// </summary>
            [DataMember(Name = "A", EmitDefaultValue = false)]public int IdMovimento { get; set; }
            [DataMember(Name = "B", EmitDefaultValue = false)]public DateTime DataDaAplicacao { get; set; }
            [DataMember(Name = "C", EmitDefaultValue = false)]public int IdOrdemDeServico { get; set; }
            [DataMember(Name = "D", EmitDefaultValue = false)]public int IdEmpresa { get; set; }
            [DataMember(Name = "E", EmitDefaultValue = false)]public int IdLavoura { get; set; }
            [DataMember(Name = "F", EmitDefaultValue = false)]public int IdFazenda { get; set; }
            [DataMember(Name = "G", EmitDefaultValue = false)]public int IdTalhao { get; set; }
            [DataMember(Name = "H", EmitDefaultValue = false)]public string CodigoDoTalhao { get; set; }
            [DataMember(Name = "I", EmitDefaultValue = false)]public int IdCultura { get; set; }
            /// <summary>
            /// A null IdVariedade means the record has no variety: Denormaliza then sets Variedade
            /// to null, and Normaliza skips the record when it builds Variedades.
            /// </summary>
            [DataMember(Name = "J", EmitDefaultValue = false)]public int? IdVariedade { get; set; }
            [DataMember(Name = "K", EmitDefaultValue = false)]public int IdOperacao { get; set; }
            [DataMember(Name = "L", EmitDefaultValue = false)]public int IdGrupoDeEstoque { get; set; }
            [DataMember(Name = "M", EmitDefaultValue = false)]public int IdItemDeEstoque { get; set; }
            [DataMember(Name = "N", EmitDefaultValue = false)]public string AbreviaturaDaUnidadeDeMedida { get; set; }
            [DataMember(Name = "O", EmitDefaultValue = false)]public decimal AreaDeAplicacao { get; set; }
            [DataMember(Name = "P", EmitDefaultValue = false)]public decimal QuantidadeAplicada { get; set; }
            [DataMember(Name = "Q", EmitDefaultValue = false)]public decimal DosePorHectare { get; set; }
            [DataMember(Name = "R", EmitDefaultValue = false)]public int? QuantidadeDeAgua { get; set; }
            [DataMember(Name = "S", EmitDefaultValue = false)]public int NumeroDaAplicacao { get; set; }
            [DataMember(Name = "T", EmitDefaultValue = false)]public int TotalDeAplicacoes { get; set; }
            [DataMember(Name = "U", EmitDefaultValue = false)]public int? Intervalo { get; set; }
            [DataMember(Name = "V", EmitDefaultValue = false)]public int? MaximoDeAplicacoes { get; set; }
            [DataMember(Name = "W", EmitDefaultValue = false)]public int? IntervaloMinimo { get; set; }
            [DataMember(Name = "X", EmitDefaultValue = false)]public int? Carencia { get; set; }
            [DataMember(Name = "Y", EmitDefaultValue = false)]public decimal? DoseMaxima { get; set; }
            /// <summary>
            /// ResumoDosApontamentos and Verificacoes travel inside the record itself, unlike the
            /// lookup entities, which travel only as ids.
            /// </summary>
            [DataMember(Name = "Z", EmitDefaultValue = false)]public ResumoDeApontamentosDTO ResumoDosApontamentos { get; set; }
            /// <summary>
            /// Denormaliza keeps the order and any repeats of these ids, and it needs both id lists
            /// to be non-null, because a foreach over null throws NullReferenceException.
            /// </summary>
            [DataMember(Name = "a", EmitDefaultValue = false)]public List<int> IdsEquipamentos { get; set; }
            [DataMember(Name = "b", EmitDefaultValue = false)]public List<int> IdsOperadores { get; set; }
            [DataMember(Name = "c", EmitDefaultValue = false)]public VerificacoesDTO Verificacoes { get; set; }

            /// <summary>
            /// Nothing in this group is serialized. Denormaliza fills these references, and
            /// Normaliza reads them, so Fazenda, Cultura, Operacao, GrupoDeEstoque and
            /// ItemDeEstoque must be non-null before Normaliza.
            /// </summary>
            [IgnoreDataMember]public FazendaDTO        Fazenda       { get; set; }
            [IgnoreDataMember]public CulturaDTO        Cultura       { get; set; }
            [IgnoreDataMember]public VariedadeDTO      Variedade     { get; set; }
            [IgnoreDataMember]public OperacaoDTO       Operacao      { get; set; }
            [IgnoreDataMember]public GrupoDeEstoqueDTO GrupoDeEstoque{ get; set; }
            [IgnoreDataMember]public ItemDeEstoqueDTO  ItemDeEstoque { get; set; }
            [IgnoreDataMember]public List<EquipamentoDTO> Equipamentos { get; set; }
            [IgnoreDataMember]public List<OperadorDTO> Operadores { get; set; }

        }

        /// <summary>
        /// Hidden from the debugger so that each list shows up once, under its public property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<FazendaDTO> fazendas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<CulturaDTO> culturas;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<VariedadeDTO> variedades;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<OperacaoDTO> operacoes;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<GrupoDeEstoqueDTO> gruposDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<ItemDeEstoqueDTO> itensDeEstoque;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<EquipamentoDTO> equipamentos;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<OperadorDTO> operadores;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<Aplicacao> aplicacoes;

        /// <summary>
        /// The attribute targets the event's backing delegate field, so serializers that honour
        /// NonSerialized leave the subscribers out.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// object.Equals on two lists compares references here, so assigning the same instance
        /// again is ignored, while assigning a new list with equal contents still raises the event.
        /// </summary>
        public List<FazendaDTO>          Fazendas         { get { return this.fazendas;         } set { if (object.Equals(this.fazendas, value))         return; this.fazendas = value;         OnPropertyChanged(PropChanged.Fazendas); } }
        public List<CulturaDTO>          Culturas         { get { return this.culturas;         } set { if (object.Equals(this.culturas, value))         return; this.culturas = value;         OnPropertyChanged(PropChanged.Culturas); } }
        public List<VariedadeDTO>        Variedades       { get { return this.variedades;       } set { if (object.Equals(this.variedades, value))       return; this.variedades = value;       OnPropertyChanged(PropChanged.Variedades); } }
        public List<OperacaoDTO>         Operacoes        { get { return this.operacoes;        } set { if (object.Equals(this.operacoes, value))        return; this.operacoes = value;        OnPropertyChanged(PropChanged.Operacoes); } }
        public List<GrupoDeEstoqueDTO>   GruposDeEstoque  { get { return this.gruposDeEstoque;  } set { if (object.Equals(this.gruposDeEstoque, value))  return; this.gruposDeEstoque = value;  OnPropertyChanged(PropChanged.GruposDeEstoque); } }
        public List<ItemDeEstoqueDTO>    ItensDeEstoque   { get { return this.itensDeEstoque;   } set { if (object.Equals(this.itensDeEstoque, value))   return; this.itensDeEstoque = value;   OnPropertyChanged(PropChanged.ItensDeEstoque); } }
        public List<EquipamentoDTO>      Equipamentos     { get { return this.equipamentos;     } set { if (object.Equals(this.equipamentos, value))     return; this.equipamentos = value;     OnPropertyChanged(PropChanged.Equipamentos); } }
        public List<OperadorDTO>         Operadores       { get { return this.operadores;       } set { if (object.Equals(this.operadores, value))       return; this.operadores = value;       OnPropertyChanged(PropChanged.Operadores); } }
        public List<Aplicacao>           Aplicacoes       { get { return this.aplicacoes;       } set { if (object.Equals(this.aplicacoes, value))      return; this.aplicacoes = value;       OnPropertyChanged(PropChanged.Aplicacoes); } }

        /// <summary>
        /// The callers pass the cached arguments from PropChanged, so raising an event creates no
        /// new argument object; with no subscribers nothing happens.
        /// </summary>
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            PropertyChanged?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Rebuilds six lookup lists from the references on Aplicacoes. Equipamentos and Operadores
        /// are left as they are. Each step assigns a new list, so each call raises PropertyChanged
        /// six times, and Aplicacoes must be non-null.
        /// </summary>
        public void Normaliza()
        {
            normalizaFazendas                 ();
            normalizaCulturas                 ();
            normalizaVariedades               ();
            normalizaOperacoes                ();
            normalizaGruposDeEstoque          ();
            normalizaItensDeEstoque           ();
        }

        /// <summary>
        /// Each lookup list and Aplicacoes must be non-null, each id must be unique within its
        /// list, and each id a record uses must be present; otherwise ToDictionary or the indexers
        /// throw.
        /// </summary>
        public void Denormaliza()
        {
            // ToDictionary throws ArgumentException on a duplicate Id, which happens if Normaliza
            // met one Id under two different names.
            var fazendaPorId          = Fazendas        .ToDictionary(f => f.Id);
            var culturaPorId          = Culturas        .ToDictionary(c => c.Id);
            var variedadePorId        = Variedades      .ToDictionary(v => v.Id);
            var operacaoPorId         = Operacoes       .ToDictionary(o => o.Id);
            var grupoDeEstoquePorId   = GruposDeEstoque .ToDictionary(g => g.Id);
            var itemDeEstoquePorId    = ItensDeEstoque  .ToDictionary(i => i.Id);
            var equipamentoPorId      = Equipamentos    .ToDictionary(e => e.Id);
            var operadorPorId         = Operadores      .ToDictionary(e => e.Id);

            // A record whose id has no matching entry makes the indexer throw
            // KeyNotFoundException, which stops the loop partway, so earlier records stay resolved
            // and later ones do not.
            foreach (var aplicacao in Aplicacoes)
            {
                aplicacao.Fazenda          = fazendaPorId        [aplicacao.IdFazenda];
                aplicacao.Cultura          = culturaPorId        [aplicacao.IdCultura];
                // Only this reference is optional; every other id is looked up without a check.
                aplicacao.Variedade        = aplicacao.IdVariedade.HasValue ? variedadePorId [aplicacao.IdVariedade.Value] : null;
                aplicacao.Operacao         = operacaoPorId       [aplicacao.IdOperacao];
                aplicacao.GrupoDeEstoque   = grupoDeEstoquePorId [aplicacao.IdGrupoDeEstoque];
                aplicacao.ItemDeEstoque    = itemDeEstoquePorId  [aplicacao.IdItemDeEstoque];

                // New lists on every call, so calling Denormaliza twice does not duplicate
                // entries. For example, IdsEquipamentos [3, 7, 3] gives three entries, with the
                // equipment for 3 appearing twice and in that order.
                aplicacao.Equipamentos = new List<EquipamentoDTO>();
                foreach (var item in aplicacao.IdsEquipamentos)
                    aplicacao.Equipamentos.Add(equipamentoPorId[item]);

                aplicacao.Operadores = new List<OperadorDTO>();
                foreach (var item in aplicacao.IdsOperadores)
                    aplicacao.Operadores.Add(operadorPorId[item]);
            }
        }

        /// <summary>
        /// Grouping by the pair Id and Nome merges records that share an entity, so ten records on
        /// two farms give two FazendaDTO items. The same Id with two different Nome values gives
        /// two items with one Id.
        /// </summary>
        private void normalizaFazendas              () => Fazendas         = Aplicacoes.GroupBy(aplicacao => new { aplicacao.Fazenda       .Id, aplicacao.Fazenda       .Nome })                 .Select(grupo => new FazendaDTO        { Id = grupo.Key.Id, Nome = grupo.Key.Nome }).ToList();
        private void normalizaCulturas              () => Culturas         = Aplicacoes.GroupBy(aplicacao => new { aplicacao.Cultura       .Id, aplicacao.Cultura       .Nome })                 .Select(grupo => new CulturaDTO        { Id = grupo.Key.Id, Nome = grupo.Key.Nome }).ToList(); 
        /// <summary>
        /// Records without a variety are filtered out first, because reading Variedade.Id on null
        /// would throw.
        /// </summary>
        private void normalizaVariedades            () => Variedades       = Aplicacoes.Where(aplicacao => aplicacao.Variedade != null).GroupBy(aplicacao => new { IdVariedade = aplicacao.Variedade.Id, aplicacao.Variedade     .Nome })                 .Select(grupo => new VariedadeDTO      { Id = grupo.Key.IdVariedade, Nome = grupo.Key.Nome }).ToList();
        private void normalizaOperacoes             () => Operacoes        = Aplicacoes.GroupBy(aplicacao => new { aplicacao.Operacao      .Id, aplicacao.Operacao      .Nome })                 .Select(grupo => new OperacaoDTO       { Id = grupo.Key.Id, Nome = grupo.Key.Nome }).ToList();
        private void normalizaGruposDeEstoque       () => GruposDeEstoque  = Aplicacoes.GroupBy(aplicacao => new { aplicacao.GrupoDeEstoque.Id, aplicacao.GrupoDeEstoque.Nome })                 .Select(grupo => new GrupoDeEstoqueDTO { Id = grupo.Key.Id, Nome = grupo.Key.Nome }).ToList();
        /// <summary>
        /// The new items copy only Id and Nome, so PrincipiosAtivos and IndicacoesDeUso on the
        /// rebuilt ItensDeEstoque are null, whatever the referenced items held.
        /// </summary>
        private void normalizaItensDeEstoque        () => ItensDeEstoque   = Aplicacoes.GroupBy(aplicacao => new { aplicacao.ItemDeEstoque .Id, aplicacao.ItemDeEstoque .Nome })                 .Select(grupo => new ItemDeEstoqueDTO  { Id = grupo.Key.Id, Nome = grupo.Key.Nome }).ToList();

        /// <summary>
        /// One cached argument instance per property, each carrying the property's name as a string
        /// that must match the property it reports.
        /// </summary>
        private static class PropChanged
        {
            public static readonly PropertyChangedEventArgs Fazendas        = new PropertyChangedEventArgs("Fazendas");
            public static readonly PropertyChangedEventArgs Culturas        = new PropertyChangedEventArgs("Culturas");
            public static readonly PropertyChangedEventArgs Variedades      = new PropertyChangedEventArgs("Variedades");
            public static readonly PropertyChangedEventArgs Operacoes       = new PropertyChangedEventArgs("Operacoes");
            public static readonly PropertyChangedEventArgs GruposDeEstoque = new PropertyChangedEventArgs("GruposDeEstoque");
            public static readonly PropertyChangedEventArgs ItensDeEstoque  = new PropertyChangedEventArgs("ItensDeEstoque");
            public static readonly PropertyChangedEventArgs Equipamentos    = new PropertyChangedEventArgs("Equipamentos");
            public static readonly PropertyChangedEventArgs Operadores      = new PropertyChangedEventArgs("Operadores");
            public static readonly PropertyChangedEventArgs Aplicacoes      = new PropertyChangedEventArgs("Aplicacoes");
        }

        public class FazendaDTO        { public int Id { get; set; } public string Nome { get; set; } }
        public class CulturaDTO        { public int Id { get; set; } public string Nome { get; set; } }
        public class VariedadeDTO      { public int Id { get; set; } public string Nome { get; set; } }
        public class OperacaoDTO       { public int Id { get; set; } public string Nome { get; set; } }
        public class GrupoDeEstoqueDTO { public int Id { get; set; } public string Nome { get; set; } }
        /// <summary>
        /// Nothing in this class fills PrincipiosAtivos or IndicacoesDeUso; they only hold what a
        /// caller sets.
        /// </summary>
        public class ItemDeEstoqueDTO  { public int Id { get; set; } public string Nome { get; set; } public List<PrincipioAtivoDTO> PrincipiosAtivos { get; set; } public List<IndicacaoDeUsoDTO> IndicacoesDeUso { get; set; } }
        public class PrincipioAtivoDTO { public string Nome { get; set; } public string Concentracao { get; set; } }
        /// <summary>
        /// IdCultura holds a culture id, the same kind of id as Aplicacao.IdCultura and
        /// CulturaDTO.Id.
        /// </summary>
        public class IndicacaoDeUsoDTO { public int IdCultura { get; set; } public string NomeDoAlvoBiologico { get; set; } }
        public class EquipamentoDTO    { public int Id { get; set; } public string Descricao { get; set; } }
        public class OperadorDTO       { public int Id { get; set; } public string Nome { get; set; } public string Funcao { get; set; } }

        /// <summary>
        /// Start and end are nullable, so either can be absent.
        /// </summary>
        public class ResumoDeApontamentosDTO { public int IdOrdem { get; set; } public DateTime? DataEHoraInicio { get; set; } public DateTime? DataEHoraTermino { get; set; } }
        /// <summary>
        /// These flags are stored as given; nothing in this class computes or checks them against
        /// DoseMaxima, IntervaloMinimo or MaximoDeAplicacoes.
        /// </summary>
        public class VerificacoesDTO         { public bool IsPossuiIndicacaoDeUso { get; set; } public bool IsDoseDentroDoLimite { get; set; } public bool IsIntervaloDentroDoLimite { get; set; } public bool IsNumeroDeAplicacoesDentroDoLimite { get; set; } }
    }
}
