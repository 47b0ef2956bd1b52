/*
 * Holds a category's Id and Nome plus the IsAtiva and IsMedicada flags as plain properties, with
 * no logic.
 */
using System.ComponentModel;

namespace DataTransfer.DTO
{
  public class CategoriaDeRacaoDTO : INotifyPropertyChanged
  {
    public int Id { get; set; }

    public string Nome { get; set; }

    public bool IsAtiva { get; set; }

    public bool IsMedicada { get; set; }

    public event PropertyChangedEventHandler PropertyChanged;
  }
}
