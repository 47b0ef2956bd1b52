/*
 * Describes one versioned grade: header fields, a TimeStamp byte array and a list of
 * SensibilidadeDTO entries. Each entry links a CategoriaAnterior to a CategoriaSeguinte and
 * carries an IsExigeLimpezaDeLinha flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DataTransfer.DTO
{
  public class GradeDeSensibilidadeDTO : INotifyPropertyChanged
  {
    public class SensibilidadeDTO
    {
      public int Id { get; set; }
      public int IdGrade { get; set; }
      public CategoriaDTO CategoriaAnterior { get; set; }
      public CategoriaDTO CategoriaSeguinte { get; set; }
      public bool IsExigeLimpezaDeLinha { get; set; }
    }

    public class CategoriaDTO
    {
      public int Id { get; set; }
      public string Nome { get; set; }
    }

    public int Id { get; set; }
    public byte[] TimeStamp { get; set; }
    public int NumeroDaVersao { get; set; }
    /// <summary>
    /// This value is stored exactly as assigned. Unlike GradeDTO.DataEHoraDeCriacao in
    /// GradesDeSensibilidadeDTO, no ToUtc conversion is applied here.
    /// </summary>
    public DateTime DataEHoraDeCriacao { get; set; }
    public string NomeDoUsuarioCriador { get; set; }
    public bool IsAtiva { get; set; }
    public List<SensibilidadeDTO> Sensibilidades { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
