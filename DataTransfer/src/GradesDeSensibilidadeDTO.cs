/*
 * Lists grades as summary GradeDTO rows holding an id, version number, creator name, active flag
 * and a creation time that is converted through ToUtc when set.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Infra.TypeExtension;

namespace DataTransfer.DTO
{
  public class GradesDeSensibilidadeDTO : INotifyPropertyChanged
  {
    public class GradeDTO
    {
      public int Id { get; set; }
      public int NumeroDaVersao { get; set; }

      /// <summary>
      /// A private auto-property serves as the backing store, and only the public property's setter
      /// applies ToUtc.
      /// </summary>
      private System.DateTime dataEHoraDeCriacao { get; set; }
      public System.DateTime DataEHoraDeCriacao 
      {
        get { return dataEHoraDeCriacao; }
        set { dataEHoraDeCriacao = value.ToUtc(); }
      }

      public string NomeDoUsuarioCriador { get; set; }
      public bool IsAtiva { get; set; }
    }

    public List<GradeDTO> Grades { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
