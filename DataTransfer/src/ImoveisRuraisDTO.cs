/*! 4 !*/ using System;
/*! 6 !*/ using System.Collections.Generic;
/*! 7 !*/ using System.ComponentModel;
/*! 8 !*/ using System.Diagnostics;
/*! 9 !*/ using System.Linq;
/*! 12 !*/ using System.Runtime.Serialization;

/*! 15 !*/ namespace DataTransfer.DTO
/*! 16 !*/ {
/*! 18 !*/     public class ImoveisRuraisDTO : DTOBase
/*! 19 !*/     {
/*! 21 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<ImoveisRuraisDTO.Item> itens;
/*! 22 !*/         public List<ImoveisRuraisDTO.Item> Itens { get => this.itens; set { if (Object.Equals( this.itens, value)) return; this.itens=value; this.NotifyChanged((PropertyKeys.Itens)); }}

/*! 25 !*/         [DebuggerBrowsable(DebuggerBrowsableState.Never)] private Dictionary<int, ImoveisRuraisDTO.Municipio> municipios;
/*! 26 !*/         public Dictionary<int, ImoveisRuraisDTO.Municipio> Municipios { get => this.municipios; set { if (Object.Equals( this.municipios, value)) return; this.municipios=value; this.NotifyChanged((PropertyKeys.Municipios)); }}

/*! 30 !*/         [DataContract(Name = "DC250a", Namespace = "")]
/*! 31 !*/         public class Item
/*! 32 !*/         {
/*! 34 !*/             [DataMember(Name = "A", EmitDefaultValue = false)]
/*! 35 !*/             public int Id { get; set; }

/*! 37 !*/             [DataMember(Name = "E", EmitDefaultValue = false)]
/*! 38 !*/             public string Matricula { get; set; }

/*! 40 !*/             [DataMember(Name = "F", EmitDefaultValue = false)]
/*! 41 !*/             public string Nirf { get; set; }

/*! 43 !*/             [DataMember(Name = "G", EmitDefaultValue = false)]
/*! 44 !*/             public string Caepf { get; set; }

/*! 46 !*/             [DataMember(Name = "H", EmitDefaultValue = false)]
/*! 47 !*/             public Nullable<int> IdInscricaoEstadual { get; set; }

/*! 49 !*/             [DataMember(Name = "I", EmitDefaultValue = false)]
/*! 50 !*/             public string NumeroDaInscricaoEstadual { get; set; }

/*! 52 !*/             [DataMember(Name = "J", EmitDefaultValue = false)]
/*! 53 !*/             public bool IsImovelPrincipalDaInscricao { get; set; }

/*! 55 !*/             [DataMember(Name = "K", EmitDefaultValue = false)]
/*! 56 !*/             public bool IsHabilitadoParaLancamentos { get; set; }

/*! 58 !*/             [DataMember(Name = "L", EmitDefaultValue = false)]
/*! 59 !*/             public string Nome { get; set; }

/*! 61 !*/             [DataMember(Name = "M", EmitDefaultValue = false)]
/*! 62 !*/             public string Endereco { get; set; }

/*! 64 !*/             [DataMember(Name = "N", EmitDefaultValue = false)]
/*! 65 !*/             public string Numero { get; set; }

/*! 67 !*/             [DataMember(Name = "O", EmitDefaultValue = false)]
/*! 68 !*/             public string Complemento { get; set; }

/*! 70 !*/             [DataMember(Name = "P", EmitDefaultValue = false)]
/*! 71 !*/             public string Bairro { get; set; }

/*! 73 !*/             [DataMember(Name = "Q", EmitDefaultValue = false)]
/*! 74 !*/             public int IdMunicipio { get; set; }

/*! 76 !*/             [DataMember(Name = "R", EmitDefaultValue = false)]
/*! 77 !*/             public string Cep { get; set; }

/*! 80 !*/             [IgnoreDataMember]
/*! 81 !*/             public string NomeDoMunicipio { get; set; }

/*! 84 !*/             [IgnoreDataMember]
/*! 85 !*/             public string CodigoIbgeDoMunicipio { get; set; }

/*! 88 !*/             [IgnoreDataMember]
/*! 89 !*/             public string SiglaDoEstado { get; set; }

/*! 92 !*/             public string Descricao
/*! 93 !*/             {
/*! 94 !*/                 get
/*! 95 !*/                 {
/*! 96 !*/                     return this.Matricula + " - " + this.Nome;
/*! 97 !*/                 }
/*! 98 !*/             }
/*! 99 !*/         }

/*! 102 !*/         [DataContract(Name = "DC250b", Namespace = "")]
/*! 103 !*/         public class Municipio
/*! 104 !*/         {
/*! 107 !*/             [DataMember(Name = "A", EmitDefaultValue = false)]
/*! 108 !*/             public int Id { get; set; }

/*! 110 !*/             [DataMember(Name = "B", EmitDefaultValue = false)]
/*! 111 !*/             public string Nome { get; set; }

/*! 113 !*/             [DataMember(Name = "C", EmitDefaultValue = false)]
/*! 114 !*/             public string SiglaDoEstado { get; set; }

/*! 116 !*/             [DataMember(Name = "D", EmitDefaultValue = false)]
/*! 117 !*/             public string CodigoIbge { get; set; }
/*! 118 !*/         }

/*! 120 !*/         public void Normaliza()
/*! 121 !*/         {
/*! 122 !*/             this.normalizaMunicipios();
/*! 123 !*/         }

/*! 125 !*/         public void Denormaliza()
/*! 126 !*/         {
/*! 127 !*/             foreach (ImoveisRuraisDTO.Item item in this.Itens)
/*! 128 !*/             {
/*! 129 !*/                 if (this.Municipios.ContainsKey(item.IdMunicipio))
/*! 130 !*/                 {
/*! 131 !*/                     ImoveisRuraisDTO.Municipio municipio = this.Municipios[item.IdMunicipio];
/*! 133 !*/                     item.NomeDoMunicipio = municipio.Nome;
/*! 134 !*/                     item.SiglaDoEstado = municipio.SiglaDoEstado;
/*! 135 !*/                     item.CodigoIbgeDoMunicipio = municipio.CodigoIbge;
/*! 136 !*/                 }
/*! 137 !*/             }
/*! 138 !*/         }

/*! 140 !*/         private void normalizaMunicipios()
/*! 141 !*/         {
/*! 142 !*/             IEnumerable<ImoveisRuraisDTO.Municipio> municipios = this.Itens.GroupBy(item => new { item.IdMunicipio, item.NomeDoMunicipio, item.SiglaDoEstado, item.CodigoIbgeDoMunicipio }).Select(grupo => new ImoveisRuraisDTO.Municipio()
/*! 148 !*/             {
/*! 149 !*/                 Id = grupo.Key.IdMunicipio,
/*! 150 !*/                 Nome = grupo.Key.NomeDoMunicipio,
/*! 151 !*/                 SiglaDoEstado = grupo.Key.SiglaDoEstado,
/*! 152 !*/                 CodigoIbge = grupo.Key.CodigoIbgeDoMunicipio
/*! 153 !*/             });

/*! 155 !*/             this.Municipios = municipios.ToDictionary(i => i.Id);
/*! 156 !*/         }
/*! 157 !*/     }
/*! 158 !*/ }
