/*
 * Groups, for one agricultural year, season and crop, a list of field records with the farms and
 * varieties they reference by id. The field records are serialized with ids only, because their
 * farm and variety names are excluded; after receipt, Denormaliza builds id lookups from Fazendas
 * and Variedades and writes the names back onto each field. Field records raise PropertyChanged,
 * also for the computed CodigoENomeDoTalhao and Descricao texts when the values behind them
 * change. Copia and the Clona methods make a deep copy, so the copy's lists and items can be
 * edited without touching the source.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace DataTransfer.DTO {
   public class LavourasDoAnoSafraECulturaDTO {
      public int IdAnoAgricola { get; set; }

      public string Safra { get; set; }

      public int IdCultura { get; set; }

      public int? IdBalanca { get; set; }

      public List<LavouraDTO> Lavouras { get; set; }

      public List<FazendaDTO> Fazendas { get; set; }

      public List<VariedadeDTO> Variedades { get; set; }

      /// <summary>
      ///    Copia somente as propriedades utilizadas na exibição do coletor para o DE-PARA
      /// </summary>
      public static void Copia(LavourasDoAnoSafraECulturaDTO origem, LavourasDoAnoSafraECulturaDTO destino) {
         // Every list on origem must be non-null, or the loops throw NullReferenceException.
         // Destino's lists are replaced with fresh ones rather than merged, and each item is
         // cloned, so later edits on either side do not reach the other.
         destino.IdAnoAgricola = origem.IdAnoAgricola;
         destino.IdCultura = origem.IdCultura;
         destino.Safra = origem.Safra;
         destino.IdBalanca = origem.IdBalanca;

         destino.Lavouras = new List<LavouraDTO>();
         foreach (var lavoura in origem.Lavouras) {
            destino.Lavouras.Add(lavoura.Clona());
         }

         destino.Fazendas = new List<FazendaDTO>();
         foreach (var fazenda in origem.Fazendas) {
            destino.Fazendas.Add(fazenda.Clona());
         }

         destino.Variedades = new List<VariedadeDTO>();
         foreach (var variedade in origem.Variedades) {
            destino.Variedades.Add(variedade.Clona());
         }
      }

      /// <summary>
      /// Requires Fazendas, Variedades and Lavouras to be non-null. ToDictionary throws
      /// ArgumentException if two farms or two varieties share an Id. The indexers throw
      /// KeyNotFoundException when a field points at an id missing from those lists.
      /// </summary>
      public void Denormaliza() {
         var dicFazendaPorId = Fazendas.ToDictionary(f => f.Id);

         var dicVariedadePorId = Variedades.ToDictionary(v => v.Id);

         foreach (var lavoura in Lavouras) {
            lavoura.NomeDaFazenda = dicFazendaPorId[lavoura.IdFazenda].Nome;
            // A field without a variety gets a null name, which Descricao then omits; the setter
            // also raises PropertyChanged for Descricao.
            lavoura.NomeDaVariedade = !lavoura.IdVariedade.HasValue ? null : dicVariedadePorId[lavoura.IdVariedade.Value].Nome;
         }
      }

      /// <summary>
      /// Each setter returns early when the value is unchanged, so PropertyChanged fires only on a
      /// real change. The two name properties are not serialized and are filled by Denormaliza.
      /// </summary>
      [DataContract(Name = "DC145", Namespace = "")]
      public class LavouraDTO : INotifyPropertyChanged {
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    id;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    idFazenda;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    idTalhao;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int?   idVariedade;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string codigoDoTalhao;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDoTalhao;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    idCentroDeCusto;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private int    idEmpresa;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private decimal    area;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaFazenda;
         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string nomeDaVariedade;

         public event PropertyChangedEventHandler PropertyChanged;

         [DataMember(Name = "A", EmitDefaultValue = false)]
         public int Id {
            get => id;

            set {
               if (id == value) {
                  return;
               }

               id = value;
               InformaMudancaDePropriedade(nameof(Id));
            }
         }

         [DataMember(Name = "B", EmitDefaultValue = false)]
         public int IdFazenda {
            get => idFazenda;

            set {
               if (idFazenda == value) {
                  return;
               }

               idFazenda = value;
               InformaMudancaDePropriedade(nameof(IdFazenda));
            }
         }

         [DataMember(Name = "C", EmitDefaultValue = false)]
         public int IdTalhao {
            get => idTalhao;

            set {
               if (idTalhao == value) {
                  return;
               }

               idTalhao = value;
               InformaMudancaDePropriedade(nameof(IdTalhao));
            }
         }

         [DataMember(Name = "D", EmitDefaultValue = false)]
         public int? IdVariedade {
            get => idVariedade;

            set {
               if (idVariedade == value) {
                  return;
               }

               idVariedade = value;
               InformaMudancaDePropriedade(nameof(IdVariedade));
            }
         }

         [DataMember(Name = "E", EmitDefaultValue = false)]
         public string CodigoDoTalhao {
            get => codigoDoTalhao;

            set {
               if (codigoDoTalhao == value) {
                  return;
               }

               codigoDoTalhao = value;
               // CodigoENomeDoTalhao and Descricao have no setters, so their change is announced
               // here, from the value they are computed from; NomeDoTalhao's setter does the same.
               InformaMudancaDePropriedade(nameof(CodigoENomeDoTalhao));
               InformaMudancaDePropriedade(nameof(Descricao));
               InformaMudancaDePropriedade(nameof(CodigoDoTalhao));
            }
         }

         [DataMember(Name = "F", EmitDefaultValue = false)]
         public string NomeDoTalhao {
            get => nomeDoTalhao;

            set {
               if (nomeDoTalhao == value) {
                  return;
               }

               nomeDoTalhao = value;
               InformaMudancaDePropriedade(nameof(CodigoENomeDoTalhao));
               InformaMudancaDePropriedade(nameof(Descricao));
               InformaMudancaDePropriedade(nameof(NomeDoTalhao));
            }
         }

         [DataMember(Name = "G", EmitDefaultValue = false)]
         public int IdCentroDeCusto {
            get => idCentroDeCusto;

            set {
               if (idCentroDeCusto == value) {
                  return;
               }

               idCentroDeCusto = value;
               InformaMudancaDePropriedade(nameof(IdCentroDeCusto));
            }
         }

         [DataMember(Name = "H", EmitDefaultValue = false)]
         public int IdEmpresa {
            get => idEmpresa;

            set {
               if (idEmpresa == value) {
                  return;
               }

               idEmpresa = value;
               InformaMudancaDePropriedade(nameof(IdEmpresa));
            }
         }

         [DataMember(Name = "I", EmitDefaultValue = false)]
         public decimal Area {
            get => area;

            set {
               if (area == value) {
                  return;
               }

               area = value;
               // Area feeds only the computed Descricao, so the setter announces Descricao and
               // itself.
               InformaMudancaDePropriedade(nameof(Descricao));
               InformaMudancaDePropriedade(nameof(Area));
            }
         }

         [IgnoreDataMember]
         public string NomeDaFazenda {
            get => nomeDaFazenda;

            set {
               if (nomeDaFazenda == value) {
                  return;
               }

               nomeDaFazenda = value;
               // Descricao does not read the farm name, so only this property is announced.
               InformaMudancaDePropriedade(nameof(NomeDaFazenda));;
            }
         }

         [IgnoreDataMember]
         public string NomeDaVariedade {
            get => nomeDaVariedade;

            set {
               if (nomeDaVariedade == value) {
                  return;
               }

               nomeDaVariedade = value;
               InformaMudancaDePropriedade(nameof(Descricao));
               InformaMudancaDePropriedade(nameof(NomeDaVariedade));
            }
         }

         //Algumas tem CodigoTalhao igual a NomeTalhao
         public string CodigoENomeDoTalhao {
            // Without a code the text is empty; without a name it is the code alone. Otherwise the
            // check ignores case and outer spaces: code "T1" with name "Talhao t1" gives the name
            // alone, while code "05" with name "Norte" gives "05 Norte". ToUpper follows the
            // current culture.
            get {
               if (string.IsNullOrEmpty(CodigoDoTalhao)) {
                  return string.Empty;
               }
               if (string.IsNullOrEmpty(NomeDoTalhao)) {
                  return CodigoDoTalhao;
               }

               return NomeDoTalhao.Trim().ToUpper().Contains(CodigoDoTalhao.Trim().ToUpper()) ? NomeDoTalhao : CodigoDoTalhao + " " + NomeDoTalhao;
            }
         }

         /// <summary>
         /// Joins the plot text, the variety name when present, and the area with two decimals, for
         /// example "05 Norte - V1 - 12.50 ha"; the decimal separator follows the current culture.
         /// </summary>
         public string Descricao => CodigoENomeDoTalhao + (NomeDaVariedade == null ? string.Empty : $" - {NomeDaVariedade}") + $" - {Area.ToString("##0.00")} ha";

         /// <summary>
         /// The initializer runs every setter, but the new object has no subscribers yet, so no
         /// handler fires; the source's subscribers are not carried over.
         /// </summary>
         public LavouraDTO Clona() {
            var ret = new LavouraDTO {
               Area = Area,
               CodigoDoTalhao = CodigoDoTalhao,
               Id = Id,
               IdCentroDeCusto = IdCentroDeCusto,
               IdEmpresa = IdEmpresa,
               IdFazenda = IdFazenda,
               IdTalhao = IdTalhao,
               IdVariedade = IdVariedade,
               NomeDaFazenda = NomeDaFazenda,
               NomeDaVariedade = NomeDaVariedade,
               NomeDoTalhao = NomeDoTalhao
            };

            return ret;
         }

         protected void InformaMudancaDePropriedade(string nomeDaPropriedade) {
            // The null-conditional call makes this a no-op when nothing is subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nomeDaPropriedade));
         }
      }

      /// <summary>
      /// Id and name pair that field records reference through IdFazenda; Clona gives a separate
      /// instance for the outer Copia's deep copy.
      /// </summary>
      public class FazendaDTO {
         public int Id { get; set; }

         public string Nome { get; set; }

         public static void Copia(FazendaDTO origem, FazendaDTO destino) {
            destino.Id = origem.Id;
            destino.Nome = origem.Nome;
         }

         public FazendaDTO Clona() {
            var ret = new FazendaDTO();
            Copia(this, ret);

            return ret;
         }
      }

      /// <summary>
      /// Id and name pair that field records reference through IdVariedade, copied the same way as
      /// FazendaDTO.
      /// </summary>
      public class VariedadeDTO {
         public int Id { get; set; }

         public string Nome { get; set; }

         public static void Copia(VariedadeDTO origem, VariedadeDTO destino) {
            destino.Id = origem.Id;
            destino.Nome = origem.Nome;
         }

         public VariedadeDTO Clona() {
            var ret = new VariedadeDTO();
            Copia(this, ret);

            return ret;
         }
      }
   }

 }
