/*
 * Carries one Lavoura record through a data contract: ids, area and names serialize under
 * single-letter member names, and two read-only properties build display text from them. The
 * IgnoreDataMember properties and the computed ones, which lack DataMember, stay out of the
 * serialized form, so a receiver must set or recompute them.
 */
using System;
using System.Runtime.Serialization;

namespace DataTransfer.Proxy
{
  [DataContract(Name = "DC137", Namespace = "")]
  public class LavouraProxy
  {
    /// <summary>
    /// With EmitDefaultValue = false, zero ids, a zero Area and null strings or IdVariedade are
    /// left out on write, and a reader gets the type default for each.
    /// </summary>
    [DataMember(Name = "A", EmitDefaultValue = false)]
    public int Id { get; set; }

    [DataMember(Name = "B", EmitDefaultValue = false)]
    public int IdAnoAgricola { get; set; }

    [DataMember(Name = "C", EmitDefaultValue = false)]
    public int IdFazenda { get; set; }

    [DataMember(Name = "D", EmitDefaultValue = false)]
    public int IdTalhao { get; set; }

    [DataMember(Name = "E", EmitDefaultValue = false)]
    public int IdCentroDeCusto { get; set; }

    [DataMember(Name = "F", EmitDefaultValue = false)]
    public Decimal Area { get; set; }

    [DataMember(Name = "G", EmitDefaultValue = false)]
    public int IdCultura { get; set; }

    [DataMember(Name = "H", EmitDefaultValue = false)]
    public int? IdVariedade { get; set; }

    [DataMember(Name = "I", EmitDefaultValue = false)]
    public int IdEmpresa { get; set; }

    [DataMember(Name = "J", EmitDefaultValue = false)]
    public string Situacao { get; set; }

    [DataMember(Name = "K", EmitDefaultValue = false)]
    public string NomeDaFazenda { get; set; }

    [DataMember(Name = "L", EmitDefaultValue = false)]
    public string CodigoDoTalhao { get; set; }

    [DataMember(Name = "M", EmitDefaultValue = false)]
    public string NomeDoTalhao { get; set; }

    [DataMember(Name = "N", EmitDefaultValue = false)]
    public string NomeDaCultura { get; set; }

    [DataMember(Name = "O", EmitDefaultValue = false)]
    public string NomeDaVariedade { get; set; }

    [DataMember(Name = "P", EmitDefaultValue = false)]
    public int IdUnidadeDeNegocio { get; set; }

    [DataMember(Name = "Q", EmitDefaultValue = false)]
    public string AnoFormatado { get; set; }

    [DataMember(Name = "R", EmitDefaultValue = false)]
    public string Safra { get; set; }

    /// <summary>
    /// Avoids repeating the code when the name already contains it: code "T1" with name "T1 Norte"
    /// or with name "Norte" both give "T1 Norte", while a null name gives "T1 " with a trailing
    /// space.
    /// </summary>
    public string CodigoENomeDoTalhao
    {
      get
      {
        return !string.IsNullOrEmpty(this.NomeDoTalhao) && !string.IsNullOrEmpty(this.CodigoDoTalhao) && this.NomeDoTalhao.Contains(this.CodigoDoTalhao) ? this.NomeDoTalhao : this.CodigoDoTalhao + " " + this.NomeDoTalhao;
      }
    }

    [IgnoreDataMember]
    public bool IsLavouraAtiva { get; set; }

    [IgnoreDataMember]
    public bool IsCentroDeCustoAtivo { get; set; }

    [IgnoreDataMember]
    public Decimal PercentagemColhida { get; set; }

    /// <summary>
    /// Joins year, Safra, talhao label, culture, optional variety and area to two decimals, so Area
    /// 12.5 prints "12.50 ha"; a null variety drops its segment, but an empty one still adds " - ".
    /// </summary>
    public string Descricao
    {
      get
      {
        return string.Format("{0}-{1} - {2} - {3}{4} - {5:##0.00} ha", this.AnoFormatado, this.Safra, this.CodigoENomeDoTalhao, this.NomeDaCultura, this.NomeDaVariedade == null ? string.Empty : (" - " + this.NomeDaVariedade), this.Area);
      }
    }
  }
}
